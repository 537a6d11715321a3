namespace Bravaria.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Microsoft.Toolkit.Parsers.Rss;
    using Xamarin.Forms;

    /// <summary>
    /// Loads the news feed for the list page and opens a story's detail page.
    /// </summary>
    public class ViewModelRss : BaseViewModel
    {
        public ObservableCollection<RssSchema> ListaRss { get; set; } = new ObservableCollection<RssSchema>();

        public ICommand DoIrNoticiaCommand => new Command<object>(async vm =>
        {
            await this.DoIrNoticia(vm);
        });

        private bool estaCargando;

        private ObservableCollection<RssSchema> _AuxResultRss;

        public ViewModelRss()
        {
            this.NavigationService = App.NavigationService;
        }

        #region Propiedades de la VM

        public bool EstaCargando
        {
            get
            {
                return this.estaCargando;
            }

            set
            {
                this.SetPropertyValue(ref this.estaCargando, value);
            }
        }

        #endregion

        public async Task DameRss()
        {
            try
            {
                // The feed is loaded only once; a list that already has items is kept as it is.
                if (this.ListaRss != null && this.ListaRss.Count > 0)
                {
                    return;
                }

                this.EstaCargando = true;

                this.ListaRss.Clear();

                // Replaces the collection instance rather than filling the existing one.
                this.ListaRss = await GetRss();

                foreach (var item in ListaRss)
                {
                    // Headlines over 49 characters become the first 45 plus " ...", 49 characters
                    // in all. Headlines of exactly 49 characters are left as they are.
                    if (item.Title.Length > 49)
                    {
                        item.Title = item.Title.Substring(0, 45) + " ...";
                    }
                }

                this.EstaCargando = false;
            }
            catch (Exception)
            {
                // A failed load ends the busy indicator with an empty list; the next appearance
                // tries again.
                this.EstaCargando = false;
            }
        }

        // Metodo para conectarse a alguna pagina RSS
        private async Task<ObservableCollection<RssSchema>> GetRss()
        {
            string RSSFeedUrl = Environment.GetEnvironmentVariable("BRAVARIA_RSS_URL") ?? "https://noticias.example/feed/";
            string htmlrss = null;
            ObservableCollection<RssSchema> listRss = new ObservableCollection<RssSchema>();

            using (var httpClient = new HttpClient())
            {
                var httpResponse = await httpClient.GetAsync(RSSFeedUrl);
                using (StreamReader stream = new StreamReader(await httpResponse.Content.ReadAsStreamAsync(), Encoding.UTF8))
                {
                    htmlrss = stream.ReadToEnd();
                }
            }

            // Procesamos la data si hay datos
            if (htmlrss != null)
            {
                // Aqui se lee el html y se convierte a un RssSchema
                var listaRss = new RssParser().Parse(htmlrss).ToList();

                if (listaRss != null && listaRss.Count > 0)
                {
                    // Recorremos cada elemento para obtener el resumen
                    foreach (RssSchema item in listaRss)
                    {
                        // The summary is the content after the first "</p>", minus its last
                        // character. For content "<p>a</p>bcX" (length 11), "</p>" is at 4, so
                        // this takes 2 characters from index 8, giving "bc"; content that ends at
                        // that "</p>" gives an empty summary.
                        item.Summary = item.Content.Substring(item.Content.IndexOf("</p>") + 4, Math.Max(0, item.Content.Length - 1 - item.Content.IndexOf("</p>") - 4));
                        listRss.Add(item);
                    }
                }
            }
            return listRss;
        }

        private async Task DoIrNoticia(object noticia)
        {
            var datosNoticia = noticia as RssSchema;
            // Fetches the whole feed again on every story selection.
            try
            {
                this._AuxResultRss = await this.GetRss();
            }
            catch (Exception)
            {
            }
            // The refetched feed holds the full, untruncated headlines, so the story's title is
            // restored from the item with the same InternalID; a story no longer in the feed, or a
            // feed that could not be fetched, keeps the title the list shows.
            datosNoticia.Title = this._AuxResultRss?.FirstOrDefault(rss => rss.InternalID == datosNoticia.InternalID)?.Title ?? datosNoticia.Title;
            await this.NavigationService.NavigateAsync("DetalleRssPage", datosNoticia, false);
        }
    }
}
