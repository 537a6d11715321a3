/*
 * Shows the detail page for one RSS item: the constructor wraps the item in a view model and binds
 * the page to it, OnAppearing sets the web view height by platform and device model, and each size
 * allocation asks the view model to recompute the image size.
 */
using Bravaria.ViewModels;
using Microsoft.Toolkit.Parsers.Rss;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleRssPage : ContentPage
    {
        ViewModelDetalleRss viewModel;
        public DetalleRssPage(RssSchema datosNoticia)
        {
            InitializeComponent();

            viewModel = new ViewModelDetalleRss(datosNoticia);

            this.BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The default is 400, lowered to 300 on Android and on four listed iOS models, so
            // every other device keeps 400.
            Webview.HeightRequest = 400;

            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                if (Xamarin.Essentials.DeviceInfo.Model == "iPhone7,2" ||
                    Xamarin.Essentials.DeviceInfo.Model == "iPhone8,1" ||
                    Xamarin.Essentials.DeviceInfo.Model == "iPhone9,1" ||
                    Xamarin.Essentials.DeviceInfo.Model == "iPhone10,1")
                {
                    Webview.HeightRequest = 300;
                }
            }

            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                Webview.HeightRequest = 300;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Runs on every layout pass.
            viewModel.RecalculaTamanoImagen();
        }
    }
}
