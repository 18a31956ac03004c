// Stand-in for the products' installers, which cannot be had. It registers each product the way
// the licence center's Manager reads it (HKLM\SOFTWARE\ZENMETIX-Renririx\Products: value name = product code,
// data = key name) and places the product's licence files where ApplicationPathHelper looks for
// them (<CommonApplicationData>/ZENMETIX-Renririx/<key name>/Licenses). A licence file it writes
// holds only a placeholder line, no key: the licence center lists, archives and copies the files.
// Start: mono LicenceInstaller.exe PRODUCTS_FILE   (each line: code key-name licence-file-name...)
using System;
using System.IO;
using Microsoft.Win32;

namespace LicenceInstaller
{
    public class Program
    {
        public const string ProductsKey = @"SOFTWARE\ZENMETIX-Renririx\Products";

        public static void Main(string[] args)
        {
            foreach (string line in File.ReadAllLines(args[0]))
            {
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 2 || f[0].StartsWith("#"))
                    continue;
                string[] files = new string[f.Length - 2];
                Array.Copy(f, 2, files, 0, files.Length);
                Install(f[0], f[1], files);
                Console.WriteLine("Installed " + f[1] + " (" + f[0] + ") with " + files.Length + " licence file(s) in " + LicenceFolder(f[1]));
            }
        }

        public static string LicenceFolder(string keyName)
        {
            return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "ZENMETIX-Renririx"), keyName), "Licenses");
        }

        public static void Install(string code, string keyName, params string[] licenceFiles)
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(ProductsKey))
                k.SetValue(code, keyName);
            Directory.CreateDirectory(LicenceFolder(keyName));
            foreach (string file in licenceFiles)
                File.WriteAllText(Path.Combine(LicenceFolder(keyName), file), "placeholder licence file " + file + "\n");
        }
    }
}
