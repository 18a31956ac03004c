// Stand-in for the maker's licence web service (SOAP 1.1 WSuplfile), which cannot be had. It always
// refuses: every DownloadFile call gets a SOAP fault naming the code asked for, so the licence center's DownloadForm
// shows its download error. No code, key or setting passes it.
// Start: mono LicenceService.exe PORT   (listens on http://127.0.0.1:PORT/).
using System;
using System.Net;
using System.Text;
using System.Xml;

namespace LicenceService
{
    public class Program
    {
        const string Ns = "http://www.zenmetix-renririx.it/ZENMETIX.LicenseWS/WSuplfile";

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("Licence service (always refuses) on http://127.0.0.1:" + args[0] + "/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Answers on http://127.0.0.1:port/ until the listener is stopped.
        /// </summary>
        public static HttpListener Start(int port)
        {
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
                    Refuse(ctx);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Refuse(HttpListenerContext ctx)
        {
            string reason;
            try
            {
                XmlDocument req = new XmlDocument();
                req.Load(ctx.Request.InputStream);
                XmlNamespaceManager nm = new XmlNamespaceManager(req.NameTable);
                nm.AddNamespace("w", Ns);
                reason = "Licence refused for code " + req.SelectSingleNode("//w:DownloadFile/w:code", nm).InnerText;
            }
            catch (Exception)
            {
                reason = "Unknown request";
            }
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">"
                + "<soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + System.Security.SecurityElement.Escape(reason)
                + "</faultstring><detail /></soap:Fault></soap:Body></soap:Envelope>");
            ctx.Response.StatusCode = 500;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}
