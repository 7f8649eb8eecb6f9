/*
 * A sex entry that owns its categories, sitting between TabelaPeso and Categoria in the hierarchy;
 * the list starts empty.
 */
using MELROREX.Models;
using System.Collections.Generic;

namespace MELROREX.Models
{
    public class Sexo
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public virtual List<Categoria> Categorias { get; set; }
        public Sexo()
        {
            this.Categorias = new List<Categoria>();
        }
    }
}
