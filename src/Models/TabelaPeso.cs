/*
 * Root of the weight table hierarchy, which runs TabelaPeso to Sexo to Categoria to the Faixa and
 * Peso lists. It also holds ids for the absolute category and belt for each sex, plus the event's
 * name and type. Sexos starts empty.
 */
using System.Collections.Generic;

namespace MELROREX.Models
{
    public class TabelaPeso
    {
        public int Id { get; set; }
        public int ReferenciaId { get; set; }
        public int CategoriaAbsolutoMasculino { get; set; }
        public int CategoriaAbsolutoFeminino { get; set; }
        public int FaixaAbsolutoMasculino { get; set; }
        public int FaixaAbsolutoFeminino { get; set; }
        public string NomeEvento { get; set; }
        public int TipoEvento { get; set; }
        public virtual List<Sexo> Sexos { get; set; }
        public TabelaPeso()
        {
            this.Sexos = new List<Sexo>();
        }
    }
}
