/*
 * Flattened event data for Xamarin.Forms list items. Its read-only properties are computed on each
 * read, so bindings get ready-made values: city and state joined, a full image URL, the button's
 * font attributes and a date-and-place line.
 */
using System;
using Xamarin.Forms;

namespace MELROREX.Models
{
    public class EventoView
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Local { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public int Tipo { get; set; }
        public string ImagemUrlWeb { get; set; }
        public DateTime DataAcontecimento { get; set; }
        public int ReferenciaId { get; set; }
        public int TabelaPesoId { get; set; }
        public bool BotaoAtivo { get; set; }
        public string BotaoTexto { get; set; }
        public bool BotaoFonteItalico { get; set; }
        public string CidadeUF
        {
            get
            {
                return this.Cidade + " - " + this.Uf;
            }
        }
        public string Url
        {
            get
            {
                // The stored ImagemUrlWeb is appended to a fixed base path exactly as it is, with
                // no slash trimming.
                return "https://www.eventos.example/files//" + this.ImagemUrlWeb;
            }
        }
        public FontAttributes FonteItalico
        {
            get
            {
                // Maps the bool flag onto Xamarin.Forms FontAttributes, so XAML can bind to it
                // directly without a converter.
                if(!this.BotaoFonteItalico)
                {
                    return FontAttributes.None;
                }
                else
                {
                    return FontAttributes.Italic;
                }
            }
        }
        public string DataCidadeUF
        {
            get
            {
                // In this custom format, "/" is replaced by the current culture's date separator.
                // The word "em" sits between the date and the city.
                return string.Format("{0:dd/MM/yyyy} em {1}, {2}", this.DataAcontecimento, this.Cidade, this.Uf);
            }
        }
    }
}
