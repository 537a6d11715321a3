/*
 * Page model holding one bindable loading flag, which starts as true, and the app-wide navigation
 * service it takes from App.
 */
namespace Bravaria.ViewModels
{
    public class NosotrosViewModel : BaseViewModel
    {
        bool estaCargando;
        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }
        public NosotrosViewModel()
        {
            EstaCargando = true;
            NavigationService = App.NavigationService;
        }
    }
}
