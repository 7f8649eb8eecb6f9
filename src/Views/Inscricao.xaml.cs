/*
 * Drives an event sign-up page for one athlete. On its first appearance it loads the event's
 * weight table and team list, then fills a chain of pickers: sex, then category, then belt and
 * weight. Each selection change re-checks whether the "absoluto" option applies. A receipt photo
 * must be taken or picked first, which sets the shared path, fileName and file fields. Sending
 * validates the form, uploads that photo over FTP, and only after a successful upload posts the
 * athlete record to the registration API.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Media;

using MELROREX.Models;
using MELROREX.Utils;

using FluentFTP;

using Acr.UserDialogs;

using Jarvis.Connections.Http;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Inscricao : ContentPage
    {
        /// <summary>
        /// These strings serve both as action-sheet button labels and as switch case labels, so the
        /// returned choice matches them directly.
        /// </summary>
        private const string TIRAR_FOTO = "Fotografar comprovante";
        private const string ESCOLHER_FOTO = "Escolher arquivo";

        /// <summary>
        /// Loaded once in OnAppearing; the picker handler and VerificaAbsoluto dereference it and
        /// read its absoluto thresholds.
        /// </summary>
        private Models.TabelaPeso tabela;

        private EventoView evento;

        /// <summary>
        /// path is the remote folder derived from the event name, and fileName is built from
        /// athlete name, event name and current time; both are set when a receipt is chosen.
        /// </summary>
        private string path, fileName;
        /// <summary>
        /// Receipt photo: null until one is taken or picked, reset to null on capture errors, and
        /// sending is refused while it is null.
        /// </summary>
        private Plugin.Media.Abstractions.MediaFile file;

        /// <summary>
        /// Makes the load run on the first appearance only, so later appearances don't refetch the
        /// table or reset the chosen pickers.
        /// </summary>
        private bool PRIMEIRA_VEZ = true;

        public Inscricao(EventoView evento)
        {
            InitializeComponent();

            this.evento = evento;

            // Pressing return in one entry moves focus to the next field.
            textProfessor.Completed += (s, e) => { textCelular.Focus(); };
            textCelular.Completed += (s, e) => { textEmail.Focus(); };
        }

        protected override async void OnAppearing()
        {
            if (PRIMEIRA_VEZ)
            {
                UserDialogs.Instance.ShowLoading("Carregando...");

                // A null table is treated as a failed load.
                tabela = await HttpAdapter.GetAsync<Models.TabelaPeso>("https://api.registration.example/", "v1/eventos/buscar_tabela_peso/" + evento.Id);

                if (tabela != null)
                {
                    listSexo.ItemsSource = tabela.Sexos;
                    // Preselecting the first sex means the send step and VerificaAbsoluto always
                    // find a Sexo selected after a successful load.
                    listSexo.SelectedIndex = 0;

                    // Teams are fetched by the table's ReferenciaId, not the event Id; a null list
                    // only leaves the team suggestions empty.
                    var equipes = await HttpAdapter.GetAsync<List<string>>("https://api.registration.example/", "v1/eventos/buscar_equipes/" + tabela.ReferenciaId);

                    if (equipes != null)
                    {
                        textEquipe.ItemsSource = equipes;
                    }
                }
                else
                {
                    // After popping, the code still clears PRIMEIRA_VEZ and hides the loading
                    // dialog below.
                    await DisplayAlert(null, "Erro ao carregar o evento. Por favor, tente novamente.", "OK");
                    await Navigation.PopAsync();
                }

                PRIMEIRA_VEZ = false;

                UserDialogs.Instance.HideLoading();
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Shared by several pickers; it branches on the type of the selected item, not on which
        /// picker fired, so a Peso selection matches no branch and does nothing.
        /// </summary>
        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is Picker picker)
            {
                if (picker.SelectedItem is Sexo)
                {
                    // Looks up the current sex by Id in the table, then replaces the category list
                    // and selects its first entry.
                    var categorias = tabela.Sexos.FirstOrDefault(x => x.Id == ((Sexo)listSexo.SelectedItem).Id).Categorias;

                    listCategoria.ItemsSource = categorias;
                    listCategoria.SelectedIndex = 0;

                    // Since SelectedIndex was just set to 0, this resolves the first category,
                    // whose belts and weights then fill their pickers, each preselected at index
                    // 0.
                    var categoria = categorias.FirstOrDefault(x => x.Id == ((Categoria)listCategoria.SelectedItem).Id);

                    listFaixa.ItemsSource = categoria.Faixas;
                    listFaixa.SelectedIndex = 0;

                    listPeso.ItemsSource = categoria.Pesos;
                    listPeso.SelectedIndex = 0;

                    VerificaAbsoluto();
                }
                else if (picker.SelectedItem is Categoria)
                {
                    // A category change resolves the category under the current sex, keeps the
                    // sex, and resets belt and weight to their first entries.
                    var categoria = tabela.Sexos.FirstOrDefault(x => x.Id == ((Sexo)listSexo.SelectedItem).Id).Categorias.FirstOrDefault(x => x.Id == ((Categoria)listCategoria.SelectedItem).Id);

                    listFaixa.ItemsSource = categoria.Faixas;
                    listFaixa.SelectedIndex = 0;

                    listPeso.ItemsSource = categoria.Pesos;
                    listPeso.SelectedIndex = 0;

                    VerificaAbsoluto();
                }
                else if (picker.SelectedItem is Faixa)
                {
                    // A belt change alters only the absoluto eligibility.
                    VerificaAbsoluto();
                }
            }
        }

        /// <summary>
        /// Handles both the receipt button and the send button.
        /// </summary>
        private async void OnClicked(object sender, EventArgs e)
        {
            if (sender is Button button)
            {
                if (button == buttonComprovante)
                {
                    // A result that matches none of the three labels falls through the switch with
                    // no effect.
                    var retorno = await DisplayActionSheet("Opções", null, "Cancelar", TIRAR_FOTO, ESCOLHER_FOTO);

                    switch (retorno)
                    {
                        case "Cancelar":
                            return;
                        case TIRAR_FOTO:
                            {
                                // The plugin is initialized before its capability flags are read.
                                await CrossMedia.Current.Initialize();

                                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                                {
                                    // The flag moves the error alert and the reset of receipt
                                    // state out of the catch block.
                                    int erro = 0;
                                    try
                                    {
                                        // Only spaces are replaced and the name lowercased, e.g.
                                        // event "Copa Rio" gives "files/copa_rio/".
                                        path = "files/" + evento.Nome.Replace(" ", "_").ToLower() + "/";
                                        // DateTime.Now.ToString depends on culture; the next line
                                        // turns spaces, slashes and colons into underscores, e.g.
                                        // "Ana Lima" at "Copa" gives "comprovante_ana_lima_copa_"
                                        // plus the sanitized timestamp.
                                        fileName = "comprovante_" + textNome.Text + "_" + evento.Nome + "_" + DateTime.Now.ToString() + ".png";
                                        fileName = fileName.Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                                        // Cancelling the camera yields null, which overwrites any
                                        // earlier receipt, so the send step will ask for one
                                        // again.
                                        file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions() { SaveToAlbum = true, Directory = "MELROREX", Name = fileName, CompressionQuality = 50, PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium });

                                        if (file == null)
                                            await DisplayAlert(null, "Nenhuma foto tirada.", "OK");
                                    }
                                    catch (Exception)
                                    {
                                        erro = 1;
                                    }

                                    if (erro == 1)
                                    {
                                        // All three fields are cleared so a half-set receipt
                                        // cannot be sent.
                                        await DisplayAlert(null, "Erro ao tirar foto.", "OK");
                                        path = null;
                                        fileName = null;
                                        file = null;
                                    }
                                }
                                else
                                {
                                    await DisplayAlert(null, "Câmera não disponível.", "OK");
                                }

                                break;
                            }
                        case ESCOLHER_FOTO:
                            {
                                await CrossMedia.Current.Initialize();

                                if (CrossMedia.Current.IsPickPhotoSupported)
                                {
                                    int erro = 0;
                                    try
                                    {
                                        path = "files/" + evento.Nome.Replace(" ", "_").ToLower() + "/";
                                        fileName = "comprovante_" + textNome.Text + "_" + evento.Nome + "_" + DateTime.Now.ToString() + ".png";
                                        fileName = fileName.Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                                        // The gallery path uses different quality and size
                                        // settings; fileName is not passed to the picker, but the
                                        // same name is used later for the upload.
                                        file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions() { CompressionQuality = 80, PhotoSize = Plugin.Media.Abstractions.PhotoSize.Large });

                                        if (file == null)
                                            await DisplayAlert(null, "Nenhum arquivo selecionado.", "OK");
                                    }
                                    catch (Exception)
                                    {
                                        erro = 1;
                                    }

                                    if (erro == 1)
                                    {
                                        // Clearing the three fields leaves the page as if no
                                        // receipt was chosen.
                                        await DisplayAlert(null, "Erro ao selecionar arquivo.", "OK");
                                        path = null;
                                        fileName = null;
                                        file = null;
                                    }
                                }
                                else
                                {
                                    await DisplayAlert(null, "Galeria não disponível.", "OK");
                                }

                                break;
                            }
                    }
                }
                else if (button == buttonEnviar)
                {
                    // Checks run in order and stop at the first failure; the teacher field is
                    // never checked.
                    if (!Utilidades.StringValida(textNome.Text))
                    {
                        await DisplayAlert(null, "Nome é obrigatório.", "OK");
                        return;
                    }

                    if (!Utilidades.StringValida(textEquipe.Text))
                    {
                        await DisplayAlert(null, "Equipe é obrigatório.", "OK");
                        return;
                    }

                    if (!Utilidades.StringValida(textCelular.Text))
                    {
                        await DisplayAlert(null, "Celular é obrigatório.", "OK");
                        return;
                    }

                    if (!Utilidades.EmailValido(textEmail.Text))
                    {
                        await DisplayAlert(null, "Informe um e-mail válido.", "OK");
                        return;
                    }

                    // A receipt must exist before anything is uploaded.
                    if (file == null)
                    {
                        await DisplayAlert(null, "Comprovante é obrigatório.", "OK");
                        return;
                    }

                    if (!checkTermos.IsToggled)
                    {
                        await DisplayAlert(null, "É necessário concordar com os termos do evento.", "OK");
                        return;
                    }

                    // Built again here, since the name may have been typed after the receipt was chosen.
                    fileName = "comprovante_" + textNome.Text + "_" + evento.Nome + "_" + DateTime.Now.ToString() + ".png";
                    fileName = fileName.Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                    UserDialogs.Instance.ShowLoading("Enviando...");

                    // A new client is made for each send; because the catch below absorbs every
                    // exception, Dispose is reached on every path.
                    FtpClient client = new FtpClient("ftp://ftp.federation.example/", "FTP_USER", "FTP_PASSWORD");
                    // A failure to connect, create the folder or upload counts as a failed upload.
                    bool uploadSuccess = false;
                    try
                    {
                        await client.ConnectAsync();
                        // The event folder is created the first time a receipt for that event is
                        // uploaded.
                        if (!await client.DirectoryExistsAsync(path))
                        {
                            await client.CreateDirectoryAsync(path);
                        }
                        // A same-named remote file is overwritten and no verification is done;
                        // only FtpStatus.Success counts, so a skipped upload fails.
                        uploadSuccess = await client.UploadFileAsync(file.Path, path + fileName, FtpRemoteExists.Overwrite, false, FtpVerify.None) == FtpStatus.Success;
                    }
                    catch (Exception)
                    {
                    }
                    client.Dispose();

                    // The record is posted only after the receipt upload succeeded.
                    if (uploadSuccess)
                    {
                        // Both display names and Ids come from each picker's selected item;
                        // Absoluto is sent as 1 or 0, and PagamentoUrl uses the same path and
                        // fileName as the upload.
                        var atleta = new Atleta()
                        {
                            Nome = textNome.Text,
                            SexoNome = (listSexo.SelectedItem as Sexo).Nome,
                            CategoriaNome = (listCategoria.SelectedItem as Categoria).Nome,
                            FaixaNome = (listFaixa.SelectedItem as Faixa).Nome,
                            PesoNome = (listPeso.SelectedItem as Peso).Nome,
                            Absoluto = checkAbsoluto.IsToggled ? 1 : 0,
                            Equipe = textEquipe.Text,
                            Professor = textProfessor.Text,
                            Celular = textCelular.Text,
                            Email = textEmail.Text,
                            PagamentoUrl = "http://www.federation.example/" + path + fileName,
                            TipoInscricao = 0,
                            TipoEvento = evento.Tipo,
                            NumeroRegistro = null,
                            ReferenciaId = evento.ReferenciaId,
                            TabelaPesoId = evento.TabelaPesoId,
                            EventoId = evento.Id,
                            SexoId = (listSexo.SelectedItem as Sexo).Id,
                            CategoriaId = (listCategoria.SelectedItem as Categoria).Id,
                            FaixaId = (listFaixa.SelectedItem as Faixa).Id,
                            PesoId = (listPeso.SelectedItem as Peso).Id
                        };

                        // On a false result the page stays open with the form and receipt kept, so
                        // a retry uploads again under a fresh fileName.
                        var result = await HttpAdapter.PostAsync<bool>("https://api.registration.example/", "v1/atletas/inscrever_atleta/" + evento.Id, atleta);

                        // The loading dialog is hidden before either alert.
                        UserDialogs.Instance.HideLoading();

                        if (result)
                        {
                            await DisplayAlert(null, "Parabéns! Você foi inscrito com sucesso no evento " + evento.Nome + ".", "OK");
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert(null, "Erro ao realizar inscrição. Por favor, tente novamente.", "OK");
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        await DisplayAlert(null, "Erro ao enviar comprovante de pagamento. Por favor, tente novamente.", "OK");
                    }
                }
            }
        }

        /// <summary>
        /// Compares the selected category and belt Ids with the table's per-sex thresholds, e.g.
        /// with category threshold 3 and belt threshold 2: category 4 qualifies with any belt,
        /// category 3 needs belt 2 or higher, category 2 never qualifies.
        /// </summary>
        private void VerificaAbsoluto()
        {
            var abs = false;

            // The sex name is compared lowercased and trimmed; any name other than these two
            // leaves abs false.
            if (Equals(((Sexo)listSexo.SelectedItem).Nome.ToLower().Trim(), "masculino"))
            {
                abs = ((Categoria)listCategoria.SelectedItem).Id > tabela.CategoriaAbsolutoMasculino || (((Categoria)listCategoria.SelectedItem).Id >= tabela.CategoriaAbsolutoMasculino && ((Faixa)listFaixa.SelectedItem).Id >= tabela.FaixaAbsolutoMasculino);
            }
            else if (Equals(((Sexo)listSexo.SelectedItem).Nome.ToLower().Trim(), "feminino"))
            {
                abs = ((Categoria)listCategoria.SelectedItem).Id > tabela.CategoriaAbsolutoFeminino || (((Categoria)listCategoria.SelectedItem).Id >= tabela.CategoriaAbsolutoFeminino && ((Faixa)listFaixa.SelectedItem).Id >= tabela.FaixaAbsolutoFeminino);
            }

            if (abs)
            {
                layoutAbsoluto.IsVisible = true;
            }
            else
            {
                // The toggle is cleared when hidden, because the send step reads
                // checkAbsoluto.IsToggled directly.
                checkAbsoluto.IsToggled = false;
                layoutAbsoluto.IsVisible = false;
            }

            // This runs after the threshold check, so a "paratleta" category always hides the
            // option, whatever the thresholds say.
            if (Equals(((Categoria)listCategoria.SelectedItem).Nome.ToLower().Trim(), "paratleta"))
            {
                checkAbsoluto.IsToggled = false;
                layoutAbsoluto.IsVisible = false;
            }
        }
    }
}
