// Stands in for the phone: the start command. It starts the device with the app, prints the
// screen, then reads one command a line from standard input and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AndroidStandIn
{
    internal static class Program
    {
        private const string USO =
            "usage: mono Android.exe <path to Metro.dll> [--tablet] [--lang pt|en] [--offline] [--installed pkg1,pkg2] [--data DIR]\n" +
            "  --tablet     an xlarge screen (default: a phone)\n" +
            "  --lang       the device language (default: pt)\n" +
            "  --offline    no active network\n" +
            "  --installed  other apps installed on the device\n" +
            "  --data       shared preferences and databases, kept between runs (default: ~/.android-standin/data)\n" +
            "commands, one a line: tap <id|text>, item <n>, type <id> <text>, key <id> del|back, link <url>,\n" +
            "  js <Name>.<Method>, dialog positive|negative|neutral, cancel, back, screen, quit";

        private static int Main(string[] args)
        {
            var options = new DeviceOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                bool temValor = i + 1 < args.Length;
                if (arg == "--tablet")
                    options.Tablet = true;
                else if (arg == "--offline")
                    options.Offline = true;
                else if (arg == "--lang" && temValor && (args[i + 1] == "pt" || args[i + 1] == "en"))
                    options.Language = args[++i];
                else if (arg == "--installed" && temValor)
                    options.InstalledPackages = args[++i].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
                else if (arg == "--data" && temValor)
                    options.DataFolder = args[++i];
                else if (!arg.StartsWith("--") && options.AppAssembly == null)
                    options.AppAssembly = arg;
                else
                    return Uso("bad argument: " + arg);
            }
            if (options.AppAssembly == null)
                return Uso("the path to Metro.dll is missing");

            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            Device device;
            try
            {
                device = new Device(options);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("the device could not start: " + ex);
                return 1;
            }
            using (device)
            {
                Console.WriteLine(device.Screen);
                string linha;
                while ((linha = Console.ReadLine()) != null)
                {
                    linha = linha.Trim();
                    if (linha == "")
                        continue;
                    if (linha == "quit")
                        break;
                    Console.WriteLine();
                    Console.WriteLine("> " + linha);
                    Console.WriteLine(device.Execute(linha));
                }
            }
            return 0;
        }

        private static int Uso(string erro)
        {
            Console.Error.WriteLine(erro);
            Console.Error.WriteLine(USO);
            return 2;
        }
    }
}
