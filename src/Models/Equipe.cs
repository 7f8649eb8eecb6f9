/*
 * Holds a team's name, separate int counters and point totals for the beginner and graduated
 * groups, a ranking status and a reference id.
 */
namespace MELROREX.Models
{
    public class Equipe
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public int Iniciante { get; set; }
        public int Graduada { get; set; }
        public int PontosIniciante { get; set; }
        public int PontosGraduada { get; set; }
        public int StatusRanking { get; set; }
        public int ReferenciaId { get; set; }
    }
}
