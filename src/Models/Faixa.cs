/*
 * A belt entry with an id and a name, listed under each Categoria.
 */
namespace MELROREX.Models
{
    public class Faixa
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public Faixa()
        {

        }
    }
}
