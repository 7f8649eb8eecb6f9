/*
 * Checks the app's rules through their public entry points: the input checks in Utilidades, the
 * masking and cutting done by EntryBehavior when an Entry's Text is set, the offer list of
 * AutoComplete as focus, typing and clicks drive it, and the titles, ages and colours computed by
 * the APPChecagem and Ranking groups. Each case sets one input and compares the visible result.
 */
using System.Collections.Generic;
using System.Linq;
using MELROREX.Components;
using MELROREX.Host;
using MELROREX.Models;
using MELROREX.Utils;
using Xamarin.Forms;
using Xunit;

namespace MELROREX.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the input checks, the masks and offers of the components, and the titles and
    /// colours of the check-in and ranking groups.
    /// </summary>
    public class Regras
    {
        /// <summary>
        /// xUnit builds a new instance for every test case, so each case runs after a Plataforma
        /// has been created.
        /// </summary>
        public Regras()
        {
            new Plataforma();
        }

        /// <summary>
        /// The CPF cases follow the standard check-digit rule: for 529982247 the weighted sum with
        /// weights 10 to 2 is 295, 295 mod 11 is 9, and 11 minus 9 gives 2; with weights 11 to 2
        /// over 5299822472 the sum is 347, remainder 6, giving 5. Punctuated or lettered text
        /// fails, so only eleven bare digits pass.
        /// </summary>
        [Theory]
        [InlineData("52998224725", true)]
        [InlineData("12345678909", true)]
        [InlineData("52998224735", false)]
        [InlineData("52998224724", false)]
        [InlineData("529.982.247-25", false)]
        [InlineData("5299822472a", false)]
        [InlineData(" ", false)]
        [InlineData(null, false)]
        public void CPFValido_confere_os_digitos_verificadores(string cpf, bool valido)
        {
            Assert.Equal(valido, Utilidades.CPFValido(cpf));
        }

        /// <summary>
        /// Only a two-digit day and month and a four-digit year pass, and an impossible day such as
        /// 31 February fails.
        /// </summary>
        [Theory]
        [InlineData("20/04/1995", true)]
        [InlineData("1/2/2000", false)]
        [InlineData("31/02/2000", false)]
        [InlineData("2000-02-01", false)]
        [InlineData(null, false)]
        public void DataValida_aceita_so_dd_MM_yyyy(string data, bool valida)
        {
            Assert.Equal(valida, Utilidades.DataValida(data));
        }

        [Theory]
        [InlineData("luiza@exemplo.example", true)]
        [InlineData("luiza.exemplo.example", false)]
        [InlineData("@exemplo", false)]
        [InlineData(" ", false)]
        public void EmailValido_pede_texto_antes_e_depois_da_arroba(string email, bool valido)
        {
            Assert.Equal(valido, Utilidades.EmailValido(email));
        }

        [Theory]
        [InlineData(EntryType.Numeric, 11, "529.982.247-2599", "52998224725")]
        [InlineData(EntryType.Date, 0, "20041995", "20/04/1995")]
        [InlineData(EntryType.Date, 0, "20/0", "20/0")]
        [InlineData(EntryType.Date, 0, "2004199512", "20/04/1995")]
        [InlineData(EntryType.Telephone, 0, "4133334444", "(41) 3333-4444")]
        [InlineData(EntryType.Telephone, 0, "41999998888", "(41) 99999-8888")]
        [InlineData(EntryType.Telephone, 0, "4", "(4")]
        [InlineData(EntryType.None, 11, "41 99999-8888", "41 99999-88")]
        public void EntryBehavior_mascara_e_corta_o_texto(EntryType tipo, int maximo, string digitado, string esperado)
        {
            // Setting Text runs the behavior, which writes the masked text back into the same
            // Entry.
            var entry = new Entry();
            entry.Behaviors.Add(new EntryBehavior { Type = tipo, MaxLength = maximo });

            entry.Text = digitado;

            Assert.Equal(esperado, entry.Text);
        }

        [Fact]
        public void AutoComplete_oferece_ate_ShowMaxItems_dos_itens_que_contem_o_texto()
        {
            // "529.982.247-2599" keeps its 13 digits and is cut to the first 11. Date input gets
            // slashes after the second and fourth digits and drops digits past eight. A phone
            // number gets a four-digit prefix for ten digits and five for eleven. With None the
            // text is only cut to 11 characters.
            var campo = new AutoComplete { ShowListClicked = true, ShowMaxItems = 2, ItemsSource = new[] { "Academia Alfa", "Equipe Beta", "Gama Team", "Alfa Jr" } };
            var entry = campo.Children.OfType<Entry>().Single();
            // Ofertas reads the children again on every call, so each check sees the buttons as
            // they are after the last change.
            List<Button> Ofertas() => campo.Children.OfType<StackLayout>().Single().Children.Cast<Button>().ToList();

            Assert.Empty(Ofertas());
            ((IElementController)entry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            Assert.Equal(new[] { "Academia Alfa", "Equipe Beta" }, Ofertas().Select(x => x.Text));

            // The match is a case-insensitive substring test: "ALF" finds "Academia Alfa" and
            // "Alfa Jr" but not "Gama Team".
            entry.Text = "ALF";
            Assert.Equal(new[] { "Academia Alfa", "Alfa Jr" }, Ofertas().Select(x => x.Text));

            ((IButtonController)Ofertas()[1]).SendClicked();
            Assert.Equal("Alfa Jr", campo.Text);
            Assert.Empty(Ofertas());

            entry.Text = "Zeta";
            Assert.Empty(Ofertas());
        }

        [Theory]
        [InlineData("azul", false, "MASCULINO ADULTO\r\nAZUL", "#337AB7", "#FFFFFF")]
        [InlineData("Colorida / Branca", true, "MASCULINO ADULTO\r\nCOLORIDA / BRANCA ABSOLUTO", "#FFFFFF", "#000000")]
        [InlineData("verde", false, "MASCULINO ADULTO\r\nVERDE", null, null)]
        public void APPChecagem_titulo_e_cores_da_faixa(string faixa, bool absoluto, string titulo, string corFaixa, string corTitulo)
        {
            // The title is sex and category upper-cased, a line break, then the belt, with "
            // ABSOLUTO" added when the flag is set. A belt with no colour, such as "verde" here,
            // leaves both colours null.
            var grupo = new APPChecagem("masculino", "adulto", faixa, new List<Checagem.Atleta>(), absoluto);

            Assert.Equal((titulo, corFaixa, corTitulo), (grupo.titulo, grupo.cor_faixa, grupo.cor_titulo));
        }

        [Theory]
        [InlineData("Master 1, 2 e 3", "Preta", "MASCULINO MASTER 1, 2 E 3 PRETA - LEVE", "(30 a 45 anos)", "#000000", "#FFFFFF")]
        [InlineData("Pré-Mirim 1, 2 e 3", "Roxa", "MASCULINO PRÉ-MIRIM 1, 2 E 3 ROXA - LEVE", "(4, 5 e 6 anos)", "#7033B7", "#FFFFFF")]
        [InlineData("Sênior", "Verde", "MASCULINO SÊNIOR VERDE - LEVE", null, "#FFFFFF", "#000000")]
        public void Ranking_titulo_idade_e_cores_da_faixa(string categoria, string faixa, string titulo, string idade, string corFaixa, string corTitulo)
        {
            // Titulo joins sex, category, belt and " - " weight in upper case, keeping accents.
            // Idade gives an age range for grouped categories and null for "Sênior".
            var grupo = new Ranking { sexo = "Masculino", categoria = categoria, faixa = faixa, peso = "Leve" };

            Assert.Equal((titulo, idade, corFaixa, corTitulo), (grupo.Titulo, grupo.Idade, grupo.cor_faixa, grupo.cor_titulo));
        }
    }
}
