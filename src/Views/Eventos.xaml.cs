/*
 * Loads the event list once from an HTTP endpoint under a loading dialog and binds it to the list;
 * a null result shows an alert and leaves the page. Each row's button opens a registration or
 * check page for its event.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using MELROREX.Models;
using Jarvis.Connections.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Eventos : ContentPage
	{
		/// <summary>
		/// Cleared after the first appearance, so coming back from a pushed page does not fetch the
		/// list again.
		/// </summary>
		bool PRIMEIRA_VEZ = true;

		public Eventos()
		{
			InitializeComponent();
		}

		protected async override void OnAppearing()
		{
			if (PRIMEIRA_VEZ)
            {
				UserDialogs.Instance.ShowLoading("Carregando...");

				var eventos = await HttpAdapter.GetAsync<List<EventoView>>("https://api.events.example/", "v1/eventos/buscar_todos/");

				if (eventos != null)
                {
					this.list.ItemsSource = eventos;
				}
				else
                {
					// Hidden before the alert so the loading overlay does not cover it.
					UserDialogs.Instance.HideLoading();

					await this.DisplayAlert(null, "Não foi possível carregar os eventos. Por favor, tente novamente.", "OK");

					await this.Navigation.PopAsync();
                }

				PRIMEIRA_VEZ = false;
				UserDialogs.Instance.HideLoading();
			}

			base.OnAppearing();
		}

		async void OnClicked(object sender, EventArgs e)
		{
			if (sender is Button button)
            {
				if (button.CommandParameter is EventoView view)
                {
					// The button's shown text picks the page; any other text does nothing, and the
					// check page gets only the event's Id.
					switch (button.Text)
					{
						case "INSCRIÇÃO":
							await this.Navigation.PushAsync(new Inscricao(view));
							break;
						case "CHECAGEM":
							await this.Navigation.PushAsync(new Checagem(view.Id));
							break;
					}
				}
			}
		}
	}
}
