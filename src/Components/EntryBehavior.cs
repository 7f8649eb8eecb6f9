using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace MELROREX.Components
{
    public enum EntryType
    {
        None,
        Numeric,
        Date,
        Telephone
    }

    /// <summary>
    /// Masks an Entry as its text changes: Numeric keeps digits only, Date writes them as dd/MM/yyyy and Telephone as
    /// (00) 0000-0000, or (00) 00000-0000 for eleven digits; then the text is cut to MaxLength (no limit when 0).
    /// </summary>
    public class EntryBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        public EntryType Type { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var texto = e.NewTextValue ?? "";
            var digitos = new string(texto.Where(c => c >= '0' && c <= '9').ToArray());

            switch (Type)
            {
                case EntryType.Numeric:
                    texto = digitos;
                    break;
                case EntryType.Date:
                    texto = Mascara(digitos, "00/00/0000");
                    break;
                case EntryType.Telephone:
                    texto = Mascara(digitos, digitos.Length > 10 ? "(00) 00000-0000" : "(00) 0000-0000");
                    break;
            }

            if (MaxLength > 0 && texto.Length > MaxLength)
                texto = texto.Substring(0, MaxLength);

            // Setting the same text again raises no change, so this ends there.
            ((Entry)sender).Text = texto;
        }

        /// <summary>
        /// Puts the digits in the places of the mask's zeros, up to the last digit; digits past the mask are dropped.
        /// </summary>
        static string Mascara(string digitos, string mascara)
        {
            var resultado = new StringBuilder();
            int i = 0;

            foreach (char c in mascara)
            {
                if (i == digitos.Length)
                    break;

                resultado.Append(c == '0' ? digitos[i++] : c);
            }

            return resultado.ToString();
        }
    }
}
