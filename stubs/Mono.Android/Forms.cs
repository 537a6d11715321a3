// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init installs
// headless platform services on the main-thread queue, and the activity loads the application.
// Nothing is drawn; the phone stand-in reads the pages instead.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new ServiciosPlataforma(ColaPrincipal.Actual ?? ColaPrincipal.Instalar());
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
        }
    }

    class RecursosSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class ServiciosPlataforma : IPlatformServices
    {
        readonly ColaPrincipal cola;

        public ServiciosPlataforma(ColaPrincipal cola) => this.cola = cola;

        public bool IsInvokeRequired => Thread.CurrentThread != cola.Hilo;
        /// <summary>
        /// Always Light here; Xamarin.Forms on Android reports the device's dark or light setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => cola.Post(_ => action(), null);
        public Ticker CreateTicker() => new Reloj();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        // Android's default text sizes, in device-independent units.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                // Title, Body and the other newer named sizes fall to 14 here, where Xamarin.Forms
                // on Android gives each its own size.
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// The cancellation token is ignored here, unlike in Xamarin.Forms on Android.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AlmacenApp();
        /// <summary>
        /// Prints the address instead of opening it with an Android intent.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("browser: " + uri);
        /// <summary>
        /// Throws here, where Xamarin.Forms runs the callback on the main thread at each interval
        /// until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => Android.App.Activity.Actual?.Finish();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    // The app's own files, in a folder of the phone stand-in.
    class AlmacenApp : IIsolatedStorageFile
    {
        static readonly string raiz = Path.Combine(Path.GetTempPath(), "Telefono", "almacen");

        static string Ruta(string path) => Path.Combine(raiz, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Ruta(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Ruta(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Ruta(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Ruta(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Ruta(path), mode, access, share));
    }

    // No frames are drawn, so animations never tick.
    class Reloj : Ticker
    {
        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
        }

        // Android's back button: the page stack goes back first; at its root the activity closes.
        public override void OnBackPressed()
        {
            if (Application.Current?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }
    }
}
