/*
 * Builds the app shell: the constructor sets the shared HTTP token and opens Inicial in a
 * NavigationPage, and startup checks the store version and offers to open the store when this copy
 * is older.
 */
using MELROREX.Views;
using Jarvis.Connections.Http;
using Plugin.LatestVersion;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // Assigned before the first page is built, so it is in place ahead of any page's
            // HttpAdapter request.
            HttpAdapter.Token = "YOUR_API_TOKEN";
            MainPage = new NavigationPage(new Inicial());
        }

        protected override async void OnStart()
        {
            // Handle when your app starts
            try
            {
                // Any failure of the version check, alert or store call is caught and ignored, so
                // startup continues with no prompt.
                if (!await CrossLatestVersion.Current.IsUsingLatestVersion())
                {
                    if (await MainPage.DisplayAlert(null,
                        "Há uma nova versão disponível. Deseja fazer o download agora?", "Sim", "Não"))
                        await CrossLatestVersion.Current.OpenAppInStore();
                }
            }
            catch (Exception)
            {
                
            }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
