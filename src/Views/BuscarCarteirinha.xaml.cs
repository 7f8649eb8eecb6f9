/*
 * Looks up a member card. It first checks the CPF and birth date, then sends both to the
 * federation API in the request path. A Filiado response opens Carteirinha; any other response is
 * read as an integer code and shown as an alert.
 */
using Acr.UserDialogs;
using MELROREX.Models;
using MELROREX.Utils;
using Jarvis.Connections.Http;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuscarCarteirinha : ContentPage
    {
        public BuscarCarteirinha()
        {
            InitializeComponent();
        }

        async void OnClicked(object sender, EventArgs e)
        {
            // Checks run in order and stop at the first failure, before any loading dialog or
            // request.
            if (!Utilidades.CPFValido(textCPF.Text))
            {
                await DisplayAlert(null, "Informe um CPF válido.", "OK");
                return;
            }

            if (!Utilidades.DataValida(textDataNascimento.Text))
            {
                await DisplayAlert(null, "Informe uma data de nascimento válida.", "OK");
                return;
            }

            UserDialogs.Instance.ShowLoading("Carregando...");

            // The birth date goes into the path as yyyy-MM-dd, followed by the CPF as typed.
            var result = await HttpAdapter.GetAsync("https://api.federacao.example/", $"v1/filiacao/buscar_filiado/{Utilidades.ConverterParaData(textDataNascimento.Text).ToString("yyyy-MM-dd")}/{textCPF.Text}");

            UserDialogs.Instance.HideLoading();

            Filiado obj = null;

            try
            {
                // A body that is not Filiado JSON throws here and leaves obj null, sending control
                // to the code branch.
                obj = JsonConvert.DeserializeObject<Filiado>(result);
            }
            catch
            {

            }

            if (obj != null)
            {
                await Navigation.PushAsync(new Carteirinha(obj));
                // Removing the search page after the push means Back from Carteirinha skips it.
                Navigation.RemovePage(this);
            }
            else
            {
                int codigo = 0;

                try
                {
                    // If the body is not an integer, codigo stays 0 and the connection message
                    // below is shown.
                    codigo = JsonConvert.DeserializeObject<int>(result);
                }
                catch
                {
                }

                if (codigo == -2)
                    await DisplayAlert(null, "Filiação realizada com sucesso. Aguarde aprovação!", "OK");
                else if (codigo == -1)
                    await DisplayAlert(null,
                        $"Atleta não encontrado na filiação do ano {DateTime.Now.Year}. Verifique se os dados informados estão corretos ou realize a filiação do ano vigente.",
                        "OK");
                else
                    await DisplayAlert(null, "Sem conexão. Por favor, tente novamente.", "OK");
            }
        }
    }
}
