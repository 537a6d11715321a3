/*
 * Compiled XAML resource dictionary of styles, exposing one shared instance alongside a public
 * constructor.
 */
using Bravaria.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bravaria.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstiloGeneral : ResourceDictionary
    {
        /// <summary>
        /// Created once on first use of the type; new instances made through the constructor are
        /// separate.
        /// </summary>
        public static EstiloGeneral SharedInstance { get; } = new EstiloGeneral();
        public EstiloGeneral()
        {
            // Loads the XAML-defined resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
