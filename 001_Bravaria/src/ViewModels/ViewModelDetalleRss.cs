/*
 * Prepares one RSS item for a detail page. The constructor copies the title, author and image URL,
 * formats the publish date as day/month/year, and prefixes the HTML content with a viewport meta
 * tag. It then sizes the image area for the current device idiom.
 */
using Microsoft.Toolkit.Parsers.Rss;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelDetalleRss : BaseViewModel
    {
        string titulo;
        string resumen;
        string imagenUrl;
        string autor;
        string fechaPublicacion;
        int altoCeldaImagen;
        int altoImagen;
        public ViewModelDetalleRss(RssSchema noticia)
        {
            NavigationService = App.NavigationService;
            Titulo = noticia.Title;
            // The viewport tag makes a web view lay the content out at device width with zoom
            // fixed at 1, so the article is not shown shrunk.
            Resumen = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>" + noticia.Content;
            ImagenUrl = noticia.ImageUrl;
            Autor = noticia.Author;
            FechaPublicacion = noticia.PublishDate.ToString("dd/MM/yyyy");
            RecalculaTamanoImagen();
        }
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
        public string ImagenUrl
        {
            get { return imagenUrl; }
            set
            {
                SetPropertyValue(ref imagenUrl, value);
            }
        }
        public string Autor
        {
            get { return autor; }
            set
            {
                SetPropertyValue(ref autor, value);
            }
        }
        public string FechaPublicacion
        {
            get { return fechaPublicacion; }
            set
            {
                SetPropertyValue(ref fechaPublicacion, value);
            }
        }
        public int AltoCeldaImagen
        {
            get { return altoCeldaImagen; }
            set
            {
                SetPropertyValue(ref altoCeldaImagen, value);
            }
        }
        public int AltoImagen
        {
            get { return altoImagen; }
            set
            {
                SetPropertyValue(ref altoImagen, value);
            }
        }
        /// <summary>
        /// Only tablets get fixed heights, a 570 cell around a 550 image; on other idioms both keep
        /// their current values, which are 0 unless set elsewhere.
        /// </summary>
        public  void RecalculaTamanoImagen()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                AltoCeldaImagen = 570;
                AltoImagen = 550;

            }
        }
    }
}
