/*
 * Builds a set of weight-category tables, one per age group and sex, and shows them in the page's
 * list control whenever the page appears. Each table is an AppTabelaPeso object holding a title,
 * an age-range caption and an ordered list of rows. Each row is a nested Lista object pairing a
 * category name with a weight limit written as text. OnAppearing creates all twelve tables,
 * gathers them into one list in display order and assigns it as the ItemsSource of listTabela.
 * OnItemSelected clears the row selection, so the rows act as read-only display with no selected
 * state.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabelaPeso : ContentPage
    {
        /// <summary>
        /// Creates the page. No table data is built here; it is built in OnAppearing, so the list
        /// control stays empty until the page first appears.
        /// </summary>
        public TabelaPeso()
        {
            // Loads the page's XAML and assigns the named elements, including listTabela.
            // OnAppearing reads listTabela, so this call must stay ahead of any code that touches
            // that field.
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds every table from literals each time the page appears, so each return to the
        /// page gives the list control a new list of new objects. Any value changed at runtime on
        /// an earlier set of objects is replaced by the literals below.
        /// </summary>
        protected override void OnAppearing()
        {
            // Each table keeps its rows in ascending order of weight. Every row but the last is an
            // "ATÉ" (up to) limit, and the last row repeats the previous limit as an "ACIMA DE"
            // (above) threshold. Here SUPER PESADO ends at 35,0 and PESADÍSSIMO begins above 35,0.
            // A weight of exactly 35,0 therefore reads as SUPER PESADO.
            AppTabelaPeso pre = new AppTabelaPeso()
            {
                titulo = "PRÉ-MIRIM 1, 2 e 3 MASCULINO/FEMININO",
                idade = "(4, 5 e 6 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // Weights are display strings that use a comma as the decimal mark.
                        // Nothing here parses them, so they cannot be compared or sorted as
                        // numbers. Any code that needs numeric limits would have to parse these
                        // strings itself.
                        categoria = "PLUMA",
                        peso = "ATÉ 17,9"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 20,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 24,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 26,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 29,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 32,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 35,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 35,0"
                    }
                }
            };
            // Uses the same eight category names, in the same order, as the pre table. Only the
            // limits change: they run from 24,0 up to 42,3, and PESADÍSSIMO starts above 42,3.
            AppTabelaPeso mir = new AppTabelaPeso()
            {
                titulo = "MIRIM 1, 2 e 3 MASCULINO/FEMININO",
                idade = "(7, 8 e 9 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // The first limit of this group, 24,0, is equal to the LEVE limit of the
                        // younger group. Each table stands on its own, so a value in one table
                        // does not depend on the values in another.
                        categoria = "PLUMA",
                        peso = "ATÉ 24,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 27,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 30,2"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 33,2"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 36,2"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 39,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 42,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 42,3"
                    }
                }
            };
            // From this group onward each table has nine rows instead of eight, because GALO is
            // added as the lightest category. Code that expects a fixed row count per table would
            // break on this difference.
            AppTabelaPeso inf = new AppTabelaPeso()
            {
                titulo = "INFANTIL 1, 2 e 3 MASCULINO/FEMININO",
                idade = "(10, 11 e 12 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // GALO comes before PLUMA here. The category names therefore do not sit at
                        // the same position in every table: PLUMA is the first row in the two
                        // youngest groups and the second row from this group onward.
                        categoria = "GALO",
                        peso = "ATÉ 32,2"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 36,2"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 40,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 44,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 48,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 52,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 56,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 60,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 60,5"
                    }
                }
            };
            // Its limits, from 44,3 up to 73,0, are the same as those of the JUVENIL FEMININO
            // table below. The two are still built as separate objects, so a change to one does
            // not change the other.
            AppTabelaPeso inf_juv = new AppTabelaPeso()
            {
                titulo = "INFANTO JUVENIL 1, 2 e 3 MASCULINO/FEMININO",
                idade = "(13, 14 e 15 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // GALO at 44,3 matches the LEVE limit of the INFANTIL table. Values can
                        // repeat across tables, and they are never taken from one table to build
                        // another.
                        categoria = "GALO",
                        peso = "ATÉ 44,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 48,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 52,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 56,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 60,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 65,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 69,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 73,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 73,0"
                    }
                }
            };
            // From this group on, the tables are split by sex. This is the male table for ages 16
            // and 17. Its limits run from 53,5 up to 89,3, above those of the female table for the
            // same ages.
            AppTabelaPeso jov_m = new AppTabelaPeso()
            {
                titulo = "JUVENIL 1 e 2 MASCULINO",
                idade = "(16 e 17 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // The male GALO limit of 53,5 is equal to the female PLUMA limit in the
                        // adult table. Limits shared across tables are only coincident literals.
                        categoria = "GALO",
                        peso = "ATÉ 53,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 58,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 64,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 69,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 74,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 79,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 84,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 89,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 89,3"
                    }
                }
            };
            // Shares its age caption with jov_m. Only the title tells the two tables apart when
            // they are shown. Its rows repeat the INFANTO JUVENIL limits exactly.
            AppTabelaPeso jov_f = new AppTabelaPeso()
            {
                titulo = "JUVENIL 1 e 2 FEMININO",
                idade = "(16 e 17 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // Starts at the same 44,3 as the INFANTO JUVENIL table. To change a limit
                        // for both groups, each literal has to be edited separately.
                        categoria = "GALO",
                        peso = "ATÉ 44,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 48,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 52,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 56,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 60,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 65,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 69,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 73,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 73,0"
                    }
                }
            };
            // The adult male limits, from 57,5 to 100,5 with PESADÍSSIMO above 100,5, are repeated
            // unchanged in both MASTER male tables.
            AppTabelaPeso adu_m = new AppTabelaPeso()
            {
                titulo = "ADULTO MASCULINO",
                idade = "(18 a 29 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // The same nine-row sequence, from GALO 57,5 through PESADÍSSIMO above
                        // 100,5, appears again in mas_m and mast_m.
                        categoria = "GALO",
                        peso = "ATÉ 57,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 64,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 70,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 76,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 82,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 88,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 94,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 100,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 100,5"
                    }
                }
            };
            // The adult female limits, from 48,5 to 84,3, are repeated unchanged in both MASTER
            // female tables.
            AppTabelaPeso adu_f = new AppTabelaPeso()
            {
                titulo = "ADULTO FEMININO",
                idade = "(18 a 29 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // GALO 48,5 is the lightest female limit in all three female tables for
                        // ages 18 and up.
                        categoria = "GALO",
                        peso = "ATÉ 48,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 53,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 58,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 64,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 69,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 74,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 79,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 84,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 84,3"
                    }
                }
            };
            // Uses the same rows as adu_m, and only the title and the age caption (30 to 40)
            // differ. The age captions of the tables do not overlap.
            AppTabelaPeso mas_m = new AppTabelaPeso()
            {
                titulo = "MASTER 1 e 2 MASCULINO",
                idade = "(30 a 40 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // This row matches the first row of adu_m. Every row of this table matches
                        // the row in the same position in adu_m.
                        categoria = "GALO",
                        peso = "ATÉ 57,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 64,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 70,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 76,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 82,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 88,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 94,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 100,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 100,5"
                    }
                }
            };
            // Uses the same rows as adu_f, with the title and the 30 to 40 age caption changed.
            AppTabelaPeso mas_f = new AppTabelaPeso()
            {
                titulo = "MASTER 1 e 2 FEMININO",
                idade = "(30 a 40 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // This row matches the first row of adu_f. Every row of this table matches
                        // the row in the same position in adu_f.
                        categoria = "GALO",
                        peso = "ATÉ 48,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 53,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 58,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 64,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 69,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 74,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 79,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 84,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 84,3"
                    }
                }
            };
            // The older male MASTER band, ages 41 to 50. Its rows are the same as adu_m and mas_m.
            AppTabelaPeso mast_m = new AppTabelaPeso()
            {
                titulo = "MASTER 3 e 4 MASCULINO",
                idade = "(41 a 50 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // This row matches the first row of adu_m and mas_m. The three male tables
                        // for ages 18 and up repeat the same limits.
                        categoria = "GALO",
                        peso = "ATÉ 57,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 64,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 70,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 76,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 82,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 88,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 94,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 100,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 100,5"
                    }
                }
            };
            // The older female MASTER band, ages 41 to 50. Its rows are the same as adu_f and
            // mas_f.
            AppTabelaPeso mast_f = new AppTabelaPeso()
            {
                titulo = "MASTER 3 e 4 FEMININO",
                idade = "(41 a 50 anos)",
                lista = new List<AppTabelaPeso.Lista>()
                {
                    new AppTabelaPeso.Lista {
                        // This row matches the first row of adu_f and mas_f. The three female
                        // tables for ages 18 and up repeat the same limits.
                        categoria = "GALO",
                        peso = "ATÉ 48,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PLUMA",
                        peso = "ATÉ 53,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PENA",
                        peso = "ATÉ 58,5"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "LEVE",
                        peso = "ATÉ 64,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MÉDIO",
                        peso = "ATÉ 69,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "MEIO PESADO",
                        peso = "ATÉ 74,0"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADO",
                        peso = "ATÉ 79,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "SUPER PESADO",
                        peso = "ATÉ 84,3"
                    },
                    new AppTabelaPeso.Lista {
                        categoria = "PESADÍSSIMO",
                        peso = "ACIMA DE 84,3"
                    }
                }
            };
            // The order of this list is the order in which the tables are shown: from youngest to
            // oldest, with male before female within each age band. A table built above but left
            // out of this list is never shown. Twelve tables are listed, one for each variable
            // built above.
            List<AppTabelaPeso> infoList = new List<AppTabelaPeso>() {pre, mir, inf, inf_juv, jov_m, jov_f, adu_m, adu_f, mas_m, mas_f, mast_m, mast_f};

            // Assigning ItemsSource replaces whatever list the previous OnAppearing call bound. A
            // plain List<T> raises no change notifications, so adding items to infoList after this
            // line would not update what is shown.
            listTabela.ItemsSource = infoList;
           
            // Runs the base page's appearing logic after the data is bound, so the list already
            // has its items when the base call runs.
            base.OnAppearing();
        }
        
        /// <summary>
        /// Sets the selection back to null whenever a row is selected, so no row stays highlighted.
        /// The sender is cast to ListView, so this handler would throw an InvalidCastException if
        /// it were attached to a different control. Clearing the selection changes SelectedItem
        /// again. If that raises this handler a second time, the handler only assigns null, so it
        /// needs no null check.
        /// </summary>
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null; // un-select the row
        }

        /// <summary>
        /// A data holder for one table, with a title, an age caption and its rows. Its property
        /// names are the ones a binding would have to use to reach these values.
        /// </summary>
        public class AppTabelaPeso
        {
            /// <summary>
            /// The table heading text, for example the age group together with the sex.
            /// </summary>
            public string titulo { get; set; }
            /// <summary>
            /// The age range as display text inside parentheses. It is never parsed into numbers.
            /// </summary>
            public string idade { get; set; }
            /// <summary>
            /// The table rows in display order. The object initializers in OnAppearing replace this
            /// list with a new one instead of adding to the default list.
            /// </summary>
            public List<Lista> lista { get; set; }
            /// <summary>
            /// Starts every instance with an empty row list, so code that reads lista on an object
            /// built without an initializer gets an empty list rather than null, unless a caller
            /// later sets it to null.
            /// </summary>
            public AppTabelaPeso()
            {
                // This default list is thrown away whenever an object initializer assigns lista,
                // as every table in OnAppearing does.
                lista = new List<Lista>();
            }
            /// <summary>
            /// One row of a table: a category name paired with its weight limit.
            /// </summary>
            public class Lista
            {
                /// <summary>
                /// The category name, such as GALO or PESADÍSSIMO. The same name can appear in many
                /// tables, each time with a different limit.
                /// </summary>
                public string categoria { get; set; }
                /// <summary>
                /// The limit as display text, either "ATÉ" followed by an upper bound or "ACIMA DE"
                /// followed by the previous bound for the heaviest row.
                /// </summary>
                public string peso { get; set; }
            }
        }
    }
}
