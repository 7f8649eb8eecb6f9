/*
 * Displays a server page for one event, chosen by its id, in an embedded web view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Chaves : ContentPage
    {
        public Chaves(int evento_id)
        {
            // Must run first, so that the XAML-declared webView exists before its Source is set.
            InitializeComponent();
            string production = "melrorex.example";
            webView.Source = $"https://{production}/chaves.aspx?evento_id={evento_id}";
        }
    }
}
