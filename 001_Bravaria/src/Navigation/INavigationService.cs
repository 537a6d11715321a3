/*
 * Declares the page navigation that view models use: each page type is registered under a string
 * key with Configure, one key becomes the root with SetRootPage, and only then can pages be pushed
 * by key or popped.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Bravaria.Navigation
{
    /// <summary>
    /// Navigation between the pages registered by key.
    /// </summary>
    public interface INavigationService
    {
        void Configure(string pageKey, Type pageType);
        Page SetRootPage(string pageKey);
        Task NavigateAsync(string pageKey);
        Task NavigateAsync(string pageKey, object parameter);
        Task NavigateAsync(string pageKey, object parameter, bool animated);
        Task GoBack();
    }
}
