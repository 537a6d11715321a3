/*
 * A Xamarin.Forms page that keeps one ViewModelRss and, each time it appears, awaits DameRss
 * before binding to it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bravaria.ViewModels;
 
namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RssPage : ContentPage
    {
        ViewModelRss viewModel;
        public RssPage()
        {
            InitializeComponent();
            viewModel = new ViewModelRss();
        }

        protected async override void OnAppearing()
        {
            await viewModel.DameRss();
            // Bindings are attached only after DameRss completes, so the page first shows bound
            // data once it has loaded.
            BindingContext = viewModel;
        }
    }
}
