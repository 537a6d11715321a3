/*
 * Sets up the Xamarin.Forms application by merging a style dictionary picked by screen size,
 * registering each page type with the shared navigation service under its class name, and setting
 * the registered MainPage as the root. DeviceHelper makes the size decision by comparing the main
 * display's pixel dimensions with fixed limits.
 */
using Bravaria.Navigation;
using Bravaria.Styles;
using Bravaria.Views;
using Google.Apis.Calendar.v3;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Bravaria
{
    public partial class App : Application
    {
        /// <summary>
        /// One static instance is shared app-wide, so pages registered here can be resolved by key
        /// from anywhere.
        /// </summary>
        public static INavigationService NavigationService { get; } = new NavigationService();
        public static bool EstaProximoSeleccionado { get; set; } = true;
        public CalendarService calendarService { get; set; }

        public App()
        {
            InitializeComponent();
            // Styles are merged before any page is configured or the root page is set.
            LoadStyles();

            NavigationService.Configure(nameof(MainPage), typeof(MainPage));
            NavigationService.Configure(nameof(RssPage), typeof(RssPage));
            NavigationService.Configure(nameof(DetalleRssPage), typeof(DetalleRssPage));

            NavigationService.Configure(nameof(CalendarioPage), typeof(CalendarioPage));
            NavigationService.Configure(nameof(DetalleCalendarioPage), typeof(DetalleCalendarioPage));

            NavigationService.Configure(nameof(DetallePage), typeof(DetallePage));


            NavigationService.Configure(nameof(IncidenciaPage), typeof(IncidenciaPage));

            NavigationService.Configure(nameof(HistoricoNotificacionesPage), typeof(HistoricoNotificacionesPage));
            NavigationService.Configure(nameof(DetalleNotificacion), typeof(DetalleNotificacion));


            NavigationService.Configure(nameof(NosotrosPage), typeof(NosotrosPage));

            // The root is looked up by the same nameof key used in Configure, so the MainPage
            // registration must come first; the cast below needs SetRootPage to return a
            // NavigationPage.
            MainPage = NavigationService.SetRootPage(nameof(MainPage));
            (MainPage as NavigationPage).BarTextColor = Color.White;
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        void LoadStyles()
        {
            if (DeviceHelper.EsDispositivoPeque())
            {
                dictionary.MergedDictionaries.Add(EstiloSmall.SharedInstance);
            }
            else {
                dictionary.MergedDictionaries.Add(EstiloGeneral.SharedInstance);
            }
        }
    }

    public class DeviceHelper {
        const int smallWightResolution = 768;
        const int smallHeightResolution = 1280;
        public static bool EsDispositivoPeque() {
            var deviceInfo = DeviceDisplay.MainDisplayInfo;
            var hRes = deviceInfo.Width;
            var vRes = deviceInfo.Height;
            var result = false;
            // Both dimensions must be within the limits: 720 by 1280 counts as small, while 768 by
            // 1366 fails on height and gets the general style.
            if (hRes <= smallWightResolution && vRes <= smallHeightResolution)
            {
                result = true;
            }
            return result;
        }
    }
}
