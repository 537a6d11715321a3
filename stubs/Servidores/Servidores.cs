// Stand-in for the association's servers, on 127.0.0.1, from a data folder: GET /feed/ serves
// feed.xml, GET /calendar/v3/calendars/{id}/events answers the events of eventos.json that overlap
// [timeMin, timeMax), GET /notificaciones serves notificaciones.json, and each mail received over
// SMTP is saved in correo/ with one line printed (from, to, subject).
using System;
using System.Buffers;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using MimeKit;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace Bravaria.Stubs
{
    public sealed class Servidores : IDisposable
    {
        readonly WebApplication web;
        readonly SmtpServer.SmtpServer smtp;
        readonly Task tareaSmtp;

        /// <summary>
        /// dotnet run --project stubs/Servidores -- DATOS [PUERTO_HTTP] [PUERTO_SMTP]
        /// </summary>
        public static void Main(string[] args)
        {
            var puertoHttp = args.Length > 1 ? int.Parse(args[1]) : 5080;
            var puertoSmtp = args.Length > 2 ? int.Parse(args[2]) : 2525;
            using (var servidores = new Servidores(args[0], puertoHttp, puertoSmtp))
            {
                Console.WriteLine($"http://127.0.0.1:{puertoHttp}/ y smtp 127.0.0.1:{puertoSmtp}, datos en {Path.GetFullPath(args[0])}");
                // Until Ctrl+C or SIGTERM asks the web host to stop; Dispose then stops both servers.
                servidores.web.Lifetime.ApplicationStopping.WaitHandle.WaitOne();
            }
        }

        public Servidores(string carpetaDatos, int puertoHttp = 5080, int puertoSmtp = 2525)
        {
            var carpeta = Path.GetFullPath(carpetaDatos);
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{puertoHttp}");
            web = builder.Build();
            web.MapGet("/feed/", () => Results.File(Path.Combine(carpeta, "feed.xml"), "application/rss+xml; charset=utf-8"));
            web.MapGet("/notificaciones", () => Results.File(Path.Combine(carpeta, "notificaciones.json"), "application/json; charset=utf-8"));
            web.MapGet("/calendar/v3/calendars/{id}/events", (string timeMin, string timeMax) =>
                Results.Text(Eventos(Path.Combine(carpeta, "eventos.json"), DateTimeOffset.Parse(timeMin), DateTimeOffset.Parse(timeMax)), "application/json"));
            // Started and stopped off the caller's thread, so no synchronization context of the
            // caller (the phone's main thread in tests) is captured.
            Task.Run(() => web.StartAsync()).GetAwaiter().GetResult();

            var proveedor = new SmtpServer.ComponentModel.ServiceProvider();
            proveedor.Add(new Buzon(Path.Combine(carpeta, "correo")));
            smtp = new SmtpServer.SmtpServer(new SmtpServerOptionsBuilder()
                .ServerName("127.0.0.1")
                .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, puertoSmtp)))
                .Build(), proveedor);
            tareaSmtp = Task.Run(() => smtp.StartAsync(CancellationToken.None));
        }

        /// <summary>
        /// The events that overlap [desde, hasta), sorted by start; an all-day event runs from its
        /// date's midnight, local time, to its end date's.
        /// </summary>
        static string Eventos(string archivo, DateTimeOffset desde, DateTimeOffset hasta)
        {
            DateTimeOffset Momento(JsonNode cuando) =>
                DateTimeOffset.Parse((string)(cuando["dateTime"] ?? cuando["date"]));
            var eventos = JsonNode.Parse(File.ReadAllText(archivo)).AsArray()
                .Where(e => Momento(e["start"]) < hasta && Momento(e["end"]) > desde)
                .OrderBy(e => Momento(e["start"]))
                .Select(e => e.DeepClone());
            return new JsonObject { ["items"] = new JsonArray(eventos.ToArray()) }.ToJsonString();
        }

        public void Dispose()
        {
            smtp.Shutdown();
            tareaSmtp.Wait();
            Task.Run(() => web.StopAsync()).GetAwaiter().GetResult();
            ((IDisposable)web).Dispose();
        }

        class Buzon : MessageStore
        {
            readonly string carpeta;

            public Buzon(string carpeta) => this.carpeta = carpeta;

            public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                Directory.CreateDirectory(carpeta);
                var ruta = Path.Combine(carpeta, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}.eml");
                var bytes = buffer.ToArray();
                await File.WriteAllBytesAsync(ruta, bytes, cancellationToken);
                var mensaje = MimeMessage.Load(new MemoryStream(bytes));
                Console.WriteLine($"correo: {transaction.From.User}@{transaction.From.Host} -> "
                    + string.Join(", ", transaction.To.Select(a => $"{a.User}@{a.Host}")) + $": {mensaje.Subject}");
                return SmtpResponse.Ok;
            }
        }
    }
}
