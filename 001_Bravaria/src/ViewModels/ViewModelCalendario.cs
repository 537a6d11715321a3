/*
 * Lists Google Calendar events for one of two date windows and opens the detail page for a tapped
 * event. Each window command records the choice in App.EstaProximoSeleccionado and then calls
 * DameEventos. DameEventos clears the bound list, awaits the calendar service and refills it, sets
 * EstaCargando around the call and sets TieneDatos from the result. The constructor loads nothing,
 * so the list fills only once DameEventos runs.
 */
using Bravaria.Servicios;
using Google.Apis.Calendar.v3.Data;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelCalendario : BaseViewModel
    {
        private ICommand doVerEventosAnterioresCommand;
        private ICommand doVerEventosProximosCommand;
        bool estaCargando;
        bool estaProximoSeleccionado;
        bool tieneDatos;
        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }
        public bool TieneDatos
        {
            get { return tieneDatos; }
            set
            {
                SetPropertyValue(ref tieneDatos, value);
            }
        }
        public bool EstaProximoSeleccionado
        {
            get { return estaProximoSeleccionado; }
            set
            {
                SetPropertyValue(ref estaProximoSeleccionado, value);
            }
        }
        public ICommand DoIrEventoCommand => new Command<object>(async (vm) => await DoIrEvento(vm));

        public ICommand DoVerEventosAnterioresCommand =>
            doVerEventosAnterioresCommand ?? (doVerEventosAnterioresCommand = new Command(async () => await DoVerEventosAnterioresCommandExecute()));

        public ICommand DoVerEventosProximosCommand =>
            doVerEventosProximosCommand ?? (doVerEventosProximosCommand = new Command(async () => await DoVerEventosProximosCommandExecute()));

        /// <summary>
        /// Bound by the page; it is cleared and refilled in place, so the same collection instance
        /// stays bound.
        /// </summary>
        public ObservableCollection<Google.Apis.Calendar.v3.Data.Event> ListaEventos { get; } = new ObservableCollection<Google.Apis.Calendar.v3.Data.Event>();
        ServicioCalendarioGoogle servicioCalendario;
        public ViewModelCalendario()
        {
            servicioCalendario = new ServicioCalendarioGoogle();
            TieneDatos = false;
            // The page lists the window last chosen, so the buttons start styled to match it.
            EstaProximoSeleccionado = App.EstaProximoSeleccionado;
            NavigationService = App.NavigationService;
        }
        async Task DoVerEventosAnterioresCommandExecute()
        {
            // Written to App before loading so the choice outlives this instance.
            App.EstaProximoSeleccionado = false;
            EstaProximoSeleccionado = false;
            // Covers the 15 days before today, up to today.
            await DameEventos(DateTime.Today.AddDays(-15),DateTime.Today);
        }
        async Task DoVerEventosProximosCommandExecute()
        {
            App.EstaProximoSeleccionado = true;
            EstaProximoSeleccionado = true;
            // Covers today through 30 days ahead.
            await DameEventos(DateTime.Today, DateTime.Today.AddDays(30));
        }
        async Task DoIrEvento(object evento)
        {
            // The tapped item arrives as an object; it is cast to Event and handed to the detail
            // page as the navigation parameter.
            var eventoSeleccionado = evento as Google.Apis.Calendar.v3.Data.Event;
            await NavigationService.NavigateAsync("DetalleCalendarioPage",eventoSeleccionado);
        }
        public async Task DameEventos(DateTime desdeFecha,DateTime hastaFecha)
        {
            // EstaCargando goes true here and back to false at the end, including when the service
            // call throws, since that exception is caught.
            EstaCargando = true;
            // Cleared before the await so stale events are not shown while loading.
            ListaEventos.Clear();
            
            Events eventos = null;
            try
            {
                eventos = await servicioCalendario.DameEventos(desdeFecha, hastaFecha);
            }
            catch (Exception)
            {
            }
            // A failed call, a null result or null Items leave the list empty.
            foreach (var itemAdd in eventos?.Items ?? new Event[0])
            {
                ListaEventos.Add(itemAdd);

            }
            // Example: a response with 3 items adds 3 events and sets TieneDatos true; an empty or
            // failed response leaves it false.
            TieneDatos = (eventos != null && eventos.Items != null && eventos.Items.Count > 0) || ListaEventos.Count > 0;
            EstaCargando = false;
        }
    }
}
