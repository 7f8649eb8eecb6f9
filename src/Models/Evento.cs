/*
 * Describes an event: its location, three dates, long-text sections for the event page, whether
 * brackets are released, and the weight table it uses, stored both as TabelaPesoId and as a
 * navigation property.
 */
using System;

namespace MELROREX.Models
{
    public class Evento
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Local { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public int Tipo { get; set; }
        public DateTime DataAcontecimento { get; set; }
        public DateTime DataLimiteInscricao { get; set; }
        public DateTime DataChecagem { get; set; }
        public string SobreDescricao { get; set; }
        public string PagamentoDescricao { get; set; }
        public string PesagemDescricao { get; set; }
        public string PremiacaoDescricao { get; set; }
        public string DireitosImagemDescricao { get; set; }
        public string IntegridadeFisicaDescricao { get; set; }
        public string CronogramaDescricao { get; set; }
        public bool ChavesLiberadas { get; set; }
        public int ReferenciaId { get; set; }
        public int TabelaPesoId { get; set; }
        public virtual TabelaPeso TabelaPeso { get; set; }
        /// <summary>
        /// Tipo defaults to 1, the same value Atleta gives TipoEvento. Every other field keeps its
        /// type default until it is set.
        /// </summary>
        public Evento()
        {
            this.Tipo = 1;
        }
    }
}
