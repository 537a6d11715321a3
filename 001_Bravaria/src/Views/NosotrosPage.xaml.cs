/*
 * Code-behind for a page that binds a new view model, sets its loading flag on construction and
 * clears it when the page appears, and opens a web page in the browser on tap.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bravaria.ViewModels;
using Xamarin.Essentials;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NosotrosPage : ContentPage
    {
        NosotrosViewModel viewModel;
        public NosotrosPage()
        {
            InitializeComponent();
            viewModel = new NosotrosViewModel();
            BindingContext = viewModel;

            viewModel.EstaCargando = true;

        }

        protected override void OnAppearing()
        {
            viewModel.EstaCargando = false;
        }

        /// <summary>
        /// The handler is async void to match the event signature, so the tap returns before the
        /// browser finishes opening.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            await Browser.OpenAsync("https://bravaria.example/");
        }
    }
}
