/*
 * Exercises the news screens end to end: each test writes feed.xml through Escenario, starts it,
 * drives it with text commands such as "tap 6" and "back", and checks the page dumps that come
 * back. Feed builds that file, so every item carries a numbered link, guid, image enclosure and
 * CDATA content. Long titles are expected to be cut to their first 45 characters plus " ..." in
 * the list but shown whole in the detail. The last test pins that cut between 49 and 50
 * characters.
 */
using System;
using System.Globalization;
using System.Linq;
using Bravaria.Converters;
using Xunit;

namespace Bravaria.Tests
{
    public class NoticiasTests
    {
        /// <summary>
        /// Builds an RSS 2.0 channel with the content module namespace; item i gets guid "n-i",
        /// link and enclosure URLs ending in i, the given pubDate, and its content inside CDATA so
        /// the HTML passes through as written.
        /// </summary>
        static string Feed(params (string titulo, string fecha, string contenido)[] noticias) =>
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?><rss version=\"2.0\" xmlns:content=\"http://purl.org/rss/1.0/modules/content/\"><channel><title>Bravaria</title>"
            + string.Concat(noticias.Select((n, i) => $"<item><title>{n.titulo}</title><link>https://noticias.example/{i}</link><guid>n-{i}</guid>"
                + $"<pubDate>{n.fecha}</pubDate><enclosure url=\"https://noticias.example/img/{i}.jpg\" type=\"image/jpeg\"/>"
                + $"<content:encoded><![CDATA[{n.contenido}]]></content:encoded></item>"))
            + "</channel></rss>";

        [Fact]
        public void LaListaAcortaLosTitulosLargosYElDetalleMuestraLaNoticiaEntera()
        {
            // At 69 characters it is over the limit; its first 45 characters end with the space
            // after "una", so the list row shows two spaces before "...".
            const string largo = "La asociación celebra su aniversario con una gran fiesta en el centro";
            using (var escenario = new Escenario())
            {
                // Dates are in GMT RFC 1123 form and are expected as dd/MM/yyyy; the first three
                // contents end with an X after the last </p>.
                escenario.Escribir("feed.xml", Feed((largo, "Mon, 07 Dec 2026 10:00:00 GMT", "<p>Aniversario</p><p>Más de cien familias.</p>X"),
                    ("Nuevo taller", "Tue, 01 Dec 2026 09:00:00 GMT", "<p>Intro</p>Cocina.X"),
                    ("Horario de invierno", "Fri, 20 Nov 2026 08:00:00 GMT", "<p>Cambios</p>Abrimos a las 9.X"),
                    ("Cierre por festivo", "Tue, 08 Dec 2026 09:00:00 GMT", "<p>Cerrado el día 8.</p>")));
                escenario.Arrancar();

                // Each RssPage row reads "image: enclosure url | date | title".
                var lista = escenario.Ejecutar("tap 6");
                Assert.StartsWith("== RssPage\n", lista);
                Assert.Contains("image: https://noticias.example/img/0.jpg | 07/12/2026 | " + largo.Substring(0, 45) + " ...\n", lista);
                Assert.Contains("| 01/12/2026 | Nuevo taller\n", lista);
                Assert.Contains("| 20/11/2026 | Horario de invierno\n", lista);
                // A story whose content ends at its first "</p>" is listed with the rest.
                Assert.Contains("| 08/12/2026 | Cierre por festivo\n", lista);

                // Numero gives the tap number of the row showing that date, so the test does not
                // rely on row order.
                var detalle = escenario.Ejecutar("tap " + Escenario.Numero(lista, "07/12/2026"));
                Assert.StartsWith("== DetalleRssPage\n", detalle);
                // The detail puts the enclosure, the date and the whole title on separate lines,
                // then the content unchanged down to the trailing X.
                Assert.Contains("image: https://noticias.example/img/0.jpg\n07/12/2026\n" + largo + "\n", detalle);
                Assert.Contains("'/><p>Aniversario</p><p>Más de cien familias.</p>X\n", detalle);

                // Going back lists the title still shortened.
                Assert.Contains("| 07/12/2026 | " + largo.Substring(0, 45) + " ...\n", escenario.Ejecutar("back"));
            }
        }

        [Fact]
        public void SinFeedLaListaTerminaDeCargarYUnaNoticiaQueYaNoEstaSeAbreIgual()
        {
            const string largo = "La asociación celebra su aniversario con una gran fiesta en el centro";
            using (var escenario = new Escenario())
            {
                var feed = Feed((largo, "Mon, 07 Dec 2026 10:00:00 GMT", "<p>Aniversario</p>X"), ("Nuevo taller", "Tue, 01 Dec 2026 09:00:00 GMT", "<p>Intro</p>Cocina.X"));
                escenario.Escribir("feed.xml", feed);
                escenario.Arrancar();
                // Kept so the working feed address can be restored after the app is pointed at a
                // closed port.
                var direccion = Environment.GetEnvironmentVariable("BRAVARIA_RSS_URL");

                // The feed cannot be reached: the busy indicator ends on an empty list.
                Environment.SetEnvironmentVariable("BRAVARIA_RSS_URL", $"http://127.0.0.1:{Escenario.PuertoLibre()}/feed/");
                var vacia = escenario.Ejecutar("tap 6");
                Assert.StartsWith("== RssPage\n", vacia);
                Assert.DoesNotContain("Cargando información", vacia);
                escenario.Ejecutar("back");

                // With the address restored the list loads from feed.xml again, and lista stays in
                // use for the later taps.
                Environment.SetEnvironmentVariable("BRAVARIA_RSS_URL", direccion);
                var lista = escenario.Ejecutar("tap 6");
                // The story left the feed before it was tapped: it opens with the title the list shows.
                escenario.Escribir("feed.xml", feed.Replace("<guid>n-0</guid>", "<guid>n-9</guid>"));
                // Only the guid of the first item changed, so the date still shows and the title
                // keeps its 45-character cut with " ...".
                var detalle = escenario.Ejecutar("tap " + Escenario.Numero(lista, "07/12/2026"));
                Assert.StartsWith("== DetalleRssPage\n", detalle);
                Assert.Contains("07/12/2026\n" + largo.Substring(0, 45) + " ...\n", detalle);
                escenario.Ejecutar("back");

                // The feed cannot be reached when a story is tapped: it opens all the same.
                Environment.SetEnvironmentVariable("BRAVARIA_RSS_URL", $"http://127.0.0.1:{Escenario.PuertoLibre()}/feed/");
                // "Nuevo taller" is under the cut length, so it appears unchanged even with the
                // feed unreachable.
                Assert.Contains("01/12/2026\nNuevo taller\n", escenario.Ejecutar("tap " + Escenario.Numero(lista, "01/12/2026")));
            }
        }

        [Fact]
        public void UnTituloDe49CaracteresSeQuedaYUnoDe50SeAcorta()
        {
            // 49 characters stay; 50 become the first 45 plus " ..." (49 characters long), so the
            // cut starts at 50.
            string de49 = new string('a', 49), de50 = new string('b', 50), acortado = new string('b', 45) + " ...";
            var conversor = new TituloNoticiaConverter();
            // Called directly with a null parameter and the invariant culture, the result matches
            // what the list is expected to show.
            Assert.Equal(de49, conversor.Convert(de49, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(acortado, conversor.Convert(de50, typeof(string), null, CultureInfo.InvariantCulture));

            using (var escenario = new Escenario())
            {
                // Both items share one date, so rows are checked by title alone instead of through
                // Numero.
                escenario.Escribir("feed.xml", Feed((de49, "Mon, 07 Dec 2026 10:00:00 GMT", "<p>a</p>bX"), (de50, "Mon, 07 Dec 2026 10:00:00 GMT", "<p>a</p>bX")));
                escenario.Arrancar();

                var lista = escenario.Ejecutar("tap 6");
                Assert.Contains("| " + de49 + "\n", lista);
                Assert.Contains("| " + acortado + "\n", lista);
            }
        }
    }
}
