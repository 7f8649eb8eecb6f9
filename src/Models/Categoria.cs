/*
 * A category that owns its belt and weight lists; the constructor starts both as empty lists, so
 * callers can iterate or add without null checks.
 */
using System.Collections.Generic;

namespace MELROREX.Models
{
    public class Categoria
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public virtual List<Faixa> Faixas { get; set; }
        public virtual List<Peso> Pesos { get; set; }
        public Categoria()
        {
            this.Faixas = new List<Faixa>();
            this.Pesos = new List<Peso>();
        }
    }
}
