/*
 * Loads the stored push-notification history into a bound collection and opens the detail page for
 * a tapped entry. DameHistoricoNotificacionesAsync must be called to fill the list; the
 * constructor only creates the history service and takes the navigation service from App.
 */
using Bravaria.Models;
using Bravaria.Servicios;
using Google.Apis.Calendar.v3.Data;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelHistoricoNotificaciones : BaseViewModel
    {
        bool estaCargando;
        ServicioHistoricoPush servicioHistorico;


        public ICommand DoIrNotificacionCommand => new Command<object>(async (vm) => await DoIrNotificacion(vm));
        public ObservableCollection<NotificacionPushHistorico> ListaNotificacionesHistorico { get; } = new ObservableCollection<NotificacionPushHistorico>();
        public ViewModelHistoricoNotificaciones()
        {
            NavigationService = App.NavigationService;
            servicioHistorico = new ServicioHistoricoPush();
        }


        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }
        public async Task DameHistoricoNotificacionesAsync()
        {
            EstaCargando = true;
            // Cleared before awaiting so repeated calls do not duplicate entries.
            ListaNotificacionesHistorico.Clear();

            var notificaciones = await servicioHistorico.DameHistoricoNotificacionesAsync();
            foreach (var item in notificaciones)
            {
                // A new NotificacionPushHistorico is built per item, copying its four fields, so
                // the list holds its own objects rather than the ones the service returned.
                ListaNotificacionesHistorico.Add(new NotificacionPushHistorico
                {
                    cuerpo = item.cuerpo,
                    fecha = item.fecha,
                    message_id = item.message_id,
                    titulo = item.titulo
                });

            }
            EstaCargando = false;
        }
        async Task DoIrNotificacion(object notificacion)
        {
            // The tapped entry is passed on unchanged as the navigation parameter.
            await NavigationService.NavigateAsync("DetalleNotificacion", notificacion);
        }

    }
}
