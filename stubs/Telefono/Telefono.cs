// Stand-in for the phone: starts the Bravaria head's launcher activity as Android would, then shows
// the current page as text and takes commands from stdin, one a line: "tap N", "type N TEXT" and
// "back" (Android's back button). After each command the main-thread queue runs until the app is
// idle, the top page is told it appears or disappears (a renderer's job), and the screen is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.OS;
using Xamarin.Forms;

namespace Bravaria.Stubs
{
    public class Telefono
    {
        static readonly TimeSpan limiteReposo = TimeSpan.FromSeconds(60);
        readonly List<View> tocables = new List<View>();
        ColaPrincipal cola;
        Page paginaMostrada;

        public static void Main()
        {
            var telefono = new Telefono();
            Console.Write(telefono.Arrancar());
            string comando;
            while ((comando = Console.ReadLine()) != null)
                Console.Write(telefono.Ejecutar(comando));
        }

        /// <summary>
        /// Starts the app from its launcher activity; returns what it printed and the first screen.
        /// </summary>
        public string Arrancar() => Paso(() =>
        {
            cola = ColaPrincipal.Instalar();
            paginaMostrada = null;
            Activity.IniciarLanzador(typeof(Bravaria.Droid.MainActivity).Assembly);
        });

        /// <summary>
        /// Runs one command (an empty one only shows the screen again); returns what the app
        /// printed and the screen after it.
        /// </summary>
        public string Ejecutar(string comando) => Paso(() =>
        {
            var partes = comando.Trim().Split(new[] { ' ' }, 3);
            var elemento = partes.Length > 1 && int.TryParse(partes[1], out var numero) && numero >= 1 && numero <= tocables.Count
                ? tocables[numero - 1] : null;
            if (partes[0] == "back")
                Activity.Actual?.OnBackPressed();
            else if (partes[0] == "tap" && elemento is Button boton)
                ((IButtonController)boton).SendClicked();
            else if (partes[0] == "tap" && elemento != null)
                foreach (var toque in elemento.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    toque.SendTapped(elemento);
            else if (partes[0] == "type" && elemento is InputView entrada)
                entrada.Text = partes.Length > 2 ? partes[2] : "";
            else if (partes[0] != "")
                Console.WriteLine("órdenes: tap N | type N TEXTO | back");
        });

        string Paso(Action accion)
        {
            var salida = Console.Out;
            var texto = new StringWriter();
            Console.SetOut(texto);
            try
            {
                accion();
                Reposar();
                texto.Write(Pantalla());
            }
            finally
            {
                Console.SetOut(salida);
            }
            return texto.ToString();
        }

        void Reposar()
        {
            while (true)
            {
                cola.EjecutarHastaReposo(limiteReposo);
                var pagina = PaginaActual();
                if (pagina == paginaMostrada)
                    return;
                paginaMostrada?.SendDisappearing();
                paginaMostrada = pagina;
                pagina?.SendAppearing();
            }
        }

        static Page PaginaActual()
        {
            if (Activity.Actual == null)
                return null;
            var pagina = Application.Current?.MainPage;
            return (pagina as NavigationPage)?.CurrentPage ?? pagina;
        }

        string Pantalla()
        {
            tocables.Clear();
            var pagina = PaginaActual();
            if (pagina == null)
                return "== (app cerrada)\n";
            var lineas = new StringBuilder($"== {pagina.GetType().Name}\n");
            // Every visible element is listed, including ones scrolled off screen that a user
            // would first have to scroll to.
            foreach (var elemento in Visibles(pagina))
            {
                if (elemento is ListView lista)
                {
                    foreach (var celda in lista.TemplatedItems.OfType<ViewCell>())
                    {
                        var fila = Visibles(celda.View).ToList();
                        Linea(lineas, fila.OfType<View>().FirstOrDefault(EsTocable), string.Join(" | ", fila.Select(Texto).Where(t => t != null)));
                    }
                }
                else
                {
                    var texto = Texto(elemento);
                    var tocable = EsTocable(elemento) ? (View)elemento : null;
                    if (texto != null || tocable != null)
                        Linea(lineas, tocable, texto ?? "");
                }
            }
            return lineas.ToString();
        }

        void Linea(StringBuilder lineas, View tocable, string texto)
        {
            if (tocable != null)
            {
                tocables.Add(tocable);
                lineas.Append($"[{tocables.Count}] ");
            }
            lineas.Append(texto.Replace("\r", "").Replace('\n', ' ')).Append('\n');
        }

        // The visible elements in layout order; a list's rows are shown from the list itself.
        static IEnumerable<Element> Visibles(Element elemento)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return elemento;
            if (elemento is ListView)
                yield break;
            foreach (var hijo in ((IElementController)elemento).LogicalChildren)
                foreach (var descendiente in Visibles(hijo))
                    yield return descendiente;
        }

        static bool EsTocable(Element elemento) =>
            elemento is Button || elemento is InputView || (elemento is View vista && vista.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        static string Texto(Element elemento)
        {
            switch (elemento)
            {
                case Label etiqueta:
                    return etiqueta.FormattedText != null ? string.Concat(etiqueta.FormattedText.Spans.Select(s => s.Text)) : etiqueta.Text;
                case Button boton:
                    return "button: " + boton.Text;
                case Entry entrada:
                    return "entry: " + entrada.Text;
                case Editor editor:
                    return "editor: " + editor.Text;
                case Image imagen:
                    var fuente = (imagen.Source as FileImageSource)?.File ?? (imagen.Source as UriImageSource)?.Uri?.ToString();
                    return string.IsNullOrEmpty(fuente) ? null : "image: " + fuente;
                case WebView web:
                    return "web: " + ((web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html);
                default:
                    return null;
            }
        }
    }
}
