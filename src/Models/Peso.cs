/*
 * A weight division with an id and a name, listed under each Categoria.
 */
namespace MELROREX.Models
{
    public class Peso
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public Peso()
        {

        }
    }
}
