// Stand-in for a product's installer (the maker's setup programs cannot be had): it installs a
// product as its installer would. It writes FOLDER/bin/KEY.exe, an empty program whose file and
// product version are VERSION, and registers the product in HKLM\SOFTWARE\ZENMETIX-Renririx: the
// value Products\CODE = KEY and the key KEY with InstPath, MainProcessSubPath and Version.
// Run again with another version, it replaces the program and the registered version; without a
// FOLDER it installs where KEY is registered.
// Start: mono Installer.exe KEY VERSION [FOLDER [CODE]]   (CODE defaults to KEY; HKLM needs root
// or MONO_REGISTRY_PATH). A copy named KEY-VERSION.exe, as the FTP server offers it (the build puts
// them in ftp/ beside it), takes KEY and VERSION from its name when run without arguments.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;

namespace Installer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                string name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
                args = new[] { name.Substring(0, name.LastIndexOf('-')), name.Substring(name.LastIndexOf('-') + 1) };
            }
            Install(args[0], args[1], args.Length > 2 ? args[2] : null, args.Length > 3 ? args[3] : args[0]);
        }

        public static void Install(string key, string version, string folder, string code)
        {
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZENMETIX-Renririx\" + key))
            {
                if (folder == null)
                    folder = (string)rk.GetValue("InstPath");
                string bin = Path.Combine(folder, "bin");
                Directory.CreateDirectory(bin);
                WriteProgram(bin, key, version);
                rk.SetValue("InstPath", folder);
                rk.SetValue("MainProcessSubPath", "bin");
                rk.SetValue("Version", version);
            }
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZENMETIX-Renririx\Products"))
                rk.SetValue(code, key);
        }

        // An empty program with the version attributes and the version resource that
        // FileVersionInfo reads.
        static void WriteProgram(string folder, string key, string version)
        {
            AssemblyName name = new AssemblyName(key);
            name.Version = new Version(version);
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
            foreach (Type t in new[] { typeof(AssemblyFileVersionAttribute), typeof(AssemblyInformationalVersionAttribute) })
                ab.SetCustomAttribute(new CustomAttributeBuilder(t.GetConstructor(new[] { typeof(string) }), new object[] { version }));
            ab.DefineVersionInfoResource();
            TypeBuilder tb = ab.DefineDynamicModule(key, key + ".exe").DefineType("Program");
            MethodBuilder main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            main.GetILGenerator().Emit(OpCodes.Ret);
            tb.CreateType();
            ab.SetEntryPoint(main);
            ab.Save(key + ".exe");
        }
    }
}
