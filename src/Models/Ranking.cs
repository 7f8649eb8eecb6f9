/*
 * Groups ranked athletes for one sex, category, belt and weight, and derives display values from
 * those strings. It produces an upper-case title, an age-range label for known categories, and two
 * hex colors, one for the belt background and one for the title text. The nested Atleta carries
 * each athlete's points and ranking flags. Every derived property is recomputed on each read, so
 * changing categoria or faixa updates them at once.
 */
using System;
using System.Collections.Generic;

namespace MELROREX.Models
{
    public class Ranking
    {
        public int categoria_id { get; set; }
        public int faixa_id { get; set; }
        public string sexo { get; set; }
        public string categoria { get; set; }
        public string faixa { get; set; }
        public string peso { get; set; }
        public List<Atleta> atletas { get; set; }
        public string Titulo
        {
            get
            {
                // For example, sexo "Feminino", categoria "Adulto", faixa "Roxa" and peso "Leve"
                // give "FEMININO ADULTO ROXA - LEVE".
                return (this.sexo + " " + this.categoria + " " + this.faixa + " - " + this.peso).ToUpper();
            }
        }
        public string Idade
        {
            get
            {
                // The comparison uses the upper-cased category name, so differences in case are
                // tolerated, but spacing, commas and accents must match exactly. An unknown
                // category returns null, and a null categoria throws.
                switch(this.categoria.ToUpper())
                {
                    case "PRÉ-MIRIM 1, 2 E 3":
                        return "(4, 5 e 6 anos)";
                    case "MIRIM 1, 2 E 3":
                        return "(7, 8 e 9 anos)";
                    case "INFANTIL 1, 2 E 3":
                        return "(10, 11 e 12 anos)";
                    case "INFANTO JUVENIL 1, 2 E 3":
                        return "(13, 14 e 15 anos)";
                    case "JUVENIL 1 E 2":
                        return "(16 e 17 anos)";
                    case "ADULTO":
                        return "(18 a 29 anos)";
                    case "MASTER 1, 2 E 3":
                        return "(30 a 45 anos)";
                    default:
                        return null;
                }
            }
        }
        public string cor_faixa
        {
            get
            {
                // Uses the same belt-to-color table as APPChecagem, except that an unknown belt
                // falls back to the first case's color instead of null. A null faixa throws.
                switch (this.faixa.ToLower())
                {
                    case "colorida / branca":
                        return "#FFFFFF";
                    case "azul":
                        return "#337AB7";
                    case "roxa":
                        return "#7033B7";
                    case "marrom":
                        return "#5C4033";
                    case "preta":
                        return "#000000";
                    default:
                        return "#FFFFFF";
                }
            }
        }
        public string cor_titulo
        {
            get
            {
                // Pairs with cor_faixa case by case. The default returns the same text color as
                // the "colorida / branca" case, so an unknown belt gets the same pair of colors as
                // that case.
                switch (this.faixa.ToLower())
                {
                    case "colorida / branca":
                        return "#000000";
                    case "azul":
                        return "#FFFFFF";
                    case "roxa":
                        return "#FFFFFF";
                    case "marrom":
                        return "#FFFFFF";
                    case "preta":
                        return "#FFFFFF";
                    default:
                        return "#000000";
                }
            }
        }
        /// <summary>
        /// Separate from Models.Atleta; inside Ranking, List&lt;Atleta&gt; refers to this nested
        /// type.
        /// </summary>
        public class Atleta
        {
            public int id { get; set; }
            public int peso_id { get; set; }
            public string nome { get; set; }
            public string peso { get; set; }
            public string equipe { get; set; }
            public int pontos { get; set; }
            public int status_pontos { get; set; }
            public int status_ranking { get; set; }
            public int visivel_ranking { get; set; }
            public Atleta() {

            }
        }
        /// <summary>
        /// atletas starts as an empty list rather than null.
        /// </summary>
        public Ranking()
        {
            this.atletas = new List<Atleta>();
        }
    }
}
