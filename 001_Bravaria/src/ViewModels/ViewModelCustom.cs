/*
 * Bare page model that only takes the app-wide navigation service from App.
 */
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelCustom : BaseViewModel
    {

        public ViewModelCustom()
        {
            NavigationService = App.NavigationService;
        }
    }
}
