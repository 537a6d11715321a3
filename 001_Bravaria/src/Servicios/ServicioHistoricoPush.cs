/*
 * Downloads the push notification history as JSON and deserializes it into a list of
 * NotificacionPushHistorico.
 */
using Bravaria.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Bravaria.Servicios
{
    /// <summary>
    /// Reads the history of the push notifications sent to the members.
    /// </summary>
    public class ServicioHistoricoPush
    {
        public async Task<List<NotificacionPushHistorico>> DameHistoricoNotificacionesAsync()
        {
            // When the environment variable is set, it replaces the default address, so the
            // history can come from another server.
            string url = Environment.GetEnvironmentVariable("BRAVARIA_NOTIFICACIONES_URL") ?? "https://association.example/notificaciones";
            using (var httpClient = new HttpClient())
            {
                var json = await httpClient.GetStringAsync(url);
                // An error status makes GetStringAsync throw HttpRequestException, and a body of
                // "null" gives null rather than an empty list.
                return JsonConvert.DeserializeObject<List<NotificacionPushHistorico>>(json);
            }
        }
    }
}
