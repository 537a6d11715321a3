// Stand-in for Syncfusion's Xamarin.Forms core controls, built on Xamarin.Forms' own Frame,
// LinearGradientBrush and ContentView, with the properties the Bravaria pages set.
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    /// <summary>
    /// BorderWidth and ShadowColor are only stored here, while Syncfusion's SfBorder draws its
    /// border that wide.
    /// </summary>
    public class SfBorder : Frame
    {
        public double BorderWidth { get; set; }
        public Color ShadowColor { get; set; }
    }
}

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientView : ContentView
    {
        public Brush BackgroundBrush
        {
            get => Background;
            set => Background = value;
        }
    }

    public class SfGradientBrush : LinearGradientBrush
    {
    }

    public class SfLinearGradientBrush : SfGradientBrush
    {
    }

    public class SfGradientStop : GradientStop
    {
    }
}

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined,
        None
    }

    public class SfTextInputLayout : ContentView
    {
        public ContainerType ContainerType { get; set; }
        public Color ContainerBackgroundColor { get; set; }
        public double UnfocusedStrokeWidth { get; set; }
        public double OutlineCornerRadius { get; set; }
    }
}
