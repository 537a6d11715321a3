/*
 * Xamarin.Forms page that loads its compiled XAML layout and binds it to a ViewModelIncidencias
 * instance created for this page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Bravaria.ViewModels;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidenciaPage : ContentPage
    {
        ViewModelIncidencias viewModel;

        public IncidenciaPage()
        {
            InitializeComponent();

            // Each page instance gets its own view model, so its state is not shared with other
            // pages.
            viewModel = new ViewModelIncidencias();
            this.BindingContext = viewModel;
        }
    }
}
