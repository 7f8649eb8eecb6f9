// Stand-in for the servers the app calls, which cannot be had here: the federation's HTTP API (the hosts named
// api.*.example in the app) and the file storage of MELROREXClient. Its data is loaded at start from dados.json and
// kept in memory with what the app sends; uploaded files go to the folder melrorex-arquivos in the system's temp
// folder. Start it with: dotnet run --project stubs/Servidor --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Servidor
{
    public static class Programa
    {
        public static void Main(string[] args)
        {
            Criar(args, Dados()).Run();
        }

        public static JsonNode Dados()
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dados.json")));
        }

        /// <summary>
        /// The API over the data given, which it changes as the app sends registrations and members.
        /// </summary>
        public static WebApplication Criar(string[] args, JsonNode dados)
        {
            var app = WebApplication.Create(args);
            var arquivos = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "melrorex-arquivos")).FullName;

            JsonArray Lista(string nome) => dados[nome].AsArray();
            IEnumerable<JsonNode> Onde(string nome, string campo, int valor) => Lista(nome).Where(x => (int)x[campo] == valor);

            app.MapGet("v1/eventos/buscar_todos/", () => Lista("Eventos").Select(evento =>
            {
                bool aberto = (DateTime)evento["DataLimiteInscricao"] >= DateTime.Now;
                var view = evento.DeepClone();
                view["BotaoTexto"] = aberto ? "INSCRIÇÃO" : "INSCRIÇÕES ENCERRADAS";
                view["BotaoAtivo"] = aberto;
                view["BotaoFonteItalico"] = !aberto;
                return view;
            }));

            app.MapGet("v1/evento/buscar_evento/{id}", (int id) =>
                Onde("Eventos", "Id", id).FirstOrDefault() is JsonNode evento ? Results.Json(evento) : Results.NotFound());

            // Filiacao asks for "buscar_tabela_peso//0/", hence the catch-all; 0 is the active table.
            app.MapGet("v1/eventos/buscar_tabela_peso/{**evento_id}", (string evento_id) =>
            {
                int id = int.Parse(evento_id.Trim('/'));
                var tabela = id == 0
                    ? Lista("TabelasPeso").FirstOrDefault(x => (bool)x["Ativa"])
                    : Onde("Eventos", "Id", id).Select(e => Onde("TabelasPeso", "Id", (int)e["TabelaPesoId"]).FirstOrDefault()).FirstOrDefault();
                return tabela == null ? Results.NotFound() : Results.Json(tabela);
            });

            app.MapGet("v1/eventos/buscar_equipes/{referencia_id}", (int referencia_id) =>
                Onde("Equipes", "ReferenciaId", referencia_id).Select(x => (string)x["Nome"]));

            app.MapPost("v1/atletas/inscrever_atleta/{evento_id}", (int evento_id, JsonObject atleta) =>
            {
                if (!Onde("Eventos", "Id", evento_id).Any())
                    return false;

                atleta["Id"] = Lista("Inscricoes").Count + 1;
                atleta["EventoId"] = evento_id;
                Lista("Inscricoes").Add(atleta);
                return true;
            });

            app.MapGet("v1/evento/buscar_checagem/{evento_id}", (int evento_id) => Onde("Inscricoes", "EventoId", evento_id)
                .GroupBy(x => ((string)x["SexoNome"], (string)x["CategoriaNome"], (string)x["FaixaNome"]))
                .Select((grupo, i) => new JsonObject
                {
                    ["id"] = i + 1,
                    ["sexo"] = grupo.Key.Item1,
                    ["categoria"] = grupo.Key.Item2,
                    ["faixa"] = grupo.Key.Item3,
                    ["faixa_id"] = (int)grupo.First()["FaixaId"],
                    ["atletas"] = new JsonArray(grupo.Select(x => (JsonNode)new JsonObject
                    {
                        ["nome"] = (string)x["Nome"],
                        ["peso"] = (string)x["PesoNome"],
                        ["equipe"] = (string)x["Equipe"],
                        ["absoluto"] = (int)x["Absoluto"]
                    }).ToArray())
                }));

            app.MapGet("v1/ranking/buscar_equipes/", () => Lista("Equipes"));

            // One row an athlete of a division, with the points the federation scored and shows summed.
            app.MapGet("v1/ranking/buscar_atletas/", () => Lista("Inscricoes")
                .Where(x => (int)x["StatusRanking"] == 1 && (int)x["VisivelRanking"] == 1)
                .GroupBy(x => ((string)x["SexoNome"], (string)x["CategoriaNome"], (string)x["FaixaNome"], (string)x["PesoNome"]))
                .Select(grupo => new JsonObject
                {
                    ["categoria_id"] = (int)grupo.First()["CategoriaId"],
                    ["faixa_id"] = (int)grupo.First()["FaixaId"],
                    ["sexo"] = grupo.Key.Item1,
                    ["categoria"] = grupo.Key.Item2,
                    ["faixa"] = grupo.Key.Item3,
                    ["peso"] = grupo.Key.Item4,
                    ["atletas"] = new JsonArray(grupo.GroupBy(x => ((string)x["Nome"], (string)x["Equipe"])).Select(atleta => (JsonNode)new JsonObject
                    {
                        ["nome"] = atleta.Key.Item1,
                        ["equipe"] = atleta.Key.Item2,
                        ["peso"] = grupo.Key.Item4,
                        ["pontos"] = atleta.Sum(x => (int)x["Pontos"])
                    }).ToArray())
                }));

            app.MapPost("v1/filiacao/cadastrar_filiado/", (JsonObject filiado) =>
            {
                filiado["Id"] = Lista("Filiados").Count + 1;
                filiado["NumeroRegistro"] = null;
                Lista("Filiados").Add(filiado);
                return true;
            });

            // The approved member as Filiado; -2 while the member awaits approval; -1 when there is none.
            app.MapGet("v1/filiacao/buscar_filiado/{data}/{cpf}", (DateTime data, string cpf) =>
            {
                var filiado = Lista("Filiados").LastOrDefault(x => (string)x["Cpf"] == cpf && ((DateTime)x["DataNascimento"]).Date == data.Date);
                return filiado == null ? Results.Json(-1) : filiado["NumeroRegistro"] == null ? Results.Json(-2) : Results.Json(filiado);
            });

            app.MapPost("storage/upload/file/melrorex", async (HttpRequest request) =>
            {
                var arquivo = (await request.ReadFormAsync()).Files["file"];
                if (arquivo == null)
                    return Results.BadRequest();

                var nome = Guid.NewGuid().ToString("N") + Path.GetExtension(arquivo.FileName);
                using (var destino = File.Create(Path.Combine(arquivos, nome)))
                    await arquivo.CopyToAsync(destino);

                return Results.Json(new JsonObject { ["IsSuccess"] = true, ["FileUrl"] = $"{request.Scheme}://{request.Host}/arquivos/{nome}" });
            });

            app.MapGet("arquivos/{nome}", (string nome) => Results.File(Path.Combine(arquivos, Path.GetFileName(nome))));

            return app;
        }
    }
}
