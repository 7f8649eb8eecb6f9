/*
 * Shows a small title above a bold value, stacked with no spacing between them; the value can be
 * bound, while the title is set plainly.
 */
using Xamarin.Forms;

namespace MELROREX.Components
{
    /// <summary>
    /// A value with its title shown small above it.
    /// </summary>
    public class TitleLabel : StackLayout
    {
        /// <summary>
        /// When Text changes, through a binding or the setter, propertyChanged copies the new value
        /// into the bold label that shows it; the getter reads the bindable value, not the label.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(TitleLabel), propertyChanged: (b, antigo, novo) => ((TitleLabel)b).texto.Text = (string)novo);

        readonly Label titulo = new Label { TextColor = Color.Black, FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
        readonly Label texto = new Label { TextColor = Color.Black, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), FontAttributes = FontAttributes.Bold };

        public TitleLabel()
        {
            Spacing = 0;
            Children.Add(titulo);
            Children.Add(texto);
        }

        public string Title
        {
            get { return titulo.Text; }
            set { titulo.Text = value; }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
