/*
 * Builds the page's XAML layout, then makes a new ViewModelCustom the source for its data
 * bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bravaria.ViewModels;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetallePage : ContentPage
    {
        public DetallePage()
        {
            InitializeComponent();
            viewModel = new ViewModelCustom();
            // Set after InitializeComponent, once the XAML bindings exist.
            BindingContext = viewModel;
        }

        ViewModelCustom viewModel;
    }
}
