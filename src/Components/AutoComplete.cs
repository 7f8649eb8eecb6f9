using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace MELROREX.Components
{
    /// <summary>
    /// An Entry that offers, as the user types, up to ShowMaxItems of the items that contain the typed text,
    /// ignoring case; with ShowListClicked, tapping the empty field offers them before anything is typed. Choosing
    /// an offer puts it in Text; a text that is not in the list can still be typed.
    /// </summary>
    public class AutoComplete : StackLayout
    {
        readonly Entry entry = new Entry { TextColor = Color.Black, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)) };
        readonly StackLayout opcoes = new StackLayout { Spacing = 0 };

        public AutoComplete()
        {
            Spacing = 0;
            Children.Add(entry);
            Children.Add(opcoes);

            entry.TextChanged += (s, e) => Oferecer();
            entry.Focused += (s, e) => Oferecer();
            entry.Unfocused += (s, e) => opcoes.Children.Clear();
        }

        public string Placeholder
        {
            get { return entry.Placeholder; }
            set { entry.Placeholder = value; }
        }

        public bool ShowListClicked { get; set; }

        public int ShowMaxItems { get; set; }

        public IEnumerable<string> ItemsSource { get; set; }

        public string Text
        {
            get { return entry.Text; }
            set { entry.Text = value; }
        }

        void Oferecer()
        {
            opcoes.Children.Clear();

            var texto = entry.Text ?? "";
            if (ItemsSource == null || (texto.Length == 0 && !(ShowListClicked && entry.IsFocused)))
                return;

            foreach (var item in ItemsSource.Where(x => x.ToLower().Contains(texto.ToLower())).Take(ShowMaxItems))
            {
                var opcao = new Button { Text = item, TextColor = Color.Black, BackgroundColor = Color.White };
                opcao.Clicked += (s, e) =>
                {
                    Text = item;
                    opcoes.Children.Clear();
                };
                opcoes.Children.Add(opcao);
            }
        }
    }
}
