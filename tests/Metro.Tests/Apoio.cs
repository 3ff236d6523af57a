using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AndroidStandIn;
using Xunit;

namespace Metro.Tests
{
    /// <summary>Every test class shares one stub server and runs one after another.</summary>
    [CollectionDefinition("app")]
    public class ColecaoApp : ICollectionFixture<Servidor>
    {
    }

    public static class Apoio
    {
        public static readonly string Saida = Path.GetDirectoryName(typeof(Apoio).Assembly.Location);
        public static readonly string MetroDb = Path.Combine(Saida, "Assets", "Data", "Metro.db");
        public static readonly string Base = Path.Combine(Path.GetTempPath(), "metro-testes-" + Guid.NewGuid().ToString("N"));

        /// <summary>The checkout: the first folder above the test output that holds stubs/.</summary>
        public static string Raiz
        {
            get
            {
                string pasta = Saida;
                while (!Directory.Exists(Path.Combine(pasta, "stubs")))
                    pasta = Path.GetDirectoryName(pasta);
                return pasta;
            }
        }

        public static string Temporaria(string nome)
        {
            string pasta = Path.Combine(Base, nome + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        /// <summary>
        /// Starts the app on the device with a fresh data folder (or the given one). The HTTP proxy
        /// is the stub server, or a closed local port when there is none, so nothing reaches the
        /// real network.
        /// </summary>
        public static Device Aparelho(Servidor servidor = null, bool tablet = false, string idioma = "pt", bool offline = false, string dados = null, params string[] instalados)
        {
            Proxy(servidor);
            return new Device(new DeviceOptions
            {
                AppAssembly = Path.Combine(Saida, "Metro.dll"),
                Tablet = tablet,
                Language = idioma,
                Offline = offline,
                InstalledPackages = instalados.ToList(),
                DataFolder = dados ?? Temporaria("dados")
            });
        }

        public static void Proxy(Servidor servidor)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + (servidor != null ? servidor.Porta : PortaFechada()));
        }

        private static int PortaFechada()
        {
            var ouvinte = new TcpListener(IPAddress.Loopback, 0);
            ouvinte.Start();
            int porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
            ouvinte.Stop();
            return porta;
        }

        /// <summary>
        /// A form's fields string from "id=value|id=value", as "i=id###v=value^^^..."; escaped as
        /// the page escapes it for a URL, or raw as the app passes it to Formulario.
        /// </summary>
        public static string Campos(string pares, bool escapar)
        {
            return string.Join("^^^", pares.Split('|').Select(p => p.Split(new[] { '=' }, 2))
                .Select(p => "i=" + p[0] + "###v=" + (escapar ? Uri.EscapeDataString(p[1]) : p[1])));
        }

        /// <summary>Core on a fresh copy of the shipped Metro.db, in the given language.</summary>
        public static void Banco(string idioma)
        {
            new Core.Database(Path.Combine(Temporaria("banco"), "Metro.db"), MetroDb);
            Core.Idioma.DefinirIdioma(idioma);
        }
    }

    /// <summary>
    /// stubs/servidor copied to a temporary folder and serving on a free port; tests edit the copy's
    /// data files, and Restaurar brings back the shipped ones.
    /// </summary>
    public sealed class Servidor : IDisposable
    {
        private readonly string origem = Path.Combine(Apoio.Raiz, "stubs", "servidor");
        private readonly string pasta = Apoio.Temporaria("servidor");
        private readonly Process processo;

        public int Porta { get; private set; }

        public Servidor()
        {
            // Every session of the app in this process goes through this one proxy, so the
            // connections one session leaves open must not stall the next ones.
            ServicePointManager.DefaultConnectionLimit = 100;
            Restaurar();
            var inicio = new ProcessStartInfo("python3", "servidor.py 0")
            {
                WorkingDirectory = pasta,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            processo = Process.Start(inicio);
            processo.ErrorDataReceived += (s, e) => { };
            processo.BeginErrorReadLine();
            Porta = int.Parse(processo.StandardOutput.ReadLine().Split(' ')[1]);
        }

        public void Restaurar()
        {
            foreach (string arquivo in Directory.GetFiles(origem))
                File.Copy(arquivo, Path.Combine(pasta, Path.GetFileName(arquivo)), true);
        }

        public void Acrescentar(string arquivo, params string[] linhas)
        {
            File.AppendAllLines(Path.Combine(pasta, arquivo), linhas);
        }

        public void Escrever(string arquivo, params string[] linhas)
        {
            File.WriteAllLines(Path.Combine(pasta, arquivo), linhas);
        }

        public void Dispose()
        {
            processo.Kill();
            processo.WaitForExit();
            Directory.Delete(Apoio.Base, true);
        }
    }
}
