/*
 * Drives the app end to end through Telefone. Each test builds a phone, runs text commands in
 * order ("tocar", "escrever", "escolher", "ligar", "voltar" or an alert's button) and then checks
 * either Tela(), the text rendering of the screen, or the current Pagina. The Servidores fixture
 * is shared by every test of the collection: its Dados is read to check what the app stored
 * through the API, and its Pasta is searched for files the app sent by FTP. SemApi and SemFtp run
 * one command while, as the expected alerts show, API or FTP requests fail. After one test for
 * each job, theories cover the validation and failure branches those jobs rest on.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using MELROREX.Host;
using MELROREX.Utils;
using MELROREX.Views;
using Plugin.LatestVersion;
using Xamarin.Forms;
using Xunit;

namespace MELROREX.Tests
{
    /// <summary>
    /// One test a job, through the app on the host's platform stand-in and the server stand-ins, then the branches
    /// the jobs rest on.
    /// </summary>
    [Collection("Servidores")]
    public class Jornadas
    {
        /// <summary>
        /// Given by xUnit from the "Servidores" collection fixture, so whatever one test stores in
        /// the server's data is still there for later tests; that is why checks compare counts
        /// taken before and after, never absolute counts.
        /// </summary>
        readonly Servidores servidores;

        public Jornadas(Servidores servidores)
        {
            this.servidores = servidores;
        }

        /// <summary>
        /// Builds a fresh phone and runs the commands in the order given, so a test's path reads as
        /// a script of taps, typing and choices.
        /// </summary>
        static Telefone Abrir(params string[] comandos)
        {
            var telefone = new Telefone();
            foreach (var comando in comandos)
                telefone.Executar(comando);
            return telefone;
        }

        /// <summary>
        /// Reads the fixture's Dados directly; the checks on stored registrations and members rely
        /// on it being the same data the server changes as the app posts.
        /// </summary>
        JsonArray Lista(string nome) => servidores.Dados[nome].AsArray();

        [Fact]
        public void Inicio_mostra_o_menu_numa_NavigationPage_com_seis_tiles()
        {
            var telefone = new Telefone();

            Assert.IsType<NavigationPage>(telefone.App.MainPage);
            Assert.IsType<Inicial>(telefone.Pagina);
            // No store answers here: the failed lookup leaves the menu with no alert.
            Assert.Equal("== Menu ==\n(Eventos)\n(Checagem)\n(Ranking)\n(Tabela de Peso)\n(Filiação)\n(Conta Bancária)\n", telefone.Tela());
        }

        [Theory]
        [InlineData(false, "Sim", 1)]
        [InlineData(false, "Não", 0)]
        [InlineData(true, null, 0)]
        public void Inicio_com_versao_nova_pergunta_e_Sim_abre_a_loja(bool usandoUltima, string resposta, int aberturas)
        {
            var loja = CrossLatestVersion.Current;
            var antes = loja.LojaAberta;
            loja.UsandoUltimaVersao = usandoUltima;
            try
            {
                var telefone = new Telefone();
                // The prompt shows only when the store reports an older version. With false and
                // "Sim" it appears and the store opens once; with false and "Não" it appears and
                // nothing opens; with true no prompt shows, hence resposta is null and nothing is
                // answered.
                Assert.Equal(resposta != null, telefone.Tela().Contains("[alerta] Há uma nova versão disponível. Deseja fazer o download agora? { Sim | Não }"));
                if (resposta != null)
                    telefone.Executar(resposta);
                Assert.Equal(aberturas, loja.LojaAberta - antes);
            }
            finally
            {
                loja.UsandoUltimaVersao = null;
            }
        }

        [Theory]
        [InlineData("Eventos", null, typeof(Eventos))]
        [InlineData("Checagem", null, typeof(Eventos))]
        [InlineData("Ranking", "Ranking de Atletas", typeof(RankingAtletas))]
        [InlineData("Ranking", "Ranking de Equipes", typeof(RankingEquipes))]
        [InlineData("Ranking", "Cancelar", typeof(Inicial))]
        [InlineData("Tabela de Peso", null, typeof(TabelaPeso))]
        [InlineData("Filiação", "Realizar Filiação", typeof(Filiacao))]
        [InlineData("Filiação", "Carteirinha Digital", typeof(BuscarCarteirinha))]
        [InlineData("Filiação", "Cancelar", typeof(Inicial))]
        [InlineData("Conta Bancária", null, typeof(ContaBancaria))]
        public void Menu_cada_tile_abre_sua_pagina(string tile, string opcao, Type pagina)
        {
            // Checagem opens the same Eventos page as Eventos. Tiles with an option answer the
            // action sheet the tile shows, and Cancelar leaves the menu as the current page.
            var telefone = Abrir("tocar " + tile);
            if (opcao != null)
                telefone.Executar(opcao);

            Assert.IsType(pagina, telefone.Pagina);
        }

        [Fact]
        public void Eventos_lista_cada_evento_com_seu_botao()
        {
            var tela = Abrir("tocar Eventos").Tela();

            Assert.Contains("- Copa de Verão\n  07/03/2099 em Curitiba, PR\n  (INSCRIÇÃO)\n  (CHECAGEM)\n", tela);
            Assert.Contains("- Aberto de Outono\n  12/04/2025 em Londrina, PR\n  (INSCRIÇÕES ENCERRADAS) desativado\n  (CHECAGEM)\n", tela);
        }

        [Theory]
        [InlineData("Não foi possível carregar os eventos. Por favor, tente novamente.", "tocar Eventos")]
        [InlineData("Erro ao carregar o ranking. Por favor, tente novamente.", "tocar Ranking", "Ranking de Atletas")]
        [InlineData("Erro ao carregar o ranking. Por favor, tente novamente.", "tocar Ranking", "Ranking de Equipes")]
        [InlineData("Erro ao carregar os dados. Por favor, tente novamente.", "tocar Filiação", "Realizar Filiação")]
        [InlineData("Erro ao carregar o evento. Por favor, tente novamente.", "tocar Eventos", "tocar INSCRIÇÃO")]
        [InlineData("Erro ao carregar o evento. Por favor, tente novamente.", "tocar Eventos", "tocar CHECAGEM 3")]
        public void Carga_que_falha_alerta_e_volta(string alerta, params string[] comandos)
        {
            // All commands but the last run with a working API, so only the last one meets the
            // failure. For the single "tocar Eventos" nothing runs first and anterior is the menu,
            // which must be current again once the alert's OK is tapped.
            var telefone = Abrir(comandos.SkipLast(1).ToArray());
            var anterior = telefone.Pagina;

            servidores.SemApi(() => telefone.Executar(comandos.Last()));
            Assert.EndsWith($"[alerta] {alerta} {{ OK }}\n", telefone.Tela());
            telefone.Executar("OK");

            Assert.Same(anterior, telefone.Pagina);
        }

        /// <summary>
        /// Commands are joined with ';' and split before Abrir; Dados starts with ';' so it can be
        /// appended to Inscricao or to another fragment.
        /// </summary>
        const string Inscricao = "tocar Eventos;tocar INSCRIÇÃO";
        const string Dados = ";escrever textNome Tiago Mendes;escrever textEquipe Nova Equipe;escrever textCelular 41977776666";

        [Fact]
        public void Inscricao_envia_o_comprovante_por_FTP_e_a_API_guarda_a_inscricao()
        {
            // Typing "gam" in textEquipe and then tapping "Gama Team" picks a suggested team, and
            // that name is what the stored Equipe must hold.
            var telefone = Abrir((Inscricao + ";escolher listCategoria Adulto;escolher listFaixa Azul;escolher listPeso Pesado;ligar checkAbsoluto" +
                ";escrever textNome Tiago Mendes;escrever textEquipe gam;tocar Gama Team;escrever textCelular 41977776666" +
                ";escrever textEmail tiago@exemplo.example;ligar checkTermos;tocar COMPROVANTE DE DEPÓSITO;Escolher arquivo;tocar ENVIAR").Split(';'));

            Assert.EndsWith("[alerta] Parabéns! Você foi inscrito com sucesso no evento Copa de Verão. { OK }\n", telefone.Tela());
            var atleta = Lista("Inscricoes").Last();
            // One tuple comparison shows every stored field at once when any of them differs; the
            // ids are those the chosen sex, category, belt and weight have in the server data.
            Assert.Equal(("Tiago Mendes", 1, 1, 3, 2, 5, 1, "Gama Team"), ((string)atleta["Nome"], (int)atleta["EventoId"], (int)atleta["SexoId"],
                (int)atleta["CategoriaId"], (int)atleta["FaixaId"], (int)atleta["PesoId"], (int)atleta["Absoluto"], (string)atleta["Equipe"]));
            // Exactly one receipt file for this athlete may exist under the federation's FTP
            // folder, and the stored PagamentoUrl must point at that file's path below the folder.
            var comprovante = Directory.GetFiles(Path.Combine(servidores.Pasta, "ftp", "federation"), "comprovante_tiago_mendes_*", SearchOption.AllDirectories).Single();
            Assert.Equal("http://www.federation.example/" + Path.GetRelativePath(Path.Combine(servidores.Pasta, "ftp", "federation"), comprovante), (string)atleta["PagamentoUrl"]);

            telefone.Executar("OK");
            Assert.IsType<Eventos>(telefone.Pagina);
        }

        [Theory]
        [InlineData("Nome é obrigatório.", "")]
        [InlineData("Equipe é obrigatório.", ";escrever textNome Tiago")]
        [InlineData("Celular é obrigatório.", ";escrever textNome Tiago;escrever textEquipe Nova Equipe")]
        [InlineData("Informe um e-mail válido.", Dados + ";escrever textEmail tiago")]
        [InlineData("Comprovante é obrigatório.", Dados + ";escrever textEmail tiago@exemplo.example")]
        [InlineData("Nenhum arquivo selecionado.", Dados + ";tocar COMPROVANTE DE DEPÓSITO;Escolher arquivo", true)]
        [InlineData("Câmera não disponível.", Dados + ";tocar COMPROVANTE DE DEPÓSITO;Fotografar comprovante")]
        [InlineData("É necessário concordar com os termos do evento.", Dados + ";escrever textEmail t@e.example;tocar COMPROVANTE DE DEPÓSITO;Escolher arquivo")]
        public void Inscricao_recusa_o_que_falta_e_nada_envia(string aviso, string preencher, bool galeriaVazia = false)
        {
            // The count is taken first so the final check holds whatever earlier tests in the
            // shared fixture stored.
            var inscricoes = Lista("Inscricoes").Count;
            var casa = Environment.GetEnvironmentVariable("HOME");
            // HOME points at the fixture's folder only for the case that expects no file to be
            // picked; it is process-wide, so finally restores it for every other test.
            if (galeriaVazia)
                Environment.SetEnvironmentVariable("HOME", servidores.Pasta);
            try
            {
                var telefone = Abrir((Inscricao + preencher).Split(';'));
                // Some cases already end in an alert before ENVIAR, such as the camera case at
                // "Fotografar comprovante" or the empty pick; then ENVIAR is not tapped, and that
                // alert is the one checked.
                if (!telefone.Tela().Contains("[alerta]"))
                    telefone.Executar("tocar ENVIAR");

                Assert.EndsWith($"[alerta] {aviso} {{ OK }}\n", telefone.Tela());
                Assert.Equal(inscricoes, Lista("Inscricoes").Count);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", casa);
            }
        }

        [Fact]
        public void Inscricao_escolher_o_sexo_preenche_categoria_faixa_e_peso()
        {
            var tela = Abrir((Inscricao + ";escolher listSexo Feminino;escolher listCategoria Adulto").Split(';')).Tela();

            // Choosing a sex fills the lists that depend on it: after Feminino and Adulto, belt
            // and weight already show Colorida / Branca and Galo without being chosen.
            Assert.Contains("[listSexo] Sexo: Feminino\n[listCategoria] Categoria: Adulto\n[listFaixa] Faixa: Colorida / Branca\n[listPeso] Peso: Galo\n", tela);
        }

        [Theory]
        [InlineData("Masculino", "Juvenil 1 e 2", "Azul", false)]
        [InlineData("Masculino", "Adulto", "Colorida / Branca", false)]
        [InlineData("Masculino", "Adulto", "Azul", true)]
        [InlineData("Masculino", "Master 1, 2 e 3", "Colorida / Branca", true)]
        [InlineData("Masculino", "Paratleta", "Colorida / Branca", false)]
        [InlineData("Feminino", "Adulto", "Colorida / Branca", true)]
        [InlineData("Feminino", "Juvenil 1 e 2", "Azul", false)]
        public void Inscricao_mostra_Absoluto_so_onde_a_tabela_permite(string sexo, string categoria, string faixa, bool absoluto)
        {
            // Whether the Absoluto switch appears depends on the whole combination. For example,
            // Masculino Adulto shows it with Azul but not with Colorida / Branca, while Feminino
            // Adulto shows it with Colorida / Branca.
            var telefone = Abrir("tocar Eventos", "tocar INSCRIÇÃO", "escolher listSexo " + sexo, "escolher listCategoria " + categoria, "escolher listFaixa " + faixa);

            Assert.Equal(absoluto, telefone.Tela().Contains("[checkAbsoluto]"));
        }

        [Fact]
        public void Inscricao_Absoluto_se_desliga_quando_deixa_de_valer()
        {
            // Switching to a belt without Absoluto and back to Azul shows the switch again, but
            // off, so the earlier choice does not carry over.
            var telefone = Abrir("tocar Eventos", "tocar INSCRIÇÃO", "escolher listCategoria Adulto", "escolher listFaixa Azul", "ligar checkAbsoluto",
                "escolher listFaixa Colorida / Branca", "escolher listFaixa Azul");

            Assert.Contains("[checkAbsoluto] desligado", telefone.Tela());
        }

        [Fact]
        public void Checagem_passada_lista_por_divisao_com_absolutos_e_CHAVES_abre_as_chaves()
        {
            // Event 3's checking lists its divisions with the Absoluto entries under a separate
            // "ABSOLUTO" heading, so one athlete can appear in both lists of a belt.
            var telefone = Abrir("tocar Eventos", "tocar CHECAGEM 3");
            var tela = telefone.Tela();

            Assert.StartsWith("== Checagem ==\nCorreções\n", tela);
            Assert.Contains("(CHAVES)\n- MASCULINO ADULTO\n  AZUL\n  Nome\n  Peso\n  Equipe\n  - Carlos Souza\n    Leve\n    Academia Alfa\n  - Bruno Lima\n", tela);
            Assert.Contains("- MASCULINO ADULTO\n  AZUL ABSOLUTO\n  Nome\n  Peso\n  Equipe\n  - Carlos Souza\n    Leve\n    Academia Alfa\n  - André Costa\n    Pesado\n    Gama Team\n- FEMININO ADULTO\n", tela);

            telefone.Executar("tocar CHAVES");
            // CHAVES opens a page whose web view address carries the event's id as evento_id.
            Assert.Equal("== Chaves ==\n<https://melrorex.example/chaves.aspx?evento_id=3>\n", telefone.Tela());
        }

        [Fact]
        public void Checagem_de_outro_tipo_mostra_o_HTML_do_evento_e_sem_chaves_liberadas_nao_mostra_CHAVES()
        {
            // Event 4 shows the event's HTML text in place of the "Correções" line, and it has no
            // CHAVES button.
            var tela = Abrir("tocar Eventos", "tocar CHECAGEM 4").Tela();

            Assert.StartsWith("== Checagem ==\n<p>Organização: <b>Liga Parceira</b></p>\n- FEMININO ADULTO\n", tela);
            Assert.DoesNotContain("(CHAVES)", tela);
        }

        [Fact]
        public void Checagem_futura_mostra_a_contagem_regressiva_que_para_ao_voltar()
        {
            var telefone = Abrir("tocar Eventos", "tocar CHECAGEM 1");
            // The first wait lets the countdown tick before the screen is read. The regex accepts
            // any four colon-separated fields whose first field is nonzero, so the check does not
            // depend on the current time.
            Thread.Sleep(1200);
            telefone.Executar("");

            Assert.Matches("^== Checagem ==\nData da checagem: 05/03/2099 18:00h\n[1-9][0-9]*:[0-9]{2}:[0-9]{2}:[0-9]{2}\nCONTAGEM REGRESSIVA\n$", telefone.Tela());
            // The label is kept after leaving the page. Two readings a wait apart, both taken
            // after "voltar", must be equal, which shows the countdown stopped.
            var contagem = telefone.Pagina.FindByName<Label>("textContagem");
            telefone.Executar("voltar");
            Thread.Sleep(1200);
            telefone.Executar("");
            var aoVoltar = contagem.Text;
            Thread.Sleep(1200);
            telefone.Executar("");
            Assert.Equal(aoVoltar, contagem.Text);
        }

        [Fact]
        public void Ranking_de_atletas_mostra_os_grupos_com_os_atletas_por_pontos_e_nome()
        {
            // Within a division athletes are ordered by points, highest first, with ties broken by
            // name: 13 comes before 12, and the two with 9 appear in alphabetical order. The
            // points are the server's sum per name and team.
            var tela = Abrir("tocar Ranking", "Ranking de Atletas").Tela();

            Assert.Contains("- MASCULINO ADULTO AZUL - LEVE\n  (18 a 29 anos)\n  Nome\n  Equipe\n  Pontos\n  - Bruno Lima\n    Equipe Beta\n    13\n  - Carlos Souza\n    Academia Alfa\n    12\n- MASCULINO ADULTO AZUL - PESADO\n", tela);
            Assert.Contains("  - Ana Pereira\n    Delta Lutas\n    9\n  - Julia Rocha\n    Academia Alfa\n    9\n", tela);
        }

        [Fact]
        public void Ranking_de_equipes_ordena_iniciantes_e_graduados()
        {
            // Both lists order teams by points, highest first, breaking ties by name, as the ties
            // at 30 and 45 show; Assert.Equal covers the whole screen, so any extra line also
            // fails.
            var tela = Abrir("tocar Ranking", "Ranking de Equipes").Tela();

            Assert.Equal("== Ranking de Equipes ==\nIniciantes\nNome\nPontos\n- Equipe Beta\n  42\n- Academia Alfa\n  30\n- Delta Lutas\n  30\n" +
                "Graduados\nNome\nPontos\n- Academia Alfa\n  45\n- Gama Team\n  45\n- Delta Lutas\n  12\n", tela);
        }

        [Fact]
        public void Tabela_de_peso_mostra_doze_grupos()
        {
            var tela = Abrir("tocar Tabela de Peso").Tela();

            // Only group headers start at column zero with "- "; rows inside a group are indented,
            // so they are not counted.
            Assert.Equal(12, tela.Split('\n').Count(x => x.StartsWith("- ")));
            Assert.Contains("- PRÉ-MIRIM 1, 2 e 3 MASCULINO/FEMININO\n  (4, 5 e 6 anos)\n  Categoria\n  Peso (kg)\n  - PLUMA\n    ATÉ 17,9\n", tela);
        }

        const string Filiacao = "tocar Filiação;Realizar Filiação;escrever textNome Luiza Prado;escrever textRG 123456789";
        /// <summary>
        /// FiliacaoCompleta fills every field and picks both files but does not tap ENVIAR, so the
        /// FTP failure theory can send it itself.
        /// </summary>
        const string FiliacaoCompleta = Filiacao + ";escrever textCPF 39053344705;escrever textDataNascimento 15022000;escrever textCelular 41988887777" +
            ";escrever textEmail luiza@exemplo.example;escolher listSexo Feminino;escolher listCategoria Adulto;escolher listFaixa Roxa;escrever textEquipe Gama Team" +
            ";tocar FOTO 3X4;Escolher arquivo;tocar COMPROVANTE DE DEPÓSITO;Escolher arquivo";

        [Fact]
        public void Filiacao_envia_foto_e_comprovante_e_guarda_o_filiado_aguardando_aprovacao()
        {
            var telefone = Abrir((FiliacaoCompleta + ";tocar ENVIAR").Split(';'));

            Assert.EndsWith("[alerta] Parabéns! Seus dados de filiação foram enviados com sucesso. Em breve sua carteirinha estará disponível. { OK }\n", telefone.Tela());
            Assert.Equal(2, Directory.GetFiles(Path.Combine(servidores.Pasta, "ftp", "sports-federation"), "*_filiacao_luiza_prado_*", SearchOption.AllDirectories).Length);
            var filiado = Lista("Filiados").Last();
            Assert.Equal(("Luiza Prado", "39053344705", new DateTime(2000, 2, 15), null, 2, 3, 3), ((string)filiado["Nome"], (string)filiado["Cpf"],
                (DateTime)filiado["DataNascimento"], (string)filiado["NumeroRegistro"], (int)filiado["SexoId"], (int)filiado["CategoriaId"], (int)filiado["FaixaId"]));
        }

        [Theory]
        [InlineData("Informe um CPF válido.", ";escrever textCPF 39053344700")]
        [InlineData("Informe uma data de nascimento válida.", ";escrever textCPF 39053344705;escrever textDataNascimento 31022000")]
        [InlineData("Foto 3x4 é obrigatório.", ";escrever textCPF 39053344705;escrever textDataNascimento 15022000;escrever textCelular 41988887777;escrever textEmail l@e.example;escrever textEquipe Gama Team")]
        public void Filiacao_recusa_o_que_e_invalido_e_nada_envia(string aviso, string preencher)
        {
            var filiados = Lista("Filiados").Count;
            var telefone = Abrir((Filiacao + preencher + ";tocar ENVIAR").Split(';'));

            Assert.EndsWith($"[alerta] {aviso} {{ OK }}\n", telefone.Tela());
            Assert.Equal(filiados, Lista("Filiados").Count);
        }

        [Theory]
        [InlineData(Inscricao + Dados + ";escrever textEmail t@e.example;ligar checkTermos;tocar COMPROVANTE DE DEPÓSITO;Escolher arquivo", "Inscricoes",
            "Erro ao enviar comprovante de pagamento. Por favor, tente novamente.")]
        [InlineData(FiliacaoCompleta, "Filiados", "Erro ao enviar sua foto. Por favor, tente novamente.")]
        public void Envio_com_o_FTP_fora_avisa_o_erro_fecha_o_carregando_e_nada_guarda(string preencher, string lista, string aviso)
        {
            var guardados = Lista(lista).Count;
            var telefone = Abrir(preencher.Split(';'));

            servidores.SemFtp(() => telefone.Executar("tocar ENVIAR"));
            Assert.EndsWith($"[alerta] {aviso} {{ OK }}\n", telefone.Tela());
            Assert.Null(Acr.UserDialogs.UserDialogs.Instance.Carregando);
            Assert.Equal(guardados, Lista(lista).Count);
        }

        [Fact]
        public void Carteirinha_do_filiado_aprovado_abre_com_seus_dados_e_volta_ao_menu()
        {
            // The CPF is typed with its punctuation, which the search accepts; Validade is
            // expected to be the current year.
            var telefone = Abrir("tocar Filiação", "Carteirinha Digital", "escrever textCPF 529.982.247-25", "escrever textDataNascimento 20041995", "tocar BUSCAR");

            Assert.Equal("== Carteirinha ==\nNome\nMarina Alves\nEquipe\nAcademia Alfa\nFaixa\nRoxa\nData de nascimento\n20/04/1995\n" +
                $"Número de registro\n2026-0042\nValidade\n{DateTime.Now.Year}\n", telefone.Tela());
            // Going back from the card leads to the menu, not to the search page.
            telefone.Executar("voltar");
            Assert.IsType<Inicial>(telefone.Pagina);
        }

        [Theory]
        [InlineData("11144477735", "03092001", "Filiação realizada com sucesso. Aguarde aprovação!")]
        [InlineData("12345678909", "03092001", "Atleta não encontrado na filiação do ano")]
        [InlineData("12345678909", "3192001", "Informe uma data de nascimento válida.")]
        [InlineData("12345678900", "03092001", "Informe um CPF válido.")]
        [InlineData("11144477735", "03092001", "Sem conexão. Por favor, tente novamente.", true)]
        public void Carteirinha_avisa_quando_nao_ha_carteirinha(string cpf, string data, string aviso, bool semApi = false)
        {
            // The first case expects the server's -2 answer for a member awaiting approval, and
            // the second its -1 for none. The third's seven digits are no valid date, and the
            // fourth's CPF fails its check. Each case stays on the search page.
            var telefone = Abrir("tocar Filiação", "Carteirinha Digital", "escrever textCPF " + cpf, "escrever textDataNascimento " + data);
            if (semApi)
                servidores.SemApi(() => telefone.Executar("tocar BUSCAR"));
            else
                telefone.Executar("tocar BUSCAR");

            Assert.Contains("[alerta] " + aviso, telefone.Tela());
            Assert.IsType<BuscarCarteirinha>(telefone.Pagina);
        }

        [Fact]
        public void Conta_bancaria_mostra_os_dois_bancos()
        {
            var tela = Abrir("tocar Conta Bancária").Tela();

            Assert.StartsWith("== Contas para depósito ==\nBanco do Brasil\n", tela);
            Assert.Contains("\nCaixa Econômica Federal\n", tela);
        }

        [Fact]
        public void Informacoes_e_NewApp_montam_com_seu_endereco()
        {
            var telefone = new Telefone();
            // Informacoes is pushed directly with event id 7, which its web view address carries,
            // and VOLTAR pops back to the menu. NewApp is checked through its WebView source
            // without being shown.
            telefone.Plataforma.Rodar(async () => await telefone.App.MainPage.Navigation.PushAsync(new Informacoes(7)));

            Assert.Equal("== Informações ==\n<https://events.example/informacoes_app.aspx?evento_id=7>\n(VOLTAR)\n", telefone.Tela());
            telefone.Executar("tocar VOLTAR");
            Assert.IsType<Inicial>(telefone.Pagina);
            Assert.Equal("https://federation.example/#eventos", ((UrlWebViewSource)((WebView)new NewApp().Content).Source).Url);
        }

        [Fact]
        public async Task MELROREXClient_envia_de_um_caminho_e_de_bytes_ao_armazenamento()
        {
            var cliente = new MELROREXClient();
            var caminho = Path.Combine(servidores.Pasta, "foto.jpg");
            File.WriteAllBytes(caminho, new byte[] { 1, 2, 3 });

            var doCaminho = await cliente.Upload(caminho);
            var dosBytes = await cliente.Upload(new byte[] { 4, 5 }, "recibo.pdf");

            using (var http = new HttpClient())
            {
                Assert.Equal(new byte[] { 1, 2, 3 }, await http.GetByteArrayAsync(doCaminho.FileUrl));
                Assert.Equal(new byte[] { 4, 5 }, await http.GetByteArrayAsync(dosBytes.FileUrl));
            }
            Assert.True(doCaminho.IsSuccess && dosBytes.IsSuccess && dosBytes.FileUrl.EndsWith(".pdf"));
            // A path that does not exist must give IsSuccess false with a message rather than an
            // exception.
            var semArquivo = await cliente.Upload(Path.Combine(servidores.Pasta, "nao_existe.jpg"));
            Assert.Equal((false, "Erro ao enviar arquivo."), (semArquivo.IsSuccess, semArquivo.Message));
        }
    }
}
