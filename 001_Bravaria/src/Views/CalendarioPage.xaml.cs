/*
 * Builds one view model per page and, each time the page appears, asks it for events in a range
 * chosen by an app-wide flag: the next 30 days or the previous 15 days.
 */
using Acr.UserDialogs;
using Bravaria.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarioPage : ContentPage
    {
        ViewModelCalendario viewModel;


        public CalendarioPage()
        {

            InitializeComponent();
                viewModel = new ViewModelCalendario();
        }

        protected override async void OnAppearing()
        {
            if (App.EstaProximoSeleccionado)
            {
                await viewModel.DameEventos(DateTime.Today, DateTime.Today.AddDays(30));
            }
            else
            {
                await viewModel.DameEventos(DateTime.Today.AddDays(-15), DateTime.Today);
            }

            // Assigned only after the awaited request, so bindings first see the view model once
            // that call completes.
            BindingContext = viewModel;
        }
    }
}
