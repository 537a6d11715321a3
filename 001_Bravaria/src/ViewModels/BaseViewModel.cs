/*
 * Gives view models property change notification through SetPropertyValue, plus bindable commands
 * for going back and for opening the association's social network pages in a browser.
 */
using Bravaria.Navigation;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    /// <summary>
    /// Change notification and the page header commands shared by every view model.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public INavigationService NavigationService { get; set; }

        /// <summary>
        /// Each read builds a new Command, and NavigationService must be assigned before it runs,
        /// or the lambda throws NullReferenceException.
        /// </summary>
        public ICommand DoVolverCommand => new Command(async () => await NavigationService.GoBack());

        public ICommand DoIrFacebookCommand => new Command(async () => await AbrirEnlace("https://facebook.example/bravaria"));

        public ICommand DoIrInstagramCommand => new Command(async () => await AbrirEnlace("https://instagram.example/bravaria"));

        public ICommand DoIrYoutubeCommand => new Command(async () => await AbrirEnlace("https://youtube.example/bravaria"));

        protected void SetPropertyValue<T>(ref T storageField, T newValue, [CallerMemberName] string propertyName = "")
        {
            // An equal value raises no event, so setting a property to its current value refreshes
            // no binding.
            if (Equals(storageField, newValue))
            {
                return;
            }
            storageField = newValue;
            // CallerMemberName fills propertyName with the calling property's name, so a setter
            // need not pass it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        async Task AbrirEnlace(string url)
        {
            await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
        }
    }
}
