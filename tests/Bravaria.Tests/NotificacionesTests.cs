/*
 * Checks the notification history: two stored notifications are written to notificaciones.json,
 * "tap 7" opens the history, tapping a row opens its detail, and "back" returns to the list.
 */
using Xunit;

namespace Bravaria.Tests
{
    public class NotificacionesTests
    {
        [Fact]
        public void ElHistoricoListaLasNotificacionesYAbreSuDetalle()
        {
            using (var escenario = new Escenario())
            {
                // fecha is stored already formatted and shown as is; cuerpo holds HTML tags that
                // the detail dump prints literally.
                escenario.Escribir("notificaciones.json", @"[
                    {""message_id"": ""m1"", ""titulo"": ""Cierre por festivo"", ""cuerpo"": ""El centro estará cerrado."", ""fecha"": ""01/12/2026 09:30""},
                    {""message_id"": ""m2"", ""titulo"": ""Nueva actividad"", ""cuerpo"": ""<b>Natación</b> los martes."", ""fecha"": ""05/12/2026 18:00""}]");
                escenario.Arrancar();

                var lista = escenario.Ejecutar("tap 7");
                Assert.StartsWith("== HistoricoNotificacionesPage\n", lista);
                // Each history row shows logo.png, the stored fecha string and the titulo.
                Assert.Contains("image: logo.png | 01/12/2026 09:30 | Cierre por festivo\n", lista);
                Assert.Contains("image: logo.png | 05/12/2026 18:00 | Nueva actividad\n", lista);

                var detalle = escenario.Ejecutar("tap " + Escenario.Numero(lista, "Nueva actividad"));
                Assert.StartsWith("== DetalleNotificacion\n", detalle);
                // The detail dump lists instagram_blanco.png as element 3.
                Assert.Contains("[3] image: instagram_blanco.png\n", detalle);
                Assert.Contains("Día: \n05/12/2026 18:00\nNueva actividad\n<b>Natación</b> los martes.\n", detalle);

                // Back lands on the history again with its rows still listed.
                var vuelta = escenario.Ejecutar("back");
                Assert.StartsWith("== HistoricoNotificacionesPage\n", vuelta);
                Assert.Contains("Cierre por festivo", vuelta);
            }
        }
    }
}
