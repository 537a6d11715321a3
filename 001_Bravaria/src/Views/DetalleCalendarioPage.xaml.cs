/*
 * Shows one Google Calendar event by wrapping it in a ViewModelDetalleCalendario and binding the
 * page to it.
 */
using Bravaria.ViewModels;
using Google.Apis.Calendar.v3.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleCalendarioPage : ContentPage
    {
        ViewModelDetalleCalendario viewModel;

        public DetalleCalendarioPage(Event evento)
        {
            InitializeComponent();

            viewModel = new ViewModelDetalleCalendario(evento);

            // Set after InitializeComponent, so the elements the XAML created inherit this
            // context.
            BindingContext = viewModel;
        }
    }
}
