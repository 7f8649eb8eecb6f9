using System;
using Xamarin.Forms;

namespace MELROREX.Components
{
    /// <summary>
    /// Menu tile: the image above the text on a Color background. Tapped is raised with the tile as sender.
    /// </summary>
    public class Tile : ContentView
    {
        readonly Xamarin.Forms.Image imagem = new Xamarin.Forms.Image { HeightRequest = 48, Aspect = Aspect.AspectFit };
        readonly Label texto = new Label { TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center };
        string image;

        public event EventHandler Tapped;

        public Tile()
        {
            Padding = 16;
            Content = new StackLayout { Spacing = 8, Children = { imagem, texto } };

            var toque = new TapGestureRecognizer();
            toque.Tapped += (s, e) => Tapped?.Invoke(this, e);
            GestureRecognizers.Add(toque);
        }

        public string Text
        {
            get { return texto.Text; }
            set { texto.Text = value; }
        }

        public Color Color
        {
            get { return BackgroundColor; }
            set { BackgroundColor = value; }
        }

        /// <summary>
        /// Name of the image resource, such as "ic_eventos".
        /// </summary>
        public string Image
        {
            get { return image; }
            set
            {
                image = value;
                imagem.Source = value;
            }
        }
    }
}
