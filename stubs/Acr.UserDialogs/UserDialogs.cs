// Stand-in for Acr.UserDialogs on the phone stand-in: a toast is printed as "toast: TEXT".
using System;
using Android.App;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
    }

    public static class UserDialogs
    {
        static IUserDialogs instance;

        public static void Init(Activity activity) => instance = new DialogosConsola();

        public static IUserDialogs Instance =>
            instance ?? throw new InvalidOperationException("UserDialogs.Init(activity) must be called from the first activity");

        class DialogosConsola : IUserDialogs
        {
            public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
            {
                Console.WriteLine("toast: " + title);
                // Gives null, where Acr.UserDialogs returns a disposable that dismisses the toast.
                return null;
            }
        }
    }
}
