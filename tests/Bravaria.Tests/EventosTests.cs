/*
 * Tests the calendar page opened as MenuPage element 8. Evento writes Google Calendar–style event
 * JSON dated relative to today into eventos.json, and the in-process server returns it as the
 * calendar's items. The tests then check which events Próximos and Anteriores show, what the
 * detail page shows, and the empty message for an empty list, a reply without items, or an
 * unreachable server. The last test builds ViewModelDetalleCalendario directly, with no phone,
 * from fixed dates.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Bravaria.ViewModels;
using Google.Apis.Calendar.v3.Data;
using Xamarin.Forms;
using Xunit;

namespace Bravaria.Tests
{
    public class EventosTests
    {
        /// <summary>
        /// An event starting dias days from today at hora o'clock local time and lasting 150
        /// minutes; with the default hora of 10 it runs 10:00 to 12:30, as checked in the detail
        /// below.
        /// </summary>
        static string Evento(int dias, string titulo, string descripcion = "Para todos", int hora = 10)
        {
            var inicio = new DateTimeOffset(DateTime.Today.AddDays(dias).AddHours(hora));
            // In this verbatim interpolated string, doubled braces and quotes are literal. Title
            // and description go in unescaped, so they must hold no double quotes, which is why
            // the description's href uses single quotes.
            return $@"{{""summary"": ""{titulo}"", ""description"": ""{descripcion}"", ""htmlLink"": ""https://calendar.example/{dias}"",
                ""start"": {{""dateTime"": ""{inicio:yyyy-MM-ddTHH:mm:sszzz}""}}, ""end"": {{""dateTime"": ""{inicio.AddMinutes(150):yyyy-MM-ddTHH:mm:sszzz}""}}}}";
        }

        /// <summary>
        /// Joins the events into a JSON array.
        /// </summary>
        static string Eventos(params string[] eventos) => "[" + string.Join(",", eventos) + "]";

        [Fact]
        public void EventosListaLosProximosYLosAnterioresYAbreElDetalle()
        {
            using (var escenario = new Escenario())
            {
                // Events 10 days back and 3, 20 and 40 days ahead.
                escenario.Escribir("eventos.json", Eventos(Evento(-10, "Convivencia"),
                    Evento(3, "Taller de cocina", "Apúntese <a href='https://association.example/taller'>aquí</a> ya"),
                    Evento(20, "Puertas abiertas"), Evento(40, "Gala anual")));
                escenario.Arrancar();

                // Próximos is shown first and lists the events 3 and 20 days ahead, but not those
                // 40 days ahead or 10 days back; the second test narrows this window.
                var proximos = escenario.Ejecutar("tap 8");
                Assert.StartsWith("== CalendarioPage\n", proximos);
                Assert.Contains("Taller de cocina", proximos);
                Assert.Contains("Puertas abiertas", proximos);
                Assert.DoesNotContain("Gala anual", proximos);
                Assert.DoesNotContain("Convivencia", proximos);

                // Numero reads the bracketed number from the last screen line holding the text.
                var anteriores = escenario.Ejecutar("tap " + Escenario.Numero(proximos, "button: Anteriores"));
                Assert.Contains("Convivencia", anteriores);
                Assert.DoesNotContain("Taller de cocina", anteriores);

                proximos = escenario.Ejecutar("tap " + Escenario.Numero(anteriores, "button: Próximos"));
                Assert.Contains("Taller de cocina", proximos);
                Assert.Contains("Puertas abiertas", proximos);

                // A row is numbered by its first tappable view, so finding its title gives the
                // row's number.
                var detalle = escenario.Ejecutar("tap " + Escenario.Numero(proximos, "Taller de cocina"));
                Assert.StartsWith("== DetalleCalendarioPage\n", detalle);
                // Detail lines for the event 3 days ahead: its date as dd/MM/yyyy, 10:00 plus 150
                // minutes as "10:00 a 12:30", and the description with the link and its text
                // removed, which leaves two spaces between "Apúntese" and "ya".
                Assert.Contains($"Taller de cocina\nDía: \n{DateTime.Today.AddDays(3):dd/MM/yyyy}\nHorario: \n10:00 a 12:30\nApúntese  ya\n", detalle);
                // "Ver Más" opens the href taken from the description's link.
                Assert.StartsWith("browser: https://association.example/taller\n", escenario.Ejecutar("tap " + Escenario.Numero(detalle, "Ver Más")));
            }
        }

        [Fact]
        public void CadaBotonPideSuVentanaYSinEventosLoDice()
        {
            using (var escenario = new Escenario())
            {
                // Events 16 and 14 days back and 29 and 31 days ahead.
                escenario.Escribir("eventos.json", Eventos(Evento(-16, "Hace 16 dias"), Evento(-14, "Hace 14 dias"),
                    Evento(29, "Dentro de 29 dias"), Evento(31, "Dentro de 31 dias")));
                escenario.Arrancar();

                // Próximos is the first list shown, and its button is styled as the selected one.
                var proximos = escenario.Ejecutar("tap 8");
                // Próximos shows 29 days ahead but not 31, and nothing past.
                Assert.Contains("Dentro de 29 dias", proximos);
                Assert.DoesNotContain("Dentro de 31 dias", proximos);
                Assert.DoesNotContain("Hace", proximos);
                // Button styles do not appear on the printed screen, so the test reads them from
                // the page's element tree.
                var botones = ((IElementController)((NavigationPage)Application.Current.MainPage).CurrentPage).Descendants().OfType<Button>().ToList();
                Application.Current.Resources.TryGetValue("ButtonFilterSelectedStyle", out var seleccionado);
                Assert.Same(seleccionado, botones.Single(b => b.Text == "Próximos").Style);
                Assert.NotSame(seleccionado, botones.Single(b => b.Text == "Anteriores").Style);

                var anteriores = escenario.Ejecutar("tap " + Escenario.Numero(proximos, "button: Anteriores"));
                // Anteriores shows 14 days back but not 16, and nothing ahead.
                Assert.Contains("Hace 14 dias", anteriores);
                Assert.DoesNotContain("Hace 16 dias", anteriores);
                Assert.DoesNotContain("Dentro", anteriores);
                Assert.DoesNotContain("No hay eventos disponibles", anteriores);

                File.WriteAllText(Path.Combine(escenario.Datos, "eventos.json"), "[]");
                // Tapping Próximos fetches the events again, so the emptied file takes effect and
                // the empty message shows.
                Assert.Contains("\nNo hay eventos disponibles\n", escenario.Ejecutar("tap " + Escenario.Numero(anteriores, "button: Próximos")));
            }
        }

        [Fact]
        public void UnaRespuestaSinListaOUnServidorCaidoNoDejanEventos()
        {
            using (var escenario = new Escenario())
            using (var sinLista = new HttpListener())
            {
                escenario.Arrancar();
                // A calendar that answers with no "items".
                var puerto = Escenario.PuertoLibre();
                sinLista.Prefixes.Add($"http://127.0.0.1:{puerto}/");
                sinLista.Start();
                // The loop ends when the using block disposes the listener, which makes
                // GetContextAsync throw.
                _ = Task.Run(async () =>
                {
                    while (true)
                    {
                        var contexto = await sinLista.GetContextAsync();
                        contexto.Response.ContentType = "application/json";
                        await contexto.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("{\"kind\": \"calendar#events\"}"));
                        contexto.Response.Close();
                    }
                });
                // The address is changed after Arrancar, and the next tap already uses it, so it
                // is read when the events are requested.
                Environment.SetEnvironmentVariable("BRAVARIA_CALENDARIO_URL", $"http://127.0.0.1:{puerto}/calendar/v3/");
                var proximos = escenario.Ejecutar("tap 8");
                Assert.Contains("\nNo hay eventos disponibles\n", proximos);

                // A free port with nothing listening makes the request fail; Anteriores then shows
                // the empty message too.
                Environment.SetEnvironmentVariable("BRAVARIA_CALENDARIO_URL", $"http://127.0.0.1:{Escenario.PuertoLibre()}/calendar/v3/");
                Assert.Contains("\nNo hay eventos disponibles\n", escenario.Ejecutar("tap " + Escenario.Numero(proximos, "button: Anteriores")));
            }
        }

        [Fact]
        public void ElDetalleSacaElEnlaceDeLaDescripcion()
        {
            // Fixed dates make these checks independent of today: 9:30 to 11:00 prints as "09:30 a
            // 11:00".
            var inicio = new EventDateTime { DateTime = new DateTime(2026, 12, 16, 9, 30, 0) };
            var fin = new EventDateTime { DateTime = new DateTime(2026, 12, 16, 11, 0, 0) };

            var conEnlace = new ViewModelDetalleCalendario(new Event { Summary = "Taller", Start = inicio, End = fin,
                Description = "Apúntese <a href=\"https://association.example/taller\">aquí</a> ya, <a href=\"https://otro.example/\">más</a>" });
            Assert.True(conEnlace.MostrarMas);
            // The first link is removed together with its text "aquí", while the later link keeps
            // its text "más" without its tags.
            Assert.Equal("Apúntese  ya, más", conEnlace.Resumen);
            Assert.Equal("16/12/2026", conEnlace.FechaEvento);
            Assert.Equal("09:30 a 11:00", conEnlace.HorasEvento);
            // The browser stub prints the address to the console, so the output is captured around
            // the command.
            var salida = Console.Out;
            var impreso = new StringWriter();
            Console.SetOut(impreso);
            try
            {
                conEnlace.DoIrAmpliarNoticia.Execute(null);
            }
            finally
            {
                Console.SetOut(salida);
            }
            // Only the first link's address is opened.
            Assert.Equal("browser: https://association.example/taller\n", impreso.ToString());

            // Without a link, MostrarMas is false and the description is kept as written, tags and
            // all.
            var sinEnlace = new ViewModelDetalleCalendario(new Event { Summary = "Gala", Start = inicio, End = fin, Description = "<b>Cena</b> benéfica" });
            Assert.False(sinEnlace.MostrarMas);
            Assert.Equal("<b>Cena</b> benéfica", sinEnlace.Resumen);

            // An all-day event has Date instead of DateTime, so no date or hours are shown; with
            // no description, MostrarMas is false.
            var todoElDia = new ViewModelDetalleCalendario(new Event { Summary = "Fiesta", Start = new EventDateTime { Date = "2026-12-16" }, End = new EventDateTime { Date = "2026-12-17" } });
            Assert.Null(todoElDia.FechaEvento);
            Assert.Null(todoElDia.HorasEvento);
            Assert.False(todoElDia.MostrarMas);
        }
    }
}
