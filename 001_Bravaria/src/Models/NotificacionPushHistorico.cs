namespace Bravaria.Models
{
    /// <summary>
    /// One past push notification, as the history service sends it.
    /// </summary>
    public class NotificacionPushHistorico
    {
        public string message_id { get; set; }
        public string titulo { get; set; }
        public string cuerpo { get; set; }
        public string fecha { get; set; }
    }
}
