using System;
using System.Linq;
using Android.App;
using Bravaria.Droid;
using Bravaria.Models;
using Bravaria.Styles;
using Bravaria.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Bravaria.Tests
{
    public class ArranqueTests
    {
        /// <summary>
        /// The two screens differ in width, height and density, so this shows only that these two
        /// sizes pick different style dictionaries.
        /// </summary>
        [Theory]
        [InlineData("720x1280@2", typeof(EstiloSmall))]
        [InlineData("1080x1920@3", typeof(EstiloGeneral))]
        public void ElLanzadorAbreMainPageConElEstiloDeLaPantalla(string pantalla, Type estilo)
        {
            using (var escenario = new Escenario(pantalla))
            {
                var inicio = escenario.Arrancar();

                // The logo is element 1 because it carries a tap recognizer, so the phone numbers
                // it as tappable.
                Assert.StartsWith("== MainPage\n[1] image: logo.png\n", inicio);
                Assert.Contains("[11] image: boton_inicio_newsletter.png\n", inicio);
                // The launcher activity is found in the Android head's assembly, so this checks
                // that the right one was started.
                Assert.IsType<MainActivity>(Activity.Actual);
                // Single means exactly one style dictionary is merged, so the two styles are never
                // stacked.
                Assert.IsType(estilo, Application.Current.Resources.MergedDictionaries.Single());
            }
        }

        [Fact]
        public void ElMenuAbreCadaPaginaYAtrasVuelve()
        {
            using (var escenario = new Escenario())
            {
                // Empty feed, event and notification data give each page opened from the menu
                // something to load.
                escenario.Escribir("feed.xml", "<rss version=\"2.0\"><channel></channel></rss>");
                escenario.Escribir("eventos.json", "[]");
                escenario.Escribir("notificaciones.json", "[]");
                escenario.Arrancar();

                // Nosotros is opened with true and has only a parameterless constructor.
                Assert.StartsWith("== NosotrosPage\n", escenario.Ejecutar("tap 5"));
                // On NosotrosPage, element 1 leads back to MainPage.
                Assert.StartsWith("== MainPage\n", escenario.Ejecutar("tap 1"));
                // Each menu number opens its page, and back, sent as Android's back button,
                // returns to MainPage.
                foreach (var (boton, pagina) in new[] { ("6", "RssPage"), ("7", "HistoricoNotificacionesPage"), ("8", "CalendarioPage"), ("9", "IncidenciaPage") })
                {
                    Assert.StartsWith($"== {pagina}\n", escenario.Ejecutar("tap " + boton));
                    Assert.StartsWith("== MainPage\n", escenario.Ejecutar("back"));
                }

                // The detail page has no menu button on this screen, so the test runs the command
                // of the view model bound to MainPage.
                var inicio = (ViewModelMain)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext;
                inicio.DoIrDetalleCommand.Execute(null);
                // An empty command only lets the queued navigation finish and prints the screen it
                // leads to.
                var detalle = escenario.Ejecutar("");
                Assert.StartsWith("== DetallePage\n", detalle);
                Assert.Contains("web: https://sede.villaejemplo.example", detalle);
                Assert.StartsWith("== MainPage\n", escenario.Ejecutar("tap 1"));

                // A parameter that fits the one-argument constructor is handed to it.
                _ = App.NavigationService.NavigateAsync("DetalleNotificacion", new NotificacionPushHistorico { titulo = "Aviso", fecha = "01/12/2026", cuerpo = "Texto" });
                Assert.StartsWith("== DetalleNotificacion\n", escenario.Ejecutar(""));
                Assert.StartsWith("== MainPage\n", escenario.Ejecutar("back"));
                // Back on MainPage leaves no current page, so the phone reports the app as closed.
                Assert.Equal("== (app cerrada)\n", escenario.Ejecutar("back"));
            }
        }

        [Fact]
        public void LasImagenesYEnlacesAbrenElNavegador()
        {
            using (var escenario = new Escenario())
            {
                escenario.Arrancar();
                // Each pair is a MainPage element and the address it opens; the browser line comes
                // before the screen because the stub prints it during the tap.
                foreach (var (boton, direccion) in new[] { ("1", "https://association.example/"), ("2", "https://facebook.example/bravaria"),
                    ("3", "https://instagram.example/bravaria"), ("4", "https://youtube.example/bravaria"),
                    ("10", "https://association.example/trabaja-con-nosotros/"), ("11", "https://newsletter.example/f/NEWSLETTER_FORM_ID") })
                    Assert.StartsWith($"browser: {direccion}\n== MainPage\n", escenario.Ejecutar("tap " + boton));

                // Opens NosotrosPage, whose elements 2 to 5 open the links checked below.
                escenario.Ejecutar("tap 5");
                foreach (var (boton, direccion) in new[] { ("2", "https://facebook.example/bravaria"), ("3", "https://instagram.example/bravaria"),
                    ("4", "https://youtube.example/bravaria"), ("5", "https://bravaria.example/") })
                    Assert.StartsWith($"browser: {direccion}\n== NosotrosPage\n", escenario.Ejecutar("tap " + boton));
            }
        }
    }
}
