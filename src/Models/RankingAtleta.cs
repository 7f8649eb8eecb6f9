/*
 * Holds one ranking group of athletes, keyed by sex, category, belt and weight, and derives
 * display text from those fields: an uppercase title, an age-range label for known categories, and
 * a pair of hex color strings for the belt and the title text. Atleta rows sit in a list that
 * starts empty. RankingEquipe carries per-team counts and points split into Iniciante and Graduada
 * totals.
 */
using System;
using System.Collections.Generic;

namespace MELROREX.Models
{
    public class RankingAtleta
    {
        /// <summary>
        /// The list is created here so callers can add athletes without a null check, though the
        /// setter can still replace it with null.
        /// </summary>
        public RankingAtleta()
        {
            this.atletas = new List<Atleta>();
        }

        public int categoria_id { get; set; }
        public int faixa_id { get; set; }

        public string sexo { get; set; }
        public string categoria { get; set; }
        public string faixa { get; set; }
        public string peso { get; set; }

        public List<Atleta> atletas { get; set; }

        /// <summary>
        /// Null parts are concatenated as empty text. For example, sexo "Masculino", categoria
        /// "Adulto", faixa "Azul" and peso "Leve" give "MASCULINO ADULTO AZUL - LEVE".
        /// </summary>
        public string Titulo { get { return (sexo + " " + categoria + " " + faixa + " - " + peso).ToUpper(); } }

        public string Idade
        {
            get
            {
                // Matching uses the uppercased name, so "Adulto" hits the ADULTO case. Unknown
                // names return null, and categoria must be non-null before this is read because
                // ToUpper is called on it.
                switch (this.categoria.ToUpper())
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
                // Belt names are matched case-insensitively through ToLower, and any unlisted belt
                // falls back to the same value as "colorida / branca".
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
                // Pairs with cor_faixa: for every listed belt and for the default, the title color
                // returned here differs from that belt's color.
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
        }
    }

    public class RankingEquipe
    {
        public String Nome { get; set; }
        public int Iniciante { get; set; }
        public int Graduada { get; set; }

        public int PontosIniciante { get; set; }
        public int PontosGraduada { get; set; }
    }
}
