/*
 * Resource dictionary whose contents come from its compiled XAML, with one shared static instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bravaria.Styles {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstiloSmall : ResourceDictionary {
        /// <summary>
        /// Built once at type initialization; calling the constructor directly still creates
        /// separate dictionaries.
        /// </summary>
        public static EstiloSmall SharedInstance { get; } = new EstiloSmall ();
        public EstiloSmall ()
		{
			InitializeComponent ();
		}
	}
}
