/*
 * Builds a display-ready check-in group from a sex, category, belt name and a list of
 * Checagem.Atleta entries. The constructor works out the belt color, the title color and a
 * combined upper-case title once, and exposes them as settable properties.
 */
using System;
using System.Collections.Generic;

namespace MELROREX.Models
{
    public class APPChecagem
    {
        public APPChecagem(string sexo, string categoria, string faixa, List<Checagem.Atleta> atletas, bool absoluto = false)
        {
            // Matching ignores case because of ToLower. A null faixa throws, and a belt name
            // outside the five cases leaves both colors null.
            switch(faixa.ToLower())
            {
                case "colorida / branca":
                    this.cor_faixa = "#FFFFFF";
                    this.cor_titulo = "#000000";
                    break;
                case "azul":
                    this.cor_faixa = "#337AB7";
                    this.cor_titulo = "#FFFFFF";
                    break;
                case "roxa":
                    this.cor_faixa = "#7033B7";
                    this.cor_titulo = "#FFFFFF";
                    break;
                case "marrom":
                    this.cor_faixa = "#5C4033";
                    this.cor_titulo = "#FFFFFF";
                    break;
                case "preta":
                    this.cor_faixa = "#000000";
                    this.cor_titulo = "#FFFFFF";
                    break;
            }
            // For example, sexo "Masculino", categoria "Adulto", faixa "Azul" and absoluto true
            // give "MASCULINO ADULTO", then a CRLF line break, then "AZUL ABSOLUTO".
            this.titulo = (sexo + " " + categoria + "\r\n" + faixa).ToUpper();
            if(absoluto)
            {
                this.titulo += " ABSOLUTO";
            }
            this.atletas = atletas;
        }
        public string cor_faixa { get; set; }
        public string cor_titulo { get; set; }
        public string titulo { get; set; }
        public List<Checagem.Atleta> atletas { get; set; }
    }
}
