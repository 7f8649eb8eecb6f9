/*
 * Starts the services the app tests need and shares them through the "Servidores" collection, so
 * test classes in that collection use one instance. The constructor starts the API on a port
 * chosen by the system, publishes its URL in MELROREX_API, creates a temporary home holding a
 * Pictures folder with one image file, and starts a Python FTP script on port 21. SemApi and
 * SemFtp take one service away for the length of an action and bring it back even if the action
 * throws. Parallel runs are turned off because these environment variables belong to the whole
 * process and the FTP port is fixed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELROREX.Tests
{
    [CollectionDefinition("Servidores")]
    public class ColecaoServidores : ICollectionFixture<Servidores>
    {
    }

    /// <summary>
    /// Starts the server stand-ins: the API and storage in this process on a free port (MELROREX_API points the app
    /// at it), the FTP stand-in on 127.0.0.1:21, and a gallery with one receipt in the user's pictures folder.
    /// </summary>
    public class Servidores : IDisposable
    {
        readonly WebApplication api;
        Process ftp;

        public Servidores()
        {
            // Port 0 makes the system pick a free port. Dados and Pasta are property initializers,
            // so they already hold values here.
            api = Servidor.Programa.Criar(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" }, Dados);
            api.Start();
            // The real address, including its port, is only known after Start. The trailing slash
            // lets relative routes be appended.
            Url = api.Urls.First() + "/";
            Environment.SetEnvironmentVariable("MELROREX_API", Url);

            var fotos = Directory.CreateDirectory(Path.Combine(Pasta, "casa", "Pictures"));
            File.WriteAllBytes(Path.Combine(fotos.FullName, "recibo.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            // HOME points to the "casa" folder so that its Pictures folder is the one the app
            // finds.
            Environment.SetEnvironmentVariable("HOME", fotos.Parent.FullName);

            IniciarFtp();
        }

        void IniciarFtp()
        {
            var raiz = AppContext.BaseDirectory;
            // Climbs up from the build output to the folder holding MELROREX.sln, where the stubs
            // folder is found.
            while (!File.Exists(Path.Combine(raiz, "MELROREX.sln")))
                raiz = Path.GetDirectoryName(raiz);
            ftp = Process.Start("/usr/bin/python3", $"{Path.Combine(raiz, "stubs", "ftp.py")} {Path.Combine(Pasta, "ftp")}");
            // Polls the port every 100 ms for at most 100 tries, and fails at once if the script
            // exits.
            for (int i = 0; !Aberta(21); i++)
            {
                Assert.True(i < 100 && !ftp.HasExited, "O FTP stand-in não abriu a porta 21.");
                Thread.Sleep(100);
            }
        }

        public JsonNode Dados { get; } = Servidor.Programa.Dados();

        public string Pasta { get; } = Path.Combine(Path.GetTempPath(), "melrorex-testes-" + Guid.NewGuid().ToString("N"));

        public string Url { get; }

        static bool Aberta(int porta)
        {
            try
            {
                using (new TcpClient("127.0.0.1", porta))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs an action while every API route answers 404.
        /// </summary>
        public void SemApi(Action acao)
        {
            // The added "fora/" prefix puts every route outside what the API serves. The finally
            // block restores the URL even when the action throws.
            Environment.SetEnvironmentVariable("MELROREX_API", Url + "fora/");
            try
            {
                acao();
            }
            finally
            {
                Environment.SetEnvironmentVariable("MELROREX_API", Url);
            }
        }

        /// <summary>
        /// Runs an action while the FTP stand-in is down.
        /// </summary>
        public void SemFtp(Action acao)
        {
            // The fixture waits for the process to end so the port is closed before the action
            // runs. IniciarFtp in the finally block waits until the port is open again.
            ftp.Kill();
            ftp.WaitForExit();
            try
            {
                acao();
            }
            finally
            {
                IniciarFtp();
            }
        }

        public void Dispose()
        {
            ftp.Kill();
            api.StopAsync().Wait();
        }
    }
}
