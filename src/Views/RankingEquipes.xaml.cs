/*
 * Fetches the team ranking the first time the page appears, then fills two lists: beginner teams
 * and graduated teams, each sorted by their own points, highest first, with ties broken by name. A
 * null response shows an alert and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CustomControls;
using Acr.UserDialogs;
using MELROREX.Models;
using Jarvis.Connections.Http;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankingEquipes : ContentPage
    {
        /// <summary>
        /// Cleared after both success and failure, so later appearances never refetch, even after a
        /// failed load.
        /// </summary>
        bool PRIMEIRA_VEZ = true;

        public RankingEquipes()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            if (PRIMEIRA_VEZ)
            {
                UserDialogs.Instance.ShowLoading("Carregando...");

                var ranking = await HttpAdapter.GetAsync<List<Equipe>>("https://api.ranking.example/", "v1/ranking/buscar_equipes/");
                if (ranking != null)
                {
                    // A team flagged both Iniciante and Graduada appears in both lists, each
                    // ranked by its own points field.
                    listaIniciantes.ItemsSource = ranking.Where(x => x.Iniciante == 1).OrderByDescending(x => x.PontosIniciante).ThenBy(x => x.Nome).ToList();
                    listaGraduados.ItemsSource = ranking.Where(x => x.Graduada == 1).OrderByDescending(x => x.PontosGraduada).ThenBy(x => x.Nome).ToList();
                }
                else
                {
                    await DisplayAlert(null, "Erro ao carregar o ranking. Por favor, tente novamente.", "OK");
                    await Navigation.PopAsync();
                }

                // The loading indicator stays up through the alert and the pop, and is hidden only
                // here.
                PRIMEIRA_VEZ = false;
                UserDialogs.Instance.HideLoading();
            }

            base.OnAppearing();
        }
    }
}
