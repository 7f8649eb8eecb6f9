/*
 * Loads the event information page for evento_id into a web view, so 42 appends "?evento_id=42".
 * The button pops this page off the navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Informacoes : ContentPage
    {
        public Informacoes(int evento_id)
        {
            InitializeComponent();

            webView.Source = "https://events.example/informacoes_app.aspx?evento_id=" + evento_id;
        }
        async void Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
