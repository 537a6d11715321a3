// Stand-in for Xam.Plugin.Media on the phone stand-in: the camera takes, and the gallery holds, the
// picture file named by TELEFONO_FOTO; with it unset the phone has no camera and an empty gallery.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public int? MaxWidthHeight { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool? AllowCropping { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        // Each stream is the caller's; the file itself holds nothing to release.
        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaTelefono();

        class MediaTelefono : IMedia
        {
            static string Foto => Environment.GetEnvironmentVariable("TELEFONO_FOTO");

            public bool IsCameraAvailable => !string.IsNullOrEmpty(Foto);
            public bool IsTakePhotoSupported => IsCameraAvailable;

            public Task<bool> Initialize() => Task.FromResult(true);

            // An empty gallery: the user finds no picture and cancels.
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(string.IsNullOrEmpty(Foto) ? null : new MediaFile(Foto));

            // The camera stores its picture under the app's folder with the name the options give.
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var carpeta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Telefono", options.Directory ?? ""));
                var ruta = Path.Combine(carpeta.FullName, options.Name);
                File.Copy(Foto, ruta, true);
                return Task.FromResult(new MediaFile(ruta));
            }
        }
    }
}
