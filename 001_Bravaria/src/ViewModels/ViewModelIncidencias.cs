/*
 * Collects an incident report from a form and sends it by SMTP mail, with an optional photo.
 * Readimage, reached from the take-photo and pick-image commands, fills ImageSource with the
 * photo's path and keeps an open stream of it in ImageStream. DoEnviarCorreoIncidencia validates
 * the fields, fills an HTML template shipped with the app, attaches that stream and sends the
 * mail. ImageStream is shared by the two steps: it is replaced on each new photo and released
 * after a successful send. EstaCargando and TextoCarga drive the busy indicator for both steps.
 */
using Acr.UserDialogs;
using Bravaria.Servicios;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Bravaria.ViewModels
{
    public class ViewModelIncidencias : BaseViewModel
    {
        /// <summary>
        /// Width in device-independent units, physical pixels divided by density; for example, 1080
        /// pixels at density 3 gives 360, which counts as a small screen. These statics are
        /// computed once, on first use of the class, so later changes to the display do not update
        /// them.
        /// </summary>
        public static double ScreenWidth { get; } = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
        public static double ScreenHeight { get; } = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
        public static bool IsSmallScreen { get; } = ScreenWidth <= 360;
        bool estaCargando;
        string nombreUsuario;
        string correoUsuario;
        string telefono;
        string mensajeIncidencia;
        /// <summary>
        /// Open stream of the chosen photo, read when the mail is sent; null when no photo is held.
        /// </summary>
        Stream ImageStream { get; set; }
        string imageSource;
        string textoCarga;
        double descriptionBoxSize;
        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }
        public string NombreUsuario
        {
            get { return nombreUsuario; }
            set
            {
                SetPropertyValue(ref nombreUsuario, value);
            }
        }
        public string CorreoUsuario
        {
            get { return correoUsuario; }
            set
            {
                SetPropertyValue(ref correoUsuario, value);
            }
        }
        public string Telefono
        {
            get { return telefono; }
            set
            {
                SetPropertyValue(ref telefono, value);
            }
        }
        public string MensajeIncidencia
        {
            get { return mensajeIncidencia; }
            set
            {
                SetPropertyValue(ref mensajeIncidencia, value);
            }
        }
        public string ImageSource
        {
            get { return imageSource; }
            set
            {
                SetPropertyValue(ref imageSource, value);
            }
        }
        public string TextoCarga
        {
            get { return textoCarga; }
            set
            {
                SetPropertyValue(ref textoCarga, value);
            }
        }
        public double DescriptionBoxSize
        {
            get { return descriptionBoxSize; }
            set
            {
                SetPropertyValue(ref descriptionBoxSize, value);
            }
        }
        public ICommand DoEnviarCorreoIncidenciaCommand => new Command(async () => await DoEnviarCorreoIncidencia());

        public ICommand DoTakePhotoCommand => new Command(async () => await DoTakePhotoImage());

        public ICommand DoPickImageCommand => new Command(async () => await DoPickImage());

        public ViewModelIncidencias()
        {
            EstaCargando = false;
            NavigationService = App.NavigationService;
            ImageStream = null;
            // The description box height follows the screen check above: 50 on widths up to 360,
            // otherwise 250.
            if (IsSmallScreen)
            {
                DescriptionBoxSize = 50;
            }
            else
            {
                DescriptionBoxSize = 250;
            }

        }
        async Task DoTakePhotoImage()
        {

            await Readimage(false);
        }
        async Task DoPickImage()
        {
            await Readimage(true);
        }
        async Task Readimage(bool isFromGallery)
        {
            TextoCarga = "Leyendo Imagen....";
            EstaCargando = true;
            try
            {
                // The media plugin is initialised before its camera flags are read or any photo
                // call is made.
                await Plugin.Media.CrossMedia.Current.Initialize();
                // Taking a photo needs a usable camera; picking from the gallery does not.
                if (!isFromGallery && (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported))
                {
                    UserDialogs.Instance.Toast("No hay camara disponible");
                    EstaCargando = false;
                    return;
                }

                Plugin.Media.Abstractions.MediaFile file = null;
                if (isFromGallery)
                {
                    // Both sources use medium size, quality 50 and at most 1024 pixels on the
                    // longer side, which keeps the attachment small.
                    file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                        CompressionQuality = 50,
                        MaxWidthHeight = 1024
                    });
                }
                else
                {
                    // The camera path also lets the user crop, and it stores the shot under the
                    // Temp directory.
                    file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        Directory = "Temp",
                        Name = $"{new Guid()}.png",
                        CompressionQuality = 50,
                        MaxWidthHeight = 1024,
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                        AllowCropping = true
                    });
                }
                // A null file, as when the user cancels, ends here and keeps any previous photo
                // and stream.
                if (file == null)
                {
                    EstaCargando = false;
                    return;
                }
                ImageSource = file.Path;
                // The stream is kept open to be attached to the mail; the previous photo's stream
                // and the media file are released.
                ImageStream?.Dispose();
                ImageStream = file.GetStream();
                file.Dispose();
            }
            catch (System.Exception ex)
            {
                // Any failure in initialising, capturing or reading the file is reported by a
                // toast, and the busy flag is then reset below.
                UserDialogs.Instance.Toast("Se ha producido un error al subir la imagen.");
            }
            EstaCargando = false;
        }

        /// <summary>
        /// Validation runs in order and stops at the first failing field with a toast, before any
        /// busy state is shown. Minimum lengths are strict: a name needs 3 characters, the message
        /// 6 and the phone 9, so "Al" or an 8-digit phone is rejected.
        /// </summary>
        async Task DoEnviarCorreoIncidencia()
        {
            var esCorreoValido = UtilidadesRegex.EsDireccionCorreoValida(correoUsuario);
            if (string.IsNullOrEmpty(CorreoUsuario) || !esCorreoValido)
            {
                UserDialogs.Instance.Toast("Debe indicar una dirección de correo válida");
                return;
            }
            if (string.IsNullOrEmpty(NombreUsuario) || NombreUsuario.Length <= 2)
            {
                UserDialogs.Instance.Toast("Debe indicar un nombre correcto");
                return;
            }
            if (string.IsNullOrEmpty(MensajeIncidencia) || MensajeIncidencia.Length <= 5)
            {
                UserDialogs.Instance.Toast("Debe indicar un asunto para la incidencia");
                return;
            }
            if (string.IsNullOrEmpty(Telefono) || Telefono.Length <= 8)
            {
                UserDialogs.Instance.Toast("Debe indicar un telefono");
                return;
            }
            TextoCarga = "Enviando Mensaje....";
            EstaCargando = true;

            string body = string.Empty;
            // The HTML template is read from the app package on each send.
            using (var stream = await FileSystem.OpenAppPackageFileAsync("CorreoIncidencia.html"))
            using (var reader = new StreamReader(stream))
            {
                body = await reader.ReadToEndAsync();
            }


            // Each placeholder is filled with the HTML-encoded value, so text such as "<b>" typed
            // by the user appears literally in the mail instead of as markup. An empty template
            // leaves the body empty.
            if (!string.IsNullOrEmpty(body))
            {
                body = body.Replace("[nombreUsuario]", System.Net.WebUtility.HtmlEncode(NombreUsuario));
                body = body.Replace("[correoUsuario]", System.Net.WebUtility.HtmlEncode(CorreoUsuario));
                body = body.Replace("[mensajeUsuario]", System.Net.WebUtility.HtmlEncode(MensajeIncidencia));
                body = body.Replace("[telefonoUsuario]", System.Net.WebUtility.HtmlEncode(Telefono));
            }
            try
            {
                var email = new System.Net.Mail.MailMessage();
                email.To.Add(new System.Net.Mail.MailAddress("info@association.example"));

                email.From = new System.Net.Mail.MailAddress("app@association.example", "App Bravaria");
                email.Subject = "Mensaje con incidencia desde app";
                email.Body = body;
                email.IsBodyHtml = true;
                email.Priority = System.Net.Mail.MailPriority.Normal;
                // Replies to the mail go to the address the user entered.
                email.ReplyToList.Add(CorreoUsuario);
                // The photo shown on the form goes with the mail.
                if (ImageStream != null && !string.IsNullOrEmpty(ImageSource))
                {
                    // The attachment is named after the photo's file name, taken from its path.
                    email.Attachments.Add(new System.Net.Mail.Attachment(ImageStream, Path.GetFileName(ImageSource)));
                }
                // Host, port and SSL come from environment variables, with fallbacks of a default
                // host, 587 and true. A value that int.Parse or bool.Parse rejects throws inside
                // the try and ends in the error toast.
                using (var smtp = new System.Net.Mail.SmtpClient
                {
                    Host = Environment.GetEnvironmentVariable("BRAVARIA_SMTP_HOST") ?? "smtp.association.example",
                    Port = int.Parse(Environment.GetEnvironmentVariable("BRAVARIA_SMTP_PORT") ?? "587"),
                    UseDefaultCredentials = false,
                    DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network,
                    Credentials = new System.Net.NetworkCredential("app@association.example", "SMTP_PASSWORD"),
                    EnableSsl = bool.Parse(Environment.GetEnvironmentVariable("BRAVARIA_SMTP_SSL") ?? "true")
                })
                {
                    await smtp.SendMailAsync(email);
                }
                UserDialogs.Instance.Toast("Se ha enviado el mensaje correctamente. Sera antendido lo antes posible.");

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Se ha producido un error en el envío de correo. Por favor, inténtelo pasados unos minutos.");
                // The form keeps what was typed, and the photo, so the user can send it again.
                EstaCargando = false;
                return;
            }
            // The form is reset after a successful send; Telefono is not cleared.
            EstaCargando = false;
            CorreoUsuario = "";
            NombreUsuario = "";
            MensajeIncidencia = "";

            if (ImageStream != null)
            {
                // The sent photo's stream is released.
                ImageStream.Dispose();
                ImageStream = null;
            }
            // Clearing ImageSource together with ImageStream keeps the rule that a photo is
            // attached only when both are set.
            ImageSource = string.Empty;
        }
    }
}
