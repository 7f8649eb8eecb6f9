/*
 * Home page whose tiles, declared in the XAML and wired to one tap handler, open the app's other
 * pages by pushing them onto the navigation stack. Two tiles first ask through an action sheet
 * which of two pages to open, then match the chosen label against the same constants that were
 * shown.
 */
using MELROREX.Components;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Inicial : ContentPage
	{
        /// <summary>
        /// These texts serve both as action sheet labels and as switch case labels, which must be
        /// constants, so editing one keeps the shown option and its match in step.
        /// </summary>
        private const string FILIACAO = "Realizar Filiação";
        private const string CARTEIRINHA = "Carteirinha Digital";
        private const string RANKING_ATLETAS = "Ranking de Atletas";
        private const string RANKING_EQUIPES = "Ranking de Equipes";

		public Inicial ()
		{
			InitializeComponent ();
        }

        async void Button_Tapped(object sender, EventArgs e)
        {
            // Senders that are not a Tile are ignored.
            if (sender is Tile tile)
            {
                // Tiles are told apart by comparing against the named fields that the XAML
                // generates for them.
                if (tile.Equals(buttonEventos))
                {
                    await Navigation.PushAsync(new Eventos());
                }
                else if (tile.Equals(buttonChecagem))
                {
                    await Navigation.PushAsync(new Eventos());
                }
                else if (tile.Equals(buttonRanking))
                {
                    var acao = await DisplayActionSheet("Opções", null, "Cancelar", RANKING_ATLETAS, RANKING_EQUIPES);
                    // The sheet returns the tapped label; "Cancelar" or any unmatched value,
                    // including null, falls through every case and leaves the page as it is.
                    switch(acao)
                    {
                        case "Cancelar":
                            break;
                        case RANKING_ATLETAS:
                            await Navigation.PushAsync(new RankingAtletas());
                            break;
                        case RANKING_EQUIPES:
                            await Navigation.PushAsync(new RankingEquipes());
                            break;
                    }
                }
                else if (tile.Equals(buttonTabelaPeso))
                {
                    await Navigation.PushAsync(new TabelaPeso());
                }
                else if (tile.Equals(buttonFiliacao))
                {
                    // Same pattern as the ranking sheet, where choosing the digital card option
                    // pushes BuscarCarteirinha.
                    var acao = await DisplayActionSheet("Opções", null, "Cancelar", FILIACAO, CARTEIRINHA);
                    switch(acao)
                    {
                        case "Cancelar":
                            break;
                        case FILIACAO:
                            await Navigation.PushAsync(new Filiacao());
                            break;
                        case CARTEIRINHA:
                            await Navigation.PushAsync(new BuscarCarteirinha());
                            break;
                    }
                }
                else if (tile.Equals(buttonContaBancaria))
                {
                    await Navigation.PushAsync(new ContaBancaria());
                }
            }
        }
    }
}
