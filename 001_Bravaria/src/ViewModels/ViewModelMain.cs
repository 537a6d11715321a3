/*
 * Backs the main menu: each command either navigates to an app page by its string key through the
 * shared navigation service or opens an external site in the browser. Commands are built anew on
 * each read and ignore their parameter. Only DoIrNosotros toggles EstaCargando around its
 * navigation.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelMain : BaseViewModel
    {
        bool estaCargando;
        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }
        public ICommand DoIrNoticiasCommand => new Command<object>(async (vm) => await DoIrNoticias());


        public ICommand DoIrEventosCommand => new Command<object>(async (vm) => await DoIrEventos());

        public ICommand DoIrDetalleCommand => new Command<object>(async (vm) => await DoIrDetalle());

        public ICommand DoIrIncidenciaCommand => new Command<object>(async (vm) => await DoIrIncidencia());

        public ICommand DoIrHistoricoNotificacionesCommand => new Command<object>(async (vm) => await DoIrHistoricoNotificaciones());

        public ICommand DoIrNosotrosCommand => new Command<object>(async (vm) => await DoIrNosotros());

        public ICommand DoIrEmpleoCommand => new Command<object>(async (vm) => await DoIrEmpleo());

        public ICommand DoIrNewsletterCommand => new Command<object>(async (vm) => await DoIrNewsletter());

        public ICommand DoIrWelmerenCommand => new Command<object>(async (vm) => await DoIrWelmeren());

        /// <summary>
        /// The navigation service is taken from App, so it must be set there before this model is
        /// built.
        /// </summary>
        public ViewModelMain()
        {
            NavigationService = App.NavigationService;
        }

        public async Task Initialice()
        {
        }
        /// <summary>
        /// The methods down to DoIrHistoricoNotificaciones pass only a page key and no parameter.
        /// </summary>
        async Task DoIrNoticias()
        {
            await NavigationService.NavigateAsync("RssPage");
        }
        async Task DoIrEventos()
        {
            await NavigationService.NavigateAsync("CalendarioPage");
        }
        async Task DoIrDetalle()
        {
            await NavigationService.NavigateAsync("DetallePage");
        }
        async Task DoIrIncidencia()
        {
            await NavigationService.NavigateAsync("IncidenciaPage");
        }
        async Task DoIrHistoricoNotificaciones()
        {
            await NavigationService.NavigateAsync("HistoricoNotificacionesPage");
        }
        async Task DoIrNosotros()
        {
            // Shows the busy indicator while the page opens.
            EstaCargando = true;
            // This page is opened with true as its navigation parameter, and EstaCargando is
            // cleared only once NavigateAsync completes.
            await NavigationService.NavigateAsync("NosotrosPage",true);
            EstaCargando = false;
        }
        /// <summary>
        /// The three web links open outside the navigation stack; SystemPreferred lets the platform
        /// use its in-app browser view where it has one.
        /// </summary>
        async Task DoIrEmpleo()
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://association.example/trabaja-con-nosotros/", BrowserLaunchMode.SystemPreferred);
        }
        async Task DoIrNewsletter()
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://newsletter.example/f/NEWSLETTER_FORM_ID", BrowserLaunchMode.SystemPreferred);
        }
        async Task DoIrWelmeren()
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://association.example/", BrowserLaunchMode.SystemPreferred);
        }
    }
}
