/*
 * Turns one Google Calendar event into display strings for a detail page. The constructor copies
 * the title and description and formats the start date and the start-to-end hours. It then parses
 * the description as HTML with HtmlAgilityPack. The first link found becomes the target of
 * DoIrAmpliarNoticia and is removed from the text, and the remaining markup is stripped.
 * MostrarMas records whether such a link was found.
 */
using Google.Apis.Calendar.v3.Data;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelDetalleCalendario : BaseViewModel
    {
        string titulo;
        string resumen;
        string fechaEvento;
        string horasEvento;
        string urlImagen;
        string link;
        ICommand doAmpliarNoticia;
        bool mostrarMas;
        public string Titulo
        {
            get { return titulo; }
            set
            {
                SetPropertyValue(ref titulo, value);
            }
        }
        public string Resumen
        {
            get { return resumen; }
            set
            {
                SetPropertyValue(ref resumen, value);
            }
        }
        public string FechaEvento
        {
            get { return fechaEvento; }
            set
            {
                SetPropertyValue(ref fechaEvento, value);
            }
        }
        public string HorasEvento
        {
            get { return horasEvento; }
            set
            {
                SetPropertyValue(ref horasEvento, value);
            }
        }
        public string UrlImagen
        {
            get { return urlImagen; }
            set
            {
                SetPropertyValue(ref urlImagen, value);
            }
        }
        public bool MostrarMas
        {
            get { return mostrarMas; }
            set
            {
                SetPropertyValue(ref mostrarMas, value);
            }
        }
        public ICommand DoIrAmpliarNoticia =>
            doAmpliarNoticia ?? (doAmpliarNoticia = new Command(async () => await DoAmpliarNoticiaExecute()));
        public ViewModelDetalleCalendario(Event evento)
        {
            MostrarMas = false;
            NavigationService = App.NavigationService;
            Titulo = evento.Summary;
            Resumen = evento.Description;
            // Events whose start has no time of day leave FechaEvento and HorasEvento null.
            // Example: a start at 18:00 and an end at 20:30 give HorasEvento "18:00 a 20:30", and
            // FechaEvento uses day/month/year with a two-digit day and month.
            if (evento.Start.DateTime != null)
            {
                if (evento.Start.DateTime.HasValue)
                {
                    FechaEvento = evento.Start.DateTime.Value.Date.ToString("dd/MM/yyyy");
                    HorasEvento = evento.Start.DateTime.Value.ToString("HH:mm") + " a " + evento.End.DateTime.Value.ToString("HH:mm");
                }

            }
            UrlImagen = evento.HtmlLink;
            HtmlDocument doc = new HtmlDocument();
            // An empty or whitespace description skips parsing, so Resumen stays as given,
            // MostrarMas stays false and link stays null.
            if (!string.IsNullOrWhiteSpace(Resumen))
            {
                doc.LoadHtml(Resumen);
                HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("//a[@href]");
                if (nodes != null)
                {
                    // Only anchors with an href are taken; those without stay in the text.
                    var urls = nodes?.Select(p => p.GetAttributeValue("href", "not found"));
                    if (urls != null)
                    {
                        var listaUrl = urls.ToList();
                        if (listaUrl != null && listaUrl.Count > 0)
                        {
                            MostrarMas = true;
                            // Only the first href is kept as link, even when the description holds
                            // several anchors.
                            link = listaUrl.FirstOrDefault();
                            nodes = doc.DocumentNode.SelectNodes("//a[@href]");
                            // The first such anchor is removed so its text does not repeat in the
                            // summary, and InnerText strips the remaining markup.
                            nodes.FirstOrDefault().Remove();
                            // Example: "Charla <a href='u'>inscripción</a> el sábado" leaves link
                            // as "u" and Resumen as "Charla  el sábado"; the text of any second
                            // anchor stays as plain text.
                            Resumen = doc.DocumentNode.InnerText;
                        }
                    }


                }
            }
        }
        /// <summary>
        /// Opens link in the platform's preferred browser; link is set only when the description
        /// had an anchor, which is also when MostrarMas is true.
        /// </summary>
        async Task DoAmpliarNoticiaExecute()
        {
            await Xamarin.Essentials.Browser.OpenAsync(link, BrowserLaunchMode.SystemPreferred);
        }
    }
}
