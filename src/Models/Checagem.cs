/*
 * Groups athletes for check-in by sex, category and belt, using a nested lightweight Atleta type
 * that is separate from Models.Atleta. APPChecagem takes lists of this nested type.
 */
using System.Collections.Generic;

namespace MELROREX.Models
{
    public class Checagem
    {
        public int id { get; set; }
        public int faixa_id { get; set; }
        public string sexo { get; set; }
        public string categoria { get; set; }
        public string faixa { get; set; }
        public List<Atleta> atletas { get; set; }
        public class Atleta
        {
            public int id { get; set; }
            public string nome { get; set; }
            public string peso { get; set; }
            public string equipe { get; set; }
            public int absoluto { get; set; }
        }
        /// <summary>
        /// Starting atletas as an empty list lets callers add entries straight away without a null
        /// check.
        /// </summary>
        public Checagem()
        {
            this.atletas = new List<Atleta>();
        }
    }
}
