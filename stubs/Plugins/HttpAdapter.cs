// Stand-in for Jarvis.Connections.Http, the maker's own HTTP library, which no registry reachable here serves:
// the members the app calls, over HttpClient and Json.NET. When the environment variable MELROREX_API is set
// (for example http://127.0.0.1:5080/), it takes the place of every base address the app names.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Jarvis.Connections.Http
{
    public static class HttpAdapter
    {
        static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Sent with every request in the Authorization header.
        /// </summary>
        public static string Token { get; set; }

        /// <summary>
        /// The body of url + route, or null when the request fails or its status is not a success.
        /// </summary>
        public static Task<string> GetAsync(string url, string route)
        {
            return Enviar(HttpMethod.Get, url, route, null);
        }

        public static async Task<T> GetAsync<T>(string url, string route)
        {
            return Ler<T>(await GetAsync(url, route));
        }

        /// <summary>
        /// Posts body as JSON and reads the answer as T; default when the request fails.
        /// </summary>
        public static async Task<T> PostAsync<T>(string url, string route, object body)
        {
            return Ler<T>(await Enviar(HttpMethod.Post, url, route, body));
        }

        static async Task<string> Enviar(HttpMethod metodo, string url, string route, object body)
        {
            var request = new HttpRequestMessage(metodo, (Environment.GetEnvironmentVariable("MELROREX_API") ?? url) + route);
            request.Headers.TryAddWithoutValidation("Authorization", Token);

            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            try
            {
                using (var response = await http.SendAsync(request))
                {
                    return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
        }

        static T Ler<T>(string json)
        {
            try
            {
                return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }
}
