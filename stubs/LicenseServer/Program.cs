// Stand-in for the licence server, which can't be had here: it always refuses. A POST whose JSON
// names a ProductCode gets 200 with IsValid false and a Message naming what it refused; one
// without gets 400 Bad Request. Start: mono LicenseServer.exe http://127.0.0.1:PORT/
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace LicenseServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Refusing every licence at " + args[0]);
            var serializer = new JavaScriptSerializer();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var request = serializer.Deserialize<Dictionary<string, object>>(body) ?? new Dictionary<string, object>();
                object productCode;
                if (!request.TryGetValue("ProductCode", out productCode) || string.IsNullOrEmpty(productCode as string))
                {
                    context.Response.StatusCode = 400;
                }
                else
                {
                    string message = string.Format("Licence refused: product {0}, machine {1}, licence key '{2}'",
                        productCode, request["MachineCode"], request["LicenseKey"]);
                    byte[] reply = Encoding.UTF8.GetBytes(serializer.Serialize(new { IsValid = false, Message = message }));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                }
                context.Response.Close();
            }
        }
    }
}
