/*
 * Sends a file to the storage API as multipart form data and turns the reply into a
 * JarvisFileResult. One HttpClient per instance carries the base address from Rotas.API and an
 * X-Auth-Token header on every request. Both Upload overloads post to the same relative route and
 * differ only in whether the bytes come from a disk path or an in-memory array.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MELROREX.Utils
{
    public class MELROREXClient
	{
		readonly HttpClient http;
		public MELROREXClient()
		{
			http = new HttpClient
			{
				BaseAddress = new Uri(Rotas.API)
			};

			http.DefaultRequestHeaders.Add("X-Auth-Token", "YOUR_X_AUTH_TOKEN");
		}

		public async Task<JarvisFileResult> Upload(string path)
		{
			try
			{
				using (MultipartFormDataContent dataContent = new MultipartFormDataContent())
				{
					using (StreamContent streamContent = new StreamContent(File.OpenRead(path)))
					{
						// Only the source's extension is kept, so a path ending in "report.pdf" is
						// sent as "file.pdf".
						dataContent.Add(streamContent, "file", "file" + Path.GetExtension(path));
						HttpResponseMessage response = await http.PostAsync(Rotas.Upload.FILE, dataContent);

						// Success bodies are deserialized as they are. On a non-success status or
						// any exception, the result has only Message set, leaving IsSuccess false
						// and FileUrl null.
						if (response.IsSuccessStatusCode)
						{
							string json = await response.Content.ReadAsStringAsync();
							return JsonConvert.DeserializeObject<JarvisFileResult>(json);
						}
						else
							return new JarvisFileResult { Message = "Erro ao enviar arquivo." };
					}
				}
			}
			catch
			{
				return new JarvisFileResult { Message = "Erro ao enviar arquivo." };
			}
		}

		public async Task<JarvisFileResult> Upload(byte[] file, string fileName)
		{
			try
			{
				using (MultipartFormDataContent dataContent = new MultipartFormDataContent())
				{
					using (StreamContent streamContent = new StreamContent(new MemoryStream(file)))
					{
						dataContent.Add(streamContent, "file", "file" + Path.GetExtension(fileName));
						HttpResponseMessage response = await http.PostAsync(Rotas.Upload.FILE, dataContent);

						if (response.IsSuccessStatusCode)
						{
							string json = await response.Content.ReadAsStringAsync();
							return JsonConvert.DeserializeObject<JarvisFileResult>(json);
						}
						else
							return new JarvisFileResult { Message = "Erro ao enviar arquivo." };
					}
				}
			}
			catch
			{
				return new JarvisFileResult { Message = "Erro ao enviar arquivo." };
			}
		}
	}

    public class JarvisFileResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public string FileUrl { get; set; }
    }
}
