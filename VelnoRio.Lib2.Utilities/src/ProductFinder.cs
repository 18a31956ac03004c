using System;
using System.Linq;
using System.IO;
using Microsoft.Win32;

namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Class for obtain correct path from a register key.
    /// </summary>
    public partial class ProductFinder
    {
        /// <summary>
        /// Last error message for debug
        /// </summary>
        public static string ErrorMessage;

        /// <summary>
        /// Main function that search the full path of the main process for a product name
        /// </summary>
        /// <param name="productName">Product name whose registry key holds the main process</param>
        /// <returns>Return the match directory and subdir of the main process, or return string.Empty if nothing find</returns>
        public static string GetMainProcessPath(string productName)
        {
            // Cleared here, but each search clears it again, so after a fallback only the
            // Wow6432Node error survives.
            ErrorMessage = string.Empty;
            //Cerco il sistema senza avere WOW6432Node
            string outString = SearchNativeRegistry(productName);
            //Cerco all'interno del wow 6432
            if(string.IsNullOrEmpty(outString))
                outString = SearchWow6432NodeRegistry(productName);

            // An empty string means neither registry view had the key, or its values could not be
            // read.
            return outString;
        }
        /// <summary>
        /// Get a list of products instaleld in the register
        /// </summary>
        /// <returns></returns>
        public static string[] GetProducts()
        {
            //Cerco il sistema senza avere WOW6432Node
            string[] prodNative = SearchNativeRegistryProducts();
            // These two calls and GetProducts depend on SearchNativeRegistryProducts and
            // SearchWow6432NodeRegistryProducts returning non-null arrays, or Length throws.
            string[] prodWow = SearchWow6432NodeRegistryProducts();
            // Native entries come first, then Wow6432Node ones; a product present in both views
            // appears twice.
            string[] outStr = new string[prodNative.Length + prodWow.Length];
            for (int i = 0; i < prodNative.Length; i++)
                outStr[i] = prodNative[i];
            for (int j = 0; j < prodWow.Length; j++)
                outStr [j + prodNative.Length] = prodWow[j];
            
            return outStr;
        }
        /// <summary>
        /// Search to the native registry
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>
        private static string SearchNativeRegistry(string productName)
        {
            ErrorMessage = string.Empty;
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                //Cerco per la chiave
                rk = rk.OpenSubKey(@"SOFTWARE\ZENMETIX-Renririx\" + productName);
                // A missing value defaults to empty, so a key with only InstPath returns InstPath
                // alone via Path.Combine.
                string retStr =  Path.Combine(rk.GetValue("InstPath", string.Empty).ToString(), rk.GetValue("MainProcessSubPath", string.Empty).ToString());
                // Close is skipped when GetValue throws, leaving the key for the finalizer.
                rk.Close();
                return retStr;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return string.Empty;
            }
        }
        /// <summary>
        /// Search to the wow6432 registry
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>
        private static string SearchWow6432NodeRegistry(string productName)
        {
            ErrorMessage = string.Empty;
            try
            {
                RegistryKey rk = Registry.LocalMachine;
                //Cerco per la chiave
                rk = rk.OpenSubKey(@"SOFTWARE\Wow6432Node\ZENMETIX-Renririx\" + productName);
                string retStr = Path.Combine(rk.GetValue("InstPath", string.Empty).ToString(), rk.GetValue("MainProcessSubPath", string.Empty).ToString());
                rk.Close();
                return retStr;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return string.Empty;
            }
        }
        /// <summary>
        /// Products listed in the native registry
        /// </summary>
        /// <returns></returns>
        private static string[] SearchNativeRegistryProducts()
        {
            return SearchRegistryProducts(@"SOFTWARE\ZENMETIX-Renririx");
        }
        /// <summary>
        /// Products listed in the wow6432 registry
        /// </summary>
        /// <returns></returns>
        private static string[] SearchWow6432NodeRegistryProducts()
        {
            return SearchRegistryProducts(@"SOFTWARE\Wow6432Node\ZENMETIX-Renririx");
        }
        private static string[] SearchRegistryProducts(string keyName)
        {
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName))
                return rk == null ? new string[0] : rk.GetSubKeyNames();
        }
    }
}
