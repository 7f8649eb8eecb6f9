// Stand-in for the phone's screen and touch: shows the current page as text and does the user's typed commands
// on the platform stand-in (Plataforma).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Acr.UserDialogs;
using MELROREX.Components;
using Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELROREX.Host
{
    /// <summary>
    /// Every command goes through Plataforma.Rodar, and Program reads Tela only after Executar
    /// returns, so the screen is drawn once the work a command started has finished or a dialog
    /// waits for an answer.
    /// </summary>
    public class Telefone
    {
        public Telefone()
        {
            // Plataforma comes first: its constructor sets Device.PlatformServices, which controls
            // such as Tile and TitleLabel use through Device.GetNamedSize while the app builds its
            // pages.
            Plataforma = new Plataforma();
            App = new App();
            // Carregar casts App.MainPage to NavigationPage, so the app must start with one; it
            // also makes the first page appear and starts the app inside the loop.
            Plataforma.Carregar(App);
        }

        public Plataforma Plataforma { get; }

        public App App { get; }

        /// <summary>
        /// Read anew on each use, so it follows pushes and pops.
        /// </summary>
        public Page Pagina => ((NavigationPage)App.MainPage).CurrentPage;

        /// <summary>
        /// The current page as text: its title, then what is visible on it in order, the loading dialog, and the
        /// dialogs awaiting an answer.
        /// </summary>
        public string Tela()
        {
            var tela = new StringBuilder("== " + Pagina.Title + " ==\n");
            // Set on a row even when the row's own element prints nothing, such as a layout, so
            // the first text under that row gets the "- " mark.
            bool novaLinha = false;

            foreach (var (elemento, nivel) in Visiveis(Pagina, 0))
            {
                if (Linha(elemento))
                    novaLinha = true;

                var texto = Texto(elemento);
                if (texto == null)
                    continue;

                // Level 0 prints flush; level n gets 2·(n−1) spaces and a two-character mark.
                // Example: a label at level 2 prints two spaces then "- " on its row's first line,
                // and four spaces on the other lines.
                var recuo = nivel == 0 ? "" : new string(' ', 2 * (nivel - 1));
                // Each line of a multi-line text gets the indent; only the first takes "- ",
                // because novaLinha is cleared after it.
                foreach (var parte in texto.Split('\n'))
                {
                    tela.Append(nivel == 0 ? "" : recuo + (novaLinha ? "- " : "  "));
                    // Strips the \r of Windows line ends left by the split on \n.
                    tela.Append(parte.TrimEnd('\r') + "\n");
                    novaLinha = false;
                }
            }

            if (UserDialogs.Instance.Carregando != null)
                tela.Append(UserDialogs.Instance.Carregando + "\n");

            // Listed oldest first; Responder answers only the first.
            foreach (var dialogo in Plataforma.Dialogos)
            {
                // Null buttons are dropped: Accept "OK" with no Cancel prints "{ OK }".
                if (dialogo is AlertArguments alerta)
                    tela.Append($"[alerta] {alerta.Message} {{ {string.Join(" | ", new[] { alerta.Accept, alerta.Cancel }.Where(x => x != null))} }}\n");
                else if (dialogo is ActionSheetArguments opcoes)
                    tela.Append($"[{opcoes.Title}] {{ {string.Join(" | ", opcoes.Buttons.Append(opcoes.Destruction).Append(opcoes.Cancel).Where(x => x != null))} }}\n");
            }

            return tela.ToString();
        }

        /// <summary>
        /// Null means the element adds no line of its own; layouts fall here, and only their
        /// children print through Visiveis.
        /// </summary>
        string Texto(Element elemento)
        {
            // An AutoComplete's entry shows under the AutoComplete's name.
            string nome() => Nome(elemento) ?? Nome(elemento.Parent);

            // Label also matches its subclasses, so an HtmlLabel prints its markup as is. A
            // TitleLabel, being a StackLayout, prints nothing itself, and its two labels print on
            // their own lines.
            switch (elemento)
            {
                case Button botao:
                    return $"({botao.Text})" + (botao.IsEnabled ? "" : " desativado");
                case Tile tile:
                    return $"({tile.Text})" + (tile.IsEnabled ? "" : " desativado");
                case Label label:
                    return string.IsNullOrEmpty(label.Text) ? null : label.Text;
                case Entry entry:
                    return $"[{nome()}] {entry.Placeholder}: {entry.Text}";
                case Picker picker:
                    // SelectedIndex is -1 with nothing chosen, which prints an empty value.
                    return $"[{nome()}] {picker.Title}: {(picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex])}";
                case Switch chave:
                    return $"[{nome()}] " + (chave.IsToggled ? "ligado" : "desligado");
                case WebView web:
                    // Only URL sources show their address; any other source prints "<>".
                    return $"<{(web.Source as UrlWebViewSource)?.Url}>";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The visible elements under an element in order, each with how many list rows hold it.
        /// </summary>
        static IEnumerable<(Element, int)> Visiveis(Element elemento, int nivel)
        {
            // A hidden element hides everything under it too.
            if (elemento is VisualElement visual && !visual.IsVisible)
                yield break;

            yield return (elemento, nivel);

            // A Tile's image and label are not walked, so it prints only as "(text)".
            if (elemento is Button || elemento is Tile)
                yield break;

            IEnumerable<Element> filhos = ((IElementController)elemento).LogicalChildren;
            // A ListView is walked through its header and the View of each ViewCell it has made;
            // other cell types are left out.
            if (elemento is ListView lista)
                filhos = new[] { lista.Header as Element }.Where(x => x != null)
                    .Concat(lista.TemplatedItems.OfType<ViewCell>().Select(x => x.View));

            // A child goes one level deeper only when it is a row, so plain nesting in layouts
            // does not indent. Example: ListView at 0, a ViewCell's StackLayout at 1, and the
            // labels inside that StackLayout also at 1.
            foreach (var filho in filhos.ToList())
                foreach (var item in Visiveis(filho, Linha(filho) ? nivel + 1 : nivel))
                    yield return item;
        }

        /// <summary>
        /// Whether the element is a row of a ListView or RepeaterView.
        /// </summary>
        static bool Linha(Element elemento)
        {
            return elemento.Parent is ViewCell || elemento.Parent is RepeaterView;
        }

        /// <summary>
        /// The x:Name of an element of the current page, or null.
        /// </summary>
        string Nome(Element elemento)
        {
            // x:Name gives the page private fields, so this finds the field that holds this very
            // element by reference; it returns null when none does or the element is null.
            return Pagina.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .FirstOrDefault(x => elemento != null && x.GetValue(Pagina) == elemento)?.Name;
        }

        T Nomeado<T>(string nome) where T : Element
        {
            // A missing field and a field of another type both end in the same error, which
            // Program prints.
            return Pagina.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(Pagina) as T
                ?? throw new InvalidOperationException($"Não há {typeof(T).Name} {nome} nesta página.");
        }

        /// <summary>
        /// Does one command: tocar &lt;texto&gt; [n], escrever &lt;x:Name&gt; &lt;texto&gt;, escolher &lt;x:Name&gt; &lt;item&gt;,
        /// ligar &lt;x:Name&gt; or voltar; while a dialog is up, the line is the button that answers it. An empty line only runs
        /// what the app has due on the main thread, such as a timer's tick.
        /// </summary>
        public void Executar(string linha)
        {
            linha = linha.Trim();
            // Splitting into at most three parts keeps spaces in the typed text: "escrever txtNome
            // Maria Silva" gives "escrever", "txtNome" and "Maria Silva".
            var partes = linha.Split(' ', 3);
            // Everything after the command word, for tocar, whose button text may hold spaces.
            var resto = linha.Substring(partes[0].Length).Trim();

            // Running the command inside Rodar lets the work it starts finish before the screen is
            // read again. An empty line still goes through Rodar and runs what is due on the main
            // thread.
            Plataforma.Rodar(() =>
            {
                if (linha == "")
                    return;
                // While a dialog is open, every line is taken as its answer, commands included.
                if (Plataforma.Dialogos.Count > 0)
                    Responder(linha);
                else if (partes[0] == "tocar")
                    Tocar(resto);
                else if (partes[0] == "escrever" && partes.Length > 1)
                    Escrever(Nomeado<View>(partes[1]), partes.Length > 2 ? partes[2] : null);
                else if (partes[0] == "escolher" && partes.Length > 2)
                    Escolher(Nomeado<Picker>(partes[1]), partes[2]);
                else if (partes[0] == "ligar" && partes.Length > 1)
                    Ligar(Nomeado<Switch>(partes[1]));
                else if (partes[0] == "voltar")
                    App.MainPage.SendBackButtonPressed();
                else
                    throw new InvalidOperationException("Comandos: tocar <texto> [n], escrever <nome> <texto>, escolher <nome> <item>, ligar <nome>, voltar, sair.");
            });
        }

        void Responder(string resposta)
        {
            var dialogo = Plataforma.Dialogos[0];

            // The answer must equal a button's text exactly; an alert gets true for Accept and
            // false for Cancel.
            if (dialogo is AlertArguments alerta && (resposta == alerta.Accept || resposta == alerta.Cancel))
                alerta.SetResult(resposta == alerta.Accept);
            else if (dialogo is ActionSheetArguments opcoes && (opcoes.Buttons.Contains(resposta) || resposta == opcoes.Destruction || resposta == opcoes.Cancel))
                opcoes.SetResult(resposta);
            else
                throw new InvalidOperationException("Responda com um dos botões do diálogo.");

            // Removing the dialog makes the next one the one answered, and lets Rodar's loop go on
            // waiting for the work that was held.
            Plataforma.Dialogos.RemoveAt(0);
        }

        void Tocar(string texto)
        {
            int n;
            var ultimo = texto.LastIndexOf(' ');
            // A last word that is a number picks the n-th match: "tocar Ver mais 2" taps the
            // second visible "Ver mais". "tocar 2" alone looks for the text "2", since ultimo must
            // be past the start.
            if (ultimo > 0 && int.TryParse(texto.Substring(ultimo + 1), out n))
                texto = texto.Substring(0, ultimo);
            else
                n = 1;

            // Matches in screen order, among visible elements only, by exact text.
            var alvo = Visiveis(Pagina, 0).Select(x => x.Item1)
                .Where(x => (x as Button)?.Text == texto || (x as Tile)?.Text == texto)
                .Skip(n - 1).FirstOrDefault() as View
                ?? throw new InvalidOperationException($"Não há \"{texto}\" nesta tela.");

            if (!alvo.IsEnabled)
                throw new InvalidOperationException($"\"{texto}\" está desativado.");

            // A Button is clicked directly; a Tile is tapped through its TapGestureRecognizer,
            // which raises the Tile's Tapped.
            if (alvo is Button botao)
                ((IButtonController)botao).SendClicked();
            else
                foreach (var toque in alvo.GestureRecognizers.OfType<TapGestureRecognizer>())
                    toque.SendTapped(alvo);
        }

        /// <summary>
        /// Taps the field, which focuses it, then types the text in it.
        /// </summary>
        static void Escrever(View campo, string texto)
        {
            // The field may be an Entry or hold one, as an AutoComplete does; the first visible
            // Entry in it is used.
            var entry = Visiveis(campo, 0).Select(x => x.Item1).OfType<Entry>().FirstOrDefault()
                ?? throw new InvalidOperationException("Não é um campo de texto.");

            ((IElementController)entry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            // With no text the command only focuses the field, which is enough for an AutoComplete
            // with ShowListClicked to show its offers.
            if (texto != null)
                entry.Text = texto;
        }

        static void Ligar(Switch chave)
        {
            // Toggles: ligar on a switch that is already on turns it off.
            chave.IsToggled = !chave.IsToggled;
        }

        static void Escolher(Picker picker, string item)
        {
            // The item must match exactly, case included; otherwise the error lists the items.
            var indice = picker.Items.IndexOf(item);
            if (indice < 0)
                throw new InvalidOperationException($"{picker.Title} não tem \"{item}\": {string.Join(", ", picker.Items)}.");

            picker.SelectedIndex = indice;
        }
    }
}
