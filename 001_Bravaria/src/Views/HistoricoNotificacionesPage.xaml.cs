/*
 * Each time this page appears, it awaits loading of the notification history into its single view
 * model, created once in the constructor, then binds the page to it.
 */
using Bravaria.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoricoNotificacionesPage : ContentPage
    {
        ViewModelHistoricoNotificaciones viewModel;
        public HistoricoNotificacionesPage()
        {
            InitializeComponent();
            viewModel = new ViewModelHistoricoNotificaciones();
        }
        protected override async void OnAppearing()
        {
            await viewModel.DameHistoricoNotificacionesAsync();
            // The binding context is assigned after the await, so bindings first read
            // already-loaded data.
            this.BindingContext = viewModel;
        }
    }
}
