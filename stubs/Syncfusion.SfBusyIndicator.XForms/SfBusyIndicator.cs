// Stand-in for Syncfusion's busy indicator: Xamarin.Forms' ActivityIndicator with its title in a
// Label beneath.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationType
    {
        Box,
        CircularMaterial,
        DualCircle,
        Rectangle
    }

    public class SfBusyIndicator : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SfBusyIndicator));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfBusyIndicator), Color.Default);

        public SfBusyIndicator()
        {
            var titulo = new Label();
            titulo.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            titulo.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            Content = new StackLayout { Children = { new ActivityIndicator { IsRunning = true }, titulo } };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// These three are stored but never used, whereas Syncfusion's indicator picks and sizes
        /// its animation from them; this stub always shows the platform spinner.
        /// </summary>
        public AnimationType AnimationType { get; set; }
        public double ViewBoxWidth { get; set; }
        public double ViewBoxHeight { get; set; }
    }
}
