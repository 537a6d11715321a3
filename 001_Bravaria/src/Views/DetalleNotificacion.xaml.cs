using Bravaria.Models;
using Bravaria.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using HtmlAgilityPack;
using System.Net.Http;
using Microsoft.Toolkit.Parsers.Rss;

namespace Bravaria.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleNotificacion : ContentPage
    {
        private ViewModelDetalleNotificacion viewModel;

        /// <summary>
        /// Constructor en el que se le pasa la Notificación que se ha seleccionado desde la lista
        /// </summary>
        public DetalleNotificacion(NotificacionPushHistorico datosNotificacion)
        {
            InitializeComponent();

            viewModel = new ViewModelDetalleNotificacion(datosNotificacion);
            // Every XAML binding on this page, from Fecha, Titulo and Cuerpo to the back and
            // social media commands, resolves against this view model.
            BindingContext = viewModel;
        }

    }
}
