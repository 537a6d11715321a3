/*
 * Holds one stored push notification for a detail page: the constructor copies its title, date and
 * body into bindable string properties and takes the shared navigation service from App.
 */
using Bravaria.Models;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelDetalleNotificacion : BaseViewModel
    {
        string fecha;
        string titulo;
        string cuerpo;


        /// <summary>
        /// Expects a non-null notification; the date is shown exactly as stored, with no
        /// reformatting.
        /// </summary>
        public ViewModelDetalleNotificacion(NotificacionPushHistorico datosNotificacion)
        {
            NavigationService = App.NavigationService;
            Titulo = datosNotificacion.titulo;
            Fecha = datosNotificacion.fecha;
            Cuerpo = datosNotificacion.cuerpo;
        }
        public string Titulo
        {
            get { return titulo; }
            set
            {
                SetPropertyValue(ref titulo, value);
            }
        }
        public string Cuerpo
        {
            get { return cuerpo; }
            set
            {
                SetPropertyValue(ref cuerpo, value);
            }
        }
        public string Fecha
        {
            get { return fecha; }
            set
            {
                SetPropertyValue(ref fecha, value);
            }
        }
    }
}
