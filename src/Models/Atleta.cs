/*
 * Holds an athlete's registration for an event: display names for sex, category, belt and weight
 * beside their numeric ids, plus team and contact data, a payment link, status fields and ranking
 * points. The constructor sets default status, type and ranking values, so a new instance starts
 * from those rather than from the int zero defaults.
 */
namespace MELROREX.Models
{
    public class Atleta
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string SexoNome { get; set; }
        public string CategoriaNome { get; set; }
        public string FaixaNome { get; set; }
        public string PesoNome { get; set; }
        public int Absoluto { get; set; }
        public string Equipe { get; set; }
        public string Professor { get; set; }
        public string Celular { get; set; }
        public string Email { get; set; }
        public string PagamentoUrl { get; set; }
        public int Status { get; set; }
        public string StatusDescricao { get; set; }
        public string Observacao { get; set; }
        public int TipoInscricao { get; set; }
        public int TipoEvento { get; set; }
        public string NumeroRegistro { get; set; }
        public int Pontos { get; set; }
        public int StatusPontos { get; set; }
        public int StatusRanking { get; set; }
        public int VisivelRanking { get; set; }
        public int ReferenciaId { get; set; }
        public int TabelaPesoId { get; set; }
        public int EventoId { get; set; }
        public int SexoId { get; set; }
        public int CategoriaId { get; set; }
        public int FaixaId { get; set; }
        public int PesoId { get; set; }
        /// <summary>
        /// Status 0 is paired with the description "PENDENTE", so code that changes Status must
        /// keep StatusDescricao in step. TipoEvento and VisivelRanking start at 1, and the other
        /// numeric fields stay 0.
        /// </summary>
        public Atleta()
        {
            this.Status = 0;
            this.StatusDescricao = "PENDENTE";
            this.TipoInscricao = 0;
            this.TipoEvento = 1;
            this.Pontos = 0;
            this.StatusPontos = 0;
            this.StatusRanking = 0;
            this.VisivelRanking = 1;
        }
    }
}
