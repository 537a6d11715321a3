using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Bravaria.Navigation
{
    /// <summary>
    /// Builds the registered pages and pushes them on the root NavigationPage.
    /// </summary>
    public class NavigationService : INavigationService
    {
        readonly Dictionary<string, Type> paginas = new Dictionary<string, Type>();
        NavigationPage navigationPage;

        public void Configure(string pageKey, Type pageType)
        {
            // Android builds App again when it recreates the activity, so a key may come back.
            paginas[pageKey] = pageType;
        }

        public Page SetRootPage(string pageKey)
        {
            navigationPage = new NavigationPage(CrearPagina(pageKey, null));
            return navigationPage;
        }

        public Task NavigateAsync(string pageKey) => NavigateAsync(pageKey, null, true);

        public Task NavigateAsync(string pageKey, object parameter) => NavigateAsync(pageKey, parameter, true);

        public async Task NavigateAsync(string pageKey, object parameter, bool animated)
        {
            await navigationPage.PushAsync(CrearPagina(pageKey, parameter), animated);
        }

        public async Task GoBack()
        {
            await navigationPage.PopAsync();
        }

        /// <summary>
        /// Uses the page's one-argument constructor when the parameter fits it (null fits any
        /// reference type), else its parameterless one.
        /// </summary>
        Page CrearPagina(string pageKey, object parameter)
        {
            var tipo = paginas[pageKey];
            var constructor = tipo.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1
                && (parameter == null ? !c.GetParameters()[0].ParameterType.IsValueType : c.GetParameters()[0].ParameterType.IsInstanceOfType(parameter)));
            return constructor != null
                ? (Page)constructor.Invoke(new[] { parameter })
                : (Page)Activator.CreateInstance(tipo);
        }
    }
}
