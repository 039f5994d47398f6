// Stand-in for the game's licence (invitation code), visit-log and stats server: it listens on loopback only,
// refuses every invitation code and accepts the visit log and the stats.
using System;
using System.Net;
using System.Text;

namespace SerialServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (HttpListener listener = Start(args.Length > 0 ? args[0] : "127.0.0.1:8088"))
            {
                Serve(listener);
            }
        }

        /// <summary>Listens on address ("host:port"); requests are answered by Serve.</summary>
        public static HttpListener Start(string address)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://" + address + "/");
            listener.Start();
            Console.WriteLine("SerialServer listening on " + address);
            return listener;
        }

        public static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                // Every code is refused: the reply has the XYResult shape with a non-zero Code.
                string body = path.StartsWith("/SerialNumber/Check", StringComparison.OrdinalIgnoreCase)
                    ? "{\"Code\":1,\"Message\":\"invalid code\"}"
                    : "{\"Code\":0,\"Message\":\"ok\"}";
                Console.WriteLine(path + " -> " + body);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
