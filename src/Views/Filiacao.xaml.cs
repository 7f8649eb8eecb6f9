/*
 * Runs a form page that collects a person's details and two images and registers them in a remote
 * service. On its first appearance it loads a weight table and a team list over HTTP, and the
 * Sexo, Categoria, Faixa and Peso pickers are filled from that table in cascade. The image buttons
 * let the user pick or take a 3x4 photo and a receipt, storing each file with a remote folder and
 * file name. The send button validates the fields, uploads both images by FTP, and then posts a
 * Filiado whose URLs point at the uploaded files. The table must be loaded before the pickers
 * change, and both images must be chosen before sending.
 */
using MELROREX.Components;
using MELROREX.Models;
using MELROREX.Utils;

using FluentFTP;
using Jarvis.Connections.Http;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Filiacao : ContentPage
    {
        /// <summary>
        /// Loaded once in OnAppearing and stays null if that load fails. The picker handler and the
        /// send step dereference it without a null check.
        /// </summary>
        private Models.TabelaPeso tabela_peso = null;

        /// <summary>
        /// OnAppearing runs every time the page becomes visible again, for example after returning
        /// from another page. This flag keeps the table and team requests to the first appearance
        /// only.
        /// </summary>
        private bool PRIMEIRA_VEZ = true;

        /// <summary>
        /// Remote folder, relative to the FTP root and to the public web prefix, in the form
        /// "files/filiacao_" plus the four-digit current year plus "/". Both images go into this
        /// folder.
        /// </summary>
        private string path = null;
        /// <summary>
        /// Remote file name and chosen image for the 3x4 photo. A non-null foto is one of the two
        /// conditions the send step requires.
        /// </summary>
        private string fotoName = null;
        private MediaFile foto = null;
        /// <summary>
        /// Remote file name and chosen image for the receipt, set only by the receipt button. A
        /// non-null file is the other condition the send step requires.
        /// </summary>
        private string fileName = null;
        private MediaFile file = null;

        /// <summary>
        /// These labels are shown in the action sheets and are also the switch case keys. Editing
        /// one constant changes the shown text and the matched case together.
        /// </summary>
        private const string TIRAR_FOTO_3X4 = "Fotografar";
        private const string TIRAR_FOTO = "Fotografar comprovante";
        private const string ESCOLHER_FOTO = "Escolher arquivo";

        /// <summary>
        /// Each entry's Completed event moves focus to the next field, in the order Nome, RG, CPF,
        /// data de nascimento, Endereco, Telefone, Celular, Email. The chain ends at textEmail, and
        /// the remaining inputs get no automatic focus.
        /// </summary>
        public Filiacao()
        {
            InitializeComponent();

            textNome.Completed += (s, e) =>
            {
                textRG.Focus();
            };

            textRG.Completed += (s, e) =>
            {
                textCPF.Focus();
            };

            textCPF.Completed += (s, e) =>
            {
                textDataNascimento.Focus();
            };

            textDataNascimento.Completed += (s, e) =>
            {
                textEndereco.Focus();
            };

            textEndereco.Completed += (s, e) =>
            {
                textTelefone.Focus();
            };

            textTelefone.Completed += (s, e) =>
            {
                textCelular.Focus();
            };

            textCelular.Completed += (s, e) =>
            {
                textEmail.Focus();
            };
        }

        /// <summary>
        /// Override do método OnAppearing.
        /// </summary>
        protected override async void OnAppearing()
        {
            // Carregando dados.
            if (PRIMEIRA_VEZ)
            {
                // The loading overlay is hidden near the end of this block in both the success and
                // failure branches.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Carregando...");

                // A null result is treated below as a failed load, which shows an alert and leaves
                // the page.
                tabela_peso = await HttpAdapter.GetAsync<Models.TabelaPeso>(
                    "https://api.sports-federation.example/", "v1/eventos/buscar_tabela_peso//0/"); // Recupera a tabela de peso ativa.

                if (tabela_peso != null)
                {
                    // The pickers are filled in cascade. If SelectedIndexChanged is bound to
                    // OnPickerSelectedIndexChanged, selecting index 0 fills Categoria, Faixa and
                    // Peso from the first Sexo.
                    listSexo.ItemsSource = tabela_peso.Sexos;
                    listSexo.SelectedIndex = 0;

                    // The team list is requested with the loaded table's ReferenciaId, so it can
                    // only run after the table arrives. A null list leaves textEquipe without
                    // suggestions, but the page stays usable.
                    var equipes = await HttpAdapter.GetAsync<List<string>>(
                        "https://api.sports-federation.example/", "v1/eventos/buscar_equipes/" + tabela_peso.ReferenciaId); // Recupera a lista de equipes.

                    if (equipes != null)
                    {
                        textEquipe.ItemsSource = equipes;
                    }
                }
                else
                {
                    // The alert is awaited before PopAsync, so the user sees the message before
                    // returning to the previous page.
                    await DisplayAlert(null, "Erro ao carregar os dados. Por favor, tente novamente.", "OK");
                    await Navigation.PopAsync(); // Volta para a página anterior.
                }

                // Cleared even after a failed load. That is harmless here because the failure
                // branch has already popped the page.
                PRIMEIRA_VEZ = false;

                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Altera o conteúdo dos pickers.
        /// </summary>
        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            // One handler serves several pickers. Any sender that is not a Picker is ignored.
            Picker picker = sender as Picker;

            if (picker != null)
            {
                // The branch is chosen by the type of the selected item, not by which picker
                // raised the event. A Sexo item rebuilds everything below it, a Categoria item
                // rebuilds only Faixa and Peso, and Faixa or Peso items fall through with no
                // effect.
                if (picker.SelectedItem is Sexo)
                {
                    // The chosen sex is looked up again by Id in tabela_peso, and its Categorias
                    // are read straight from the FirstOrDefault result. This requires the selected
                    // Id to exist in the table.
                    var categorias = tabela_peso.Sexos.FirstOrDefault(x => x.Id == (listSexo.SelectedItem as Sexo).Id).Categorias;

                    listCategoria.ItemsSource = categorias;
                    // Setting the index can raise this handler again with a Categoria item. The
                    // lines below still assign Faixa and Peso explicitly, so both lists are filled
                    // whether or not that nested call happens.
                    listCategoria.SelectedIndex = 0;

                    // Reads the category just selected at index 0, so Faixa and Peso always start
                    // from the first category of the new sex.
                    var categoria = categorias.FirstOrDefault(x => x.Id == (listCategoria.SelectedItem as Categoria).Id);

                    listFaixa.ItemsSource= categoria.Faixas;
                    listFaixa.SelectedIndex = 0;

                    listPeso.ItemsSource = categoria.Pesos;
                    listPeso.SelectedIndex = 0;
                }
                else if (picker.SelectedItem is Categoria)
                {
                    // Resolves the category through both selections, first the sex by Id and then
                    // the category by Id within it. An Id missing at either level would leave a
                    // null here.
                    var categoria = tabela_peso.Sexos.FirstOrDefault(x => x.Id == (listSexo.SelectedItem as Sexo).Id).
                        Categorias.FirstOrDefault(x => x.Id == (listCategoria.SelectedItem as Categoria).Id);

                    listFaixa.ItemsSource = categoria.Faixas;
                    listFaixa.SelectedIndex = 0;

                    listPeso.ItemsSource = categoria.Pesos;
                    listPeso.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Ao clicar tanto no botão para enviar foto quanto no botão para enviar o comprovante.
        /// </summary>
        async void OnClicked(object sender, EventArgs e)
        {
            // Buttons are told apart by reference against the XAML-named buttonFoto,
            // buttonComprovante and buttonEnviar. Any other button does nothing.
            Button button = sender as Button;

            if (button != null)
            {
                if (button == buttonFoto)
                {
                    // The returned label selects the case. "Cancelar", or a dismissed sheet,
                    // matches no label and reaches default, which leaves the earlier photo
                    // untouched.
                    var action = await DisplayActionSheet("Opções", null, "Cancelar", TIRAR_FOTO_3X4, ESCOLHER_FOTO);

                    switch (action)
                    {
                        case ESCOLHER_FOTO:
                            // The media plugin is initialised before its capability flags are
                            // read. The flags are checked on every press rather than cached.
                            await CrossMedia.Current.Initialize();

                            if (!CrossMedia.Current.IsPickPhotoSupported)
                            {
                                await DisplayAlert(null, "Galeria não disponível.", "OK");
                                return;
                            }
                            else
                            {
                                try
                                {
                                    // Path and name are set before the picker opens, so a
                                    // cancelled pick leaves them set while foto becomes null. The
                                    // send step checks foto, so that state cannot be uploaded.
                                    this.path = "files/filiacao_" + DateTime.Now.ToString("yyyy") + "/";

                                    // Spaces, slashes and colons become underscores and the whole
                                    // string is lowercased. A name typed as "A B" becomes "a_b",
                                    // and a time part such as "08:30:15" becomes "08_30_15". A
                                    // null name adds nothing, giving "foto_filiacao__" followed by
                                    // the timestamp.
                                    this.fotoName = ("foto_filiacao_" + this.textNome.Text + "_" + DateTime.Now.ToString() + ".png").Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                                    // Gallery images are requested at Large size with quality 80,
                                    // higher than the camera path's Medium size and quality 50.
                                    foto = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                                    {
                                        PhotoSize = PhotoSize.Large,
                                        CompressionQuality = 80
                                    });

                                    if (foto == null)
                                    {
                                        await DisplayAlert(null, "Nenhum arquivo selecionado.", "OK");
                                        return;
                                    }
                                }
                                catch
                                {
                                    // Every exception in this block is handled the same way: the
                                    // path, name and image are all cleared, so no half-set photo
                                    // state remains.
                                    await DisplayAlert(null, "Erro ao selecionar arquivo.", "OK");
                                    this.path = null;
                                    this.fotoName = null;
                                    this.foto = null;
                                    return;
                                }
                            }
                            break;
                        case TIRAR_FOTO_3X4:
                            await CrossMedia.Current.Initialize();

                            // The camera option needs both a camera present and photo capture
                            // supported. Failing either check shows one shared message.
                            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                            {
                                await DisplayAlert(null, "Câmera não disponível.", "OK");
                                return;
                            }
                            else
                            {
                                try
                                {
                                    this.path = "files/filiacao_" + DateTime.Now.ToString("yyyy") + "/";

                                    this.fotoName = ("foto_filiacao_" + this.textNome.Text + "_" + DateTime.Now.ToString() + ".png").Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                                    // The captured photo is also saved to the device album under
                                    // the given directory, using fotoName as its local name. The
                                    // remote name is rebuilt at send time and may differ.
                                    foto = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                                    {
                                        SaveToAlbum = true,
                                        Directory = "MELROREX",
                                        Name = fotoName,
                                        CompressionQuality = 50,
                                        PhotoSize = PhotoSize.Medium
                                    });

                                    if (foto == null)
                                    {
                                        await DisplayAlert(null, "Nenhuma foto tirada.", "OK");
                                        return;
                                    }
                                }
                                catch
                                {
                                    await DisplayAlert(null, "Erro ao tirar foto.", "OK");
                                    this.path = null;
                                    this.fotoName = null;
                                    this.foto = null;
                                    return;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else if (button == buttonComprovante)
                {
                    // Same flow as the photo button, but it writes fileName and file and uses the
                    // "comprovante_filiacao_" prefix. It shares path with the photo, so both land
                    // in the same yearly folder.
                    var action = await DisplayActionSheet("Opções", null, "Cancelar", TIRAR_FOTO, ESCOLHER_FOTO);

                    switch (action)
                    {
                        case ESCOLHER_FOTO:
                            await CrossMedia.Current.Initialize();

                            if (!CrossMedia.Current.IsPickPhotoSupported)
                            {
                                await DisplayAlert(null, "Galeria não disponível.", "OK");
                                return;
                            }
                            else
                            {
                                try
                                {
                                    this.path = "files/filiacao_" + DateTime.Now.ToString("yyyy") + "/";

                                    this.fileName = ("comprovante_filiacao_" + this.textNome.Text + "_" + DateTime.Now.ToString() + ".png").Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                                    file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                                    {
                                        PhotoSize = PhotoSize.Large,
                                        CompressionQuality = 80
                                    });

                                    if (file == null)
                                    {
                                        await DisplayAlert(null, "Nenhum arquivo selecionado.", "OK");
                                        return;
                                    }
                                }
                                catch
                                {
                                    await DisplayAlert(null, "Erro ao selecionar arquivo.", "OK");
                                    this.path = null;
                                    this.fileName = null;
                                    this.file = null;
                                    return;
                                }
                            }
                            break;
                        case TIRAR_FOTO:
                            await CrossMedia.Current.Initialize();

                            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                            {
                                await DisplayAlert(null, "Câmera não disponível.", "OK");
                                return;
                            }
                            else
                            {
                                try
                                {
                                    this.path = "files/filiacao_" + DateTime.Now.ToString("yyyy") + "/";

                                    this.fileName = ("comprovante_filiacao_" + this.textNome.Text + "_" + DateTime.Now.ToString() + ".png").Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                                    {
                                        SaveToAlbum = true,
                                        Directory = "MELROREX",
                                        Name = fileName,
                                        CompressionQuality = 50,
                                        PhotoSize = PhotoSize.Medium
                                    });

                                    if (file == null)
                                    {
                                        await DisplayAlert(null, "Nenhuma foto tirada.", "OK");
                                        return;
                                    }
                                }
                                catch
                                {
                                    await DisplayAlert(null, "Erro ao tirar foto.", "OK");
                                    path = null;
                                    fileName = null;
                                    this.file = null;
                                    return;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else if (button == buttonEnviar)
                {
                    // Checks run in a fixed order, and the first failure alerts and stops.
                    // Endereco, Telefone and Professor are not checked and may be empty.
                    if (!Utilidades.StringValida(textNome.Text))
                    {
                        await DisplayAlert(null, "Nome é obrigatório.", "OK");
                        return;
                    }

                    if (!Utilidades.StringValida(textRG.Text))
                    {
                        await DisplayAlert(null, "RG é obrigatório.", "OK");
                        return;
                    }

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

                    if (!Utilidades.StringValida(textEquipe.Text))
                    {
                        await DisplayAlert(null, "Equipe é obrigatório.", "OK");
                        return;
                    }

                    // The images are checked last, so a missing text field is reported before a
                    // missing image.
                    if (foto == null) 
                    {
                        await DisplayAlert(null, "Foto 3x4 é obrigatório.", "OK");
                        return;
                    }

                    if (file == null)
                    {
                        await DisplayAlert(null, "Comprovante é obrigatório.", "OK");
                        return;
                    }

                    // Built again here, since the name may have been typed after the photo and the receipt were chosen.
                    this.fotoName = ("foto_filiacao_" + this.textNome.Text + "_" + DateTime.Now.ToString() + ".png").Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();
                    // Each name takes its own DateTime.Now reading. The URLs in the Filiado below
                    // reuse these same fields, so they always match the names actually uploaded.
                    this.fileName = ("comprovante_filiacao_" + this.textNome.Text + "_" + DateTime.Now.ToString() + ".png").Replace(" ", "_").Replace("/", "_").Replace(":", "_").ToLower();

                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Enviando...");

                    // A new client is created for each send and disposed after the attempt,
                    // whatever the outcome.
                    var client = new FtpClient("ftp://ftp.sports-federation.example/");
                    client.Credentials = new System.Net.NetworkCredential("<FTP_USER>", "<FTP_PASSWORD>");

                    // A failure to connect, check the folder or upload counts as a failed upload.
                    bool fotoEnviada = false, comprovanteEnviado = false;
                    try
                    {
                        await client.ConnectAsync();

                        // The yearly folder is created only when it is missing, so the first
                        // upload of a year creates it.
                        if (!await client.DirectoryExistsAsync(path))
                        {
                            await client.CreateDirectoryAsync(path);
                        }

                        // Any existing remote file with the same name is overwritten, and no
                        // transfer check is done. Only FtpStatus.Success counts as sent. The
                        // receipt upload still runs when the photo upload fails.
                        fotoEnviada = await client.UploadFileAsync(foto.Path, path + fotoName, FtpRemoteExists.Overwrite, false, FtpVerify.None) == FtpStatus.Success;

                        comprovanteEnviado = await client.UploadFileAsync(file.Path, path + fileName, FtpRemoteExists.Overwrite, false, FtpVerify.None) == FtpStatus.Success; 
                    }
                    catch (Exception)
                    {
                    }

                    // Called after the try block, so it runs after both a completed upload and a
                    // swallowed exception.
                    client.Dispose();

                    // The photo is reported first, so when both uploads fail only the photo
                    // message appears. Each failure branch hides the loading overlay before its
                    // alert.
                    if (!fotoEnviada)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        await DisplayAlert(null, "Erro ao enviar sua foto. Por favor, tente novamente.", "OK");
                        return;
                    }

                    if (!comprovanteEnviado)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        await DisplayAlert(null, "Erro ao enviar comprovante de pagamento. Por favor, tente novamente.", "OK");
                        return;
                    }

                    // Always true at this point, since both failure cases return above.
                    if (fotoEnviada && comprovanteEnviado)
                    {
                        // The picker selections are cast and dereferenced, which requires each
                        // picker to hold an item. The URLs join the public web prefix with the
                        // same path and name used for the FTP upload, and NumeroRegistro is sent
                        // as null.
                        var filiado = new Filiado
                        {
                            Nome = textNome.Text,
                            Rg = textRG.Text,
                            Cpf = textCPF.Text,
                            DataNascimento = Utilidades.ConverterParaData(textDataNascimento.Text),
                            Endereco = textEndereco.Text,
                            Telefone = textTelefone.Text,
                            Celular = textCelular.Text,
                            Email = textEmail.Text,
                            SexoNome = (listSexo.SelectedItem as Sexo).Nome,
                            CategoriaNome = (listCategoria.SelectedItem as Categoria).Nome,
                            FaixaNome = (listFaixa.SelectedItem as Faixa).Nome,
                            PesoNome = (listPeso.SelectedItem as Peso).Nome,
                            Equipe = textEquipe.Text,
                            Professor = textProfessor.Text,
                            FotoUrl = "http://www.sports-federation.example/" + path + fotoName,
                            PagamentoUrl = "http://www.sports-federation.example/" + path + fileName,
                            NumeroRegistro = null,
                            ReferenciaId = tabela_peso.ReferenciaId,
                            TabelaPesoId = tabela_peso.Id,
                            SexoId = (listSexo.SelectedItem as Sexo).Id,
                            CategoriaId = (listCategoria.SelectedItem as Categoria).Id,
                            FaixaId = (listFaixa.SelectedItem as Faixa).Id,
                            PesoId = (listPeso.SelectedItem as Peso).Id,
                        };

                        // A true result counts as a completed registration. The loading overlay is
                        // hidden before either outcome's alert is shown.
                        var result = await HttpAdapter.PostAsync<bool>("https://api.sports-federation.example/", "v1/filiacao/cadastrar_filiado/", filiado);
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        if (result)
                        {
                            await DisplayAlert(null, "Parabéns! Seus dados de filiação foram enviados com sucesso. Em breve sua carteirinha estará disponível.", "OK");
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            // The page stays open with its data and images, so pressing send again
                            // repeats the uploads under new timestamped names.
                            await DisplayAlert(null, "Erro ao realizar filiação. Por favor, tente novamente.", "OK");
                        }
                    }
                }
            }
        }
    }
}
