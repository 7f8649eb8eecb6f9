/*
 * Holds a federation member's personal, contact and registration data, the sex, category, belt and
 * weight names with their ids, and photo and payment links.
 */
using System;

namespace MELROREX.Models
{
    public class Filiado
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Rg { get; set; }
        public string Cpf { get; set; }
        public DateTime DataNascimento { get; set; }
        public string Email { get; set; }
        public string Endereco { get; set; }
        public string Telefone { get; set; }
        public string Celular { get; set; }
        public string SexoNome { get; set; }
        public string CategoriaNome { get; set; }
        public string FaixaNome { get; set; }
        public string PesoNome { get; set; }
        public string Equipe { get; set; }
        public string Professor { get; set; }
        public string NumeroRegistro { get; set; }
        public string FotoUrl { get; set; }
        public string PagamentoUrl { get; set; }
        public int ReferenciaId { get; set; }
        public int TabelaPesoId { get; set; }
        public int SexoId { get; set; }
        public int CategoriaId { get; set; }
        public int FaixaId { get; set; }
        public int PesoId { get; set; }
        /// <summary>
        /// This value is not stored. Each read returns the current year from the device clock as a
        /// string, so it changes when the year rolls over.
        /// </summary>
        public string Validade {
            get
            {
                return DateTime.Now.Year.ToString();
            }
        }
    }
}
