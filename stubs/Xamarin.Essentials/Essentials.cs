// Stand-in for Xamarin.Essentials on the phone stand-in: the screen comes from TELEFONO_PANTALLA,
// the browser prints the address it is asked to open, and app package files are the head's
// Assets copied beside the program.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Pixels and density from TELEFONO_PANTALLA, "WIDTHxHEIGHT@DENSITY"; 1080x1920@3 when unset.
        /// </summary>
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                var partes = (Environment.GetEnvironmentVariable("TELEFONO_PANTALLA") ?? "1080x1920@3").Split('x', '@');
                return new DisplayInfo(double.Parse(partes[0], CultureInfo.InvariantCulture),
                    double.Parse(partes[1], CultureInfo.InvariantCulture),
                    double.Parse(partes[2], CultureInfo.InvariantCulture));
            }
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("browser: " + new Uri(uri));
            return Task.CompletedTask;
        }
    }

    public static class FileSystem
    {
        public static Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", filename)));
    }

    public static class DeviceInfo
    {
        public static string Model => "Telefono";
    }
}
