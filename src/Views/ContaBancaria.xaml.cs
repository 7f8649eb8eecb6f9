/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContaBancaria : ContentPage
	{
		public ContaBancaria ()
		{
			// Creates the XAML-declared controls; nothing on the page exists before this.
			InitializeComponent ();
		}
	}
}
