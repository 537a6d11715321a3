/*
 * Builds the page, makes a new ViewModelMain its binding source, and awaits the view model's
 * Initialice whenever the page appears.
 */
using Bravaria.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Bravaria
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        private ViewModelMain viewModel;
        public MainPage()
        {
            InitializeComponent();
            viewModel = new ViewModelMain();
            BindingContext = viewModel;
        }

        /// <summary>
        /// Xamarin.Forms calls this on every appearance, so Initialice can run more than once.
        /// </summary>
        protected async override void OnAppearing()
        {
            await viewModel.Initialice();
        }
    }
}
