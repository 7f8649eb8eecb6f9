/*
 * Loads the athletes' ranking the first time the page appears, under a loading dialog, then sorts
 * each group's athletes and shows the groups in listRanking. On a null answer it alerts and leaves
 * the page. OnItemSelected clears the list's selection.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using MELROREX.Models;
using Jarvis.Connections.Http;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankingAtletas : ContentPage
    {
        /// <summary>
        /// Cleared after the first load, whether the load worked or not, so coming back to this
        /// page from a pushed page does not load again.
        /// </summary>
        bool PRIMEIRA_VEZ = true;

        public RankingAtletas()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            if (PRIMEIRA_VEZ)
            {
                UserDialogs.Instance.ShowLoading("Carregando...");

                var ranking = await HttpAdapter.GetAsync<List<Ranking>>("https://api.ranking.example/", "v1/ranking/buscar_atletas/");
                if (ranking != null)
                {
                    // Each group's athletes by descending points with ties broken by name, as RankingEquipes orders
                    // the teams.
                    foreach (Ranking grupo in ranking)
                    {
                        // Example: Caio 12, Bia 10 and Ana 10 become Caio, Ana, Bia.
                        grupo.atletas = grupo.atletas.OrderByDescending(x => x.pontos).ThenBy(x => x.nome).ToList();
                    }

                    listRanking.ItemsSource = ranking;
                }
                else
                {
                    await DisplayAlert(null, "Erro ao carregar o ranking. Por favor, tente novamente.", "OK");
                    await Navigation.PopAsync();
                }

                PRIMEIRA_VEZ = false;
                UserDialogs.Instance.HideLoading();
            }

            base.OnAppearing();
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
