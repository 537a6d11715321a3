using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Bravaria.Stubs;
using Xunit;

// Xamarin.Forms and the settings are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bravaria.Tests
{
    /// <summary>
    /// Servidores in-process on data the test writes, and the phone started on them as a user does.
    /// </summary>
    sealed class Escenario : IDisposable
    {
        public string Datos { get; } = Directory.CreateTempSubdirectory("bravaria-").FullName;
        public Telefono Telefono { get; } = new Telefono();
        Servidores servidores;

        public Escenario(string pantalla = "1080x1920@3", string foto = null)
        {
            Environment.SetEnvironmentVariable("TELEFONO_PANTALLA", pantalla);
            Environment.SetEnvironmentVariable("TELEFONO_FOTO", foto);
            // A new process starts with Próximos chosen.
            App.EstaProximoSeleccionado = true;
        }

        public void Escribir(string archivo, string contenido) => File.WriteAllText(Path.Combine(Datos, archivo), contenido);

        public string Arrancar()
        {
            int http = PuertoLibre(), smtp = PuertoLibre();
            servidores = new Servidores(Datos, http, smtp);
            Environment.SetEnvironmentVariable("BRAVARIA_RSS_URL", $"http://127.0.0.1:{http}/feed/");
            Environment.SetEnvironmentVariable("BRAVARIA_CALENDARIO_URL", $"http://127.0.0.1:{http}/calendar/v3/");
            Environment.SetEnvironmentVariable("BRAVARIA_NOTIFICACIONES_URL", $"http://127.0.0.1:{http}/notificaciones");
            Environment.SetEnvironmentVariable("BRAVARIA_SMTP_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("BRAVARIA_SMTP_PORT", smtp.ToString());
            Environment.SetEnvironmentVariable("BRAVARIA_SMTP_SSL", "false");
            return Telefono.Arrancar();
        }

        /// <summary>
        /// Runs the commands in turn; returns all they printed.
        /// </summary>
        public string Ejecutar(params string[] comandos) => string.Concat(comandos.Select(Telefono.Ejecutar));

        /// <summary>
        /// The screen's element numbered for the line that holds the text.
        /// </summary>
        public static string Numero(string pantalla, string texto) =>
            pantalla.Split('\n').Last(l => l.Contains(texto)).Split(']')[0].TrimStart('[');

        public string[] Correos() => Directory.Exists(Path.Combine(Datos, "correo")) ? Directory.GetFiles(Path.Combine(Datos, "correo")) : new string[0];

        public static int PuertoLibre()
        {
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            var puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            return puerto;
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            servidores?.Dispose();
        }
    }
}
