// Stand-in for the maker's update web service (SOAP 1.1, document/literal), which cannot be had.
// It answers GetVersions for the products of the versions files it is given (each <Product> in them
// is a ProductBase Product, read with ComplexSettings) using its own picker: [0] = GetLastVersion(), [1] = GetVersionToUpgrade(version).
// Start: mono UpdateService.exe PORT VERSIONS_FILE... (listens on http://127.0.0.1:PORT/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VelnoRio.Lib2.ProductBase;

namespace UpdateService
{
    public class Program
    {
        const string Ns = "http://www.zenmetix-renririx.it/ZENMETIX.UpdateWS/UpdateManagerWS";
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        public static void Main(string[] args)
        {
            string[] files = new string[args.Length - 1];
            Array.Copy(args, 1, files, 0, files.Length);
            Start(int.Parse(args[0]), files);
            Console.WriteLine("Update service on http://127.0.0.1:" + args[0] + "/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Serves the given versions files on http://127.0.0.1:port/ until the listener is stopped.
        /// </summary>
        public static HttpListener Start(int port, string[] versionFiles)
        {
            Dictionary<string, Product> products = new Dictionary<string, Product>(StringComparer.OrdinalIgnoreCase);
            foreach (string f in versionFiles)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(f);
                foreach (XmlNode n in doc.GetElementsByTagName("Product"))
                {
                    Product p = new Product();
                    Vallerio.AppSettings.ComplexSettings.ReadXml(n.OuterXml, p);
                    products[p.ProductKey] = p;
                }
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { return; }
                    try { Answer(ctx, products); }
                    catch (IOException) { } // the client has dropped its connection
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext ctx, Dictionary<string, Product> products)
        {
            string body;
            try
            {
                XmlDocument req = new XmlDocument();
                req.Load(ctx.Request.InputStream);
                XmlNamespaceManager nm = new XmlNamespaceManager(req.NameTable);
                nm.AddNamespace("w", Ns);
                XmlNode call = req.SelectSingleNode("//w:GetVersions", nm);
                string key = call.SelectSingleNode("w:productKey", nm).InnerText;
                string version = call.SelectSingleNode("w:version", nm).InnerText;
                Product p;
                if (!products.TryGetValue(key, out p))
                    throw new ArgumentException("Unknown product: " + key);
                VersionProperties[] result = { p.GetLastVersion(), p.GetVersionToUpgrade(new Version(version)) };

                StringWriter sw = new StringWriter();
                new XmlSerializer(typeof(VersionProperties[]), null, null,
                    new XmlRootAttribute("GetVersionsResult"), Ns).Serialize(sw, result);
                XmlDocument res = new XmlDocument();
                res.LoadXml(sw.ToString());
                body = "<GetVersionsResponse xmlns=\"" + Ns + "\">" + res.DocumentElement.OuterXml + "</GetVersionsResponse>";
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>"
                    + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring><detail /></soap:Fault>";
            }
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\""
                + SoapNs + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}
