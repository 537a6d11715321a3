/*
 * Tests the contact form opened as element 9 of MainPage: a valid query must reach the in-process
 * mail server with its photo attached, each invalid field must stop the send with its own toast in
 * a fixed order, and the address check must accept or reject the addresses listed. The photo comes
 * from the scenario's foto argument, and Correos lists the messages the mail server stored under
 * the scenario's data folder.
 */
using System;
using System.IO;
using System.Linq;
using Bravaria.Servicios;
using MimeKit;
using Xunit;

namespace Bravaria.Tests
{
    public class ConsultasTests
    {
        // The form's elements after the page header: entries 5 to 7, the editor 8, then the buttons.
        const string Nombre = "5", Correo = "6", Telefono = "7", Asunto = "8", HacerFoto = "9", ElegirFoto = "10", Enviar = "11";

        [Fact]
        public void UnaConsultaValidaLlegaPorCorreoConSuFoto()
        {
            var foto = Path.Combine(Path.GetTempPath(), "consulta-foto.png");
            var bytes = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            // The attachment must come back byte for byte equal to these.
            File.WriteAllBytes(foto, bytes);
            using (var escenario = new Escenario(foto: foto))
            {
                escenario.Arrancar();
                Assert.StartsWith("== IncidenciaPage\n", escenario.Ejecutar("tap 9"));
                // The chosen photo appears as an untappable image line holding the file's path.
                Assert.Contains("\nimage: " + foto + "\n", escenario.Ejecutar("tap " + ElegirFoto));

                // The name mixes angle brackets and an accented letter so the mail body can be
                // checked for HTML encoding below.
                escenario.Ejecutar($"type {Nombre} Ana <Pérez>", $"type {Correo} ana@correo.es", $"type {Telefono} 600123123", $"type {Asunto} Horarios del centro");

                // The mail server cannot be reached: the form keeps what was typed and the photo.
                var puerto = Environment.GetEnvironmentVariable("BRAVARIA_SMTP_PORT");
                // PuertoLibre stops its listener before returning, so nothing answers on this port
                // and the send fails; the old value is saved to be restored afterwards.
                Environment.SetEnvironmentVariable("BRAVARIA_SMTP_PORT", Escenario.PuertoLibre().ToString());
                var fallo = escenario.Ejecutar("tap " + Enviar);
                // The error toast is printed before the screen, and the screen still shows the
                // form.
                Assert.StartsWith("toast: Se ha producido un error en el envío de correo. Por favor, inténtelo pasados unos minutos.\n", fallo);
                Assert.Contains($"[{Nombre}] entry: Ana <Pérez>\n", fallo);
                // The photo line follows the subject editor directly, showing the photo was kept
                // after the failure.
                Assert.Contains($"[{Asunto}] editor: Horarios del centro\nimage: {foto}\n", fallo);
                Environment.SetEnvironmentVariable("BRAVARIA_SMTP_PORT", puerto);

                // With the real port restored, this send reaches the test's mail server.
                var salida = escenario.Ejecutar("tap " + Enviar);
                Assert.Contains("toast: Se ha enviado el mensaje correctamente. Sera antendido lo antes posible.\n== IncidenciaPage\n", salida);
                // Cuts the output at the screen header, so the field checks below cannot match
                // text in the toast.
                var pantalla = salida.Substring(salida.LastIndexOf("== IncidenciaPage"));
                Assert.Contains($"[{Nombre}] entry: \n", pantalla);
                Assert.Contains($"[{Correo}] entry: \n", pantalla);
                // After a successful send, the name, address, subject and photo are cleared, but
                // the phone number is kept.
                Assert.Contains($"[{Telefono}] entry: 600123123\n", pantalla);
                Assert.Contains($"[{Asunto}] editor: \n", pantalla);
                Assert.DoesNotContain("image: " + foto, pantalla);

                // Single shows that the failed attempt stored no message.
                var correo = MimeMessage.Load(escenario.Correos().Single());
                Assert.Equal("info@association.example", correo.To.Mailboxes.Single().Address);
                Assert.Equal("ana@correo.es", correo.ReplyTo.Mailboxes.Single().Address);
                // The typed values appear HTML-encoded: < and > become &lt; and &gt;, and é
                // becomes &#233;.
                foreach (var valor in new[] { "Ana &lt;P&#233;rez&gt;", "ana@correo.es", "600123123", "Horarios del centro" })
                    Assert.Contains(valor, correo.HtmlBody);
                Assert.DoesNotContain("[", correo.HtmlBody);
                var adjunto = new MemoryStream();
                ((MimePart)correo.Attachments.Single()).Content.DecodeTo(adjunto);
                Assert.Equal(bytes, adjunto.ToArray());
            }
        }

        [Fact]
        public void CadaFalloDelFormularioTieneSuAvisoEnOrdenYNoSeEnvia()
        {
            using (var escenario = new Escenario())
            {
                escenario.Arrancar();
                escenario.Ejecutar("tap 9");
                // Without a photo set for the scenario, taking a photo only shows this toast.
                Assert.StartsWith("toast: No hay camara disponible\n", escenario.Ejecutar("tap " + HacerFoto));

                // Each row types one more value, then taps Enviar. The toast either repeats, while
                // that field is still invalid, or moves on to the next check. The order is
                // address, name, subject, phone: "ana@correo" is still rejected, "Jo" fails and
                // "Ana" passes, "Hola!" fails and "Horarios" passes, and an eight-digit phone
                // fails.
                foreach (var (orden, aviso) in new[] {
                    ("", "Debe indicar una dirección de correo válida"),
                    ($"type {Correo} ana@correo", "Debe indicar una dirección de correo válida"),
                    ($"type {Correo} ana@correo.es", "Debe indicar un nombre correcto"),
                    ($"type {Nombre} Jo", "Debe indicar un nombre correcto"),
                    ($"type {Nombre} Ana", "Debe indicar un asunto para la incidencia"),
                    ($"type {Asunto} Hola!", "Debe indicar un asunto para la incidencia"),
                    ($"type {Asunto} Horarios", "Debe indicar un telefono"),
                    ($"type {Telefono} 60012312", "Debe indicar un telefono") })
                {
                    escenario.Ejecutar(orden);
                    Assert.StartsWith($"toast: {aviso}\n== IncidenciaPage\n", escenario.Ejecutar("tap " + Enviar));
                }
                // None of the rejected attempts reached the mail server.
                Assert.Empty(escenario.Correos());
            }
        }

        /// <summary>
        /// Dots and a plus in the local part and a subdomain are accepted. Null, empty, a missing
        /// @, a domain without a dot, a space, and a doubled @ are rejected.
        /// </summary>
        [Theory]
        [InlineData("ana@correo.es", true)]
        [InlineData("ana.perez+app@sub.correo.es", true)]
        [InlineData(null, false)]
        [InlineData("", false)]
        [InlineData("ana.correo.es", false)]
        [InlineData("ana@correo", false)]
        [InlineData("ana perez@correo.es", false)]
        [InlineData("ana@@correo.es", false)]
        public void LaDireccionDeCorreoDebeEstarBienFormada(string correo, bool valida)
        {
            Assert.Equal(valida, UtilidadesRegex.EsDireccionCorreoValida(correo));
        }
    }
}
