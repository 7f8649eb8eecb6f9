/*
 * Loads one event by its id when the page first appears, then shows either the athlete check lists
 * or a live countdown to the check date. The event and its check groups come from two HTTP GETs
 * through HttpAdapter. Each group becomes one list entry with all its athletes and, when any
 * athlete has absoluto equal to 1, a second entry with just those. Before the check date, a
 * one-second timer recomputes the remaining time through BuscarTempoRestante and TempoRestante.
 */
using Acr.UserDialogs;
using MELROREX.Models;
using Jarvis.Connections.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checagem : ContentPage
    {
        int evento_id;

        /// <summary>
        /// OnAppearing also fires when the user comes back from a pushed page such as Chaves. This
        /// flag keeps the loads, list building and timer to the first appearance only.
        /// </summary>
        bool PRIMEIRA_VEZ = true;
        public Checagem(int evento_id)
        {
            InitializeComponent();

            this.evento_id = evento_id;
        }

        protected override async void OnAppearing()
        {
            if (PRIMEIRA_VEZ)
            {
                UserDialogs.Instance.ShowLoading("Carregando...");

                Evento evento = await HttpAdapter.GetAsync<Models.Evento>("https://api.federacao.example/", $"v1/evento/buscar_evento/{evento_id}");
                if (evento != null)
                {
                    // Once the check time has been reached the lists are built; before it, only
                    // the countdown is set up.
                    if (evento.DataChecagem <= DateTime.Now)
                    {
                        layoutLista.IsVisible = true;
                        buttonChaves.IsVisible = evento.ChavesLiberadas;

                        // A Tipo of 1 shows layoutFederacao. Any other value shows
                        // layoutTerceirizado with SobreDescricao as its text.
                        if (evento.Tipo == 1)
                        {
                            layoutFederacao.IsVisible = true;
                        }
                        else
                        {
                            html.Text = evento.SobreDescricao;
                            layoutTerceirizado.IsVisible = true;
                        }

                        #region CHECAGEM DOS ATLETAS
                        List<APPChecagem> templates = new List<APPChecagem>();

                        List<Models.Checagem> checagens = await HttpAdapter.GetAsync<List<Models.Checagem>>("https://api.federacao.example/", $"v1/evento/buscar_checagem/{evento_id}");
                        // When this request yields null, no entries are added and the list below
                        // is bound to an empty collection.
                        if (checagens != null)
                        {
                            foreach (Models.Checagem checagem in checagens)
                            {
                                List<Models.Checagem.Atleta> atletas = new List<Models.Checagem.Atleta>();
                                // Ids are renumbered from 1 inside each group, whatever ids came
                                // from the server. For example, three athletes get 1, 2, 3.
                                int id = 1;
                                foreach (Models.Checagem.Atleta atleta in checagem.atletas)
                                {
                                    atletas.Add(new Models.Checagem.Atleta
                                    {
                                        id = id,
                                        nome = atleta.nome,
                                        peso = atleta.peso,
                                        equipe = atleta.equipe,
                                        absoluto = atleta.absoluto
                                    });

                                    id++;
                                }

                                templates.Add(new APPChecagem(
                                        checagem.sexo,
                                        checagem.categoria,
                                        checagem.faixa,
                                        atletas,
                                        false
                                    ));

                                // If the second and third of those three have absoluto equal to 1,
                                // they also form a separate entry flagged true, renumbered 1 and
                                // 2.
                                List<Models.Checagem.Atleta> absolutos = checagem.atletas.Where(x => x.absoluto == 1).ToList();
                                if (absolutos.Count > 0)
                                {
                                    List<Models.Checagem.Atleta> atletasAbsoluto = new List<Models.Checagem.Atleta>();
                                    int idAbsoluto = 1;
                                    foreach (Models.Checagem.Atleta atleta in absolutos)
                                    {
                                        atletasAbsoluto.Add(new Models.Checagem.Atleta
                                        {
                                            id = idAbsoluto,
                                            nome = atleta.nome,
                                            peso = atleta.peso,
                                            equipe = atleta.equipe,
                                            absoluto = atleta.absoluto
                                        });

                                        idAbsoluto++;
                                    }

                                    templates.Add(new APPChecagem(
                                        checagem.sexo,
                                        checagem.categoria,
                                        checagem.faixa,
                                        atletasAbsoluto,
                                        true
                                    ));
                                }
                            }
                        }
                        // Assigned on every path through this branch, so the list is bound even
                        // when no groups were returned.
                        listChecagem.ItemsSource = templates;
                        #endregion
                    }
                    else
                    {
                        layoutChecagem.IsVisible = true;
                        // The check date is formatted as day/month/year and 24-hour time.
                        textDataChecagem.Text = $"Data da checagem: { evento.DataChecagem.ToString("dd/MM/yyyy HH:mm")}h";

                        Device.StartTimer(
                            TimeSpan.FromSeconds(1),
                            () =>
                            {
                                // After the check date passes, the tick keeps writing zeros. The
                                // lists are not built, because the first-appearance flag is
                                // already cleared.
                                if (evento.DataChecagem >= DateTime.Now)
                                {
                                    var tempo = BuscarTempoRestante(evento.DataChecagem);
                                    // Each part is padded to two digits, giving
                                    // days:hours:minutes:seconds. A count of 100 days or more
                                    // prints with more digits.
                                    textContagem.Text = $"{tempo.Dias.ToString("00") }:{tempo.Horas.ToString("00") }:{tempo.Minutos.ToString("00") }:{tempo.Segundos.ToString("00")}";
                                }
                                else
                                {
                                    textContagem.Text = "00:00:00:00";
                                }

                                // Repeats the tick every second while the page is in the navigation;
                                // once it is popped, the tick stops.
                                return Parent != null;
                            }
                        );
                    }
                }
                else
                {
                    await DisplayAlert(null, "Erro ao carregar o evento. Por favor, tente novamente.", "OK");
                    // On a failed event load the page pops itself. The flag and loading dialog
                    // below are still handled after the pop.
                    await Navigation.PopAsync();
                }

                PRIMEIRA_VEZ = false;

                // Runs on every path of the first appearance, so the loading dialog opened above
                // is always dismissed.
                UserDialogs.Instance.HideLoading();
            }

            // Called on every appearance, but on the first one only after the loads have finished.
            base.OnAppearing();
        }

        /* NÃO EXCLUIR */
        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListView view = (ListView)sender;
            // Clears the selection right after a tap, so a tapped row does not stay selected.
            view.SelectedItem = null;
        }

        private TempoRestante BuscarTempoRestante(DateTime data_checagem)
        {
            // Milliseconds until the check date. Its one caller only calls this when the date is
            // not yet past, so the difference is not negative there.
            ulong total = (ulong)(data_checagem - DateTime.Now).TotalMilliseconds;
            return new TempoRestante(total);
        }
        private class TempoRestante
        {
            public TempoRestante(ulong total)
            {
                Total = total;
                // Each part uses integer division on the millisecond total before the conversion
                // to double. For example, 90061000 ms gives 1 day, 1 hour, 1 minute and 1 second.
                Segundos = Math.Floor((double)(total / 1000 % 60));
                Minutos = Math.Floor((double)(total / 1000 / 60 % 60));
                Horas = Math.Floor((double)(total / (1000 * 60 * 60) % 24));
                // Days are not wrapped, so they keep counting past any range the other parts have.
                Dias = Math.Floor((double)(total / (1000 * 60 * 60 * 24)));
            }

            public ulong Total { get; set; }
            public double Segundos { get; set; }
            public double Minutos { get; set; }
            public double Horas { get; set; }
            public double Dias { get; set; }
        }

        private async void ButtonChaves_Clicked(object sender, EventArgs e)
        {
            // The brackets button starts hidden in the XAML and shows with the athlete lists once the
            // event's brackets are released.
            await Navigation.PushAsync(new Chaves(evento_id));
        }
    }
}
