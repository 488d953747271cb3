// Stand-in for the marketplace catalog server, which no longer exists. The program reaches it as
// an HTTP proxy (http_proxy=http://127.0.0.1:PORT). It answers the two URL forms the program asks
// for from the files in its folder: .../apps/<product id>?... with <product id>.xml (an Atom
// entry) and .../image/<image id>?... with <image id>.png; anything else is 404.
// Usage: MarketplaceServer.exe PORT FOLDER
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MarketplaceServer
{
    public static class CatalogServer
    {
        static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("catalog stand-in on 127.0.0.1:" + args[0] + " serving " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on 127.0.0.1 (port 0 takes a free one) and returns the port.
        /// </summary>
        public static int Start(int port, string folder)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var thread = new Thread(() =>
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        try { Answer(client.GetStream(), folder); }
                        catch (IOException) { }
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static void Answer(NetworkStream stream, string folder)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }

            string file = null;
            string type = null;
            if (request.Length > 1)
            {
                string path = request[1].Split('?')[0];
                string[] parts = path.Split('/');
                string id = parts[parts.Length - 1];
                string kind = parts.Length > 1 ? parts[parts.Length - 2] : "";
                if (kind == "apps") { file = Path.Combine(folder, id + ".xml"); type = "application/atom+xml"; }
                if (kind == "image") { file = Path.Combine(folder, id + ".png"); type = "image/png"; }
            }

            byte[] body;
            string status;
            if (file != null && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
                status = "200 OK";
            }
            else
            {
                body = Encoding.ASCII.GetBytes("not found");
                status = "404 Not Found";
                type = "text/plain";
            }
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
