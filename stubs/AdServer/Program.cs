// Stand-in for the game's ad server: serves the files of a folder by URL path to any host (plain or proxied requests).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

static class Program
{
    static string root;

    static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: AdServer PORT [FOLDER]");
            return 2;
        }
        root = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(ProjectDir(), "www"));
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.CancelKeyPress += (s, e) => listener.Stop();
        Console.WriteLine("AdServer: serving " + root + " on 127.0.0.1:" + port);
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
        Console.WriteLine("AdServer: stopped");
        return 0;
    }

    static string ProjectDir([CallerFilePath] string source = "") { return Path.GetDirectoryName(source); }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                if (string.IsNullOrEmpty(requestLine)) return;
                for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine()) { }

                string[] parts = requestLine.Split(' ');
                string method = parts[0];
                string target = parts.Length > 1 ? parts[1] : "/";
                string path = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) && uri.Scheme.StartsWith("http")
                    ? uri.AbsolutePath : target.Split('?')[0];
                string file = Path.GetFullPath(Path.Combine(root, WebUtility.UrlDecode(path).TrimStart('/')));

                int status = 404;
                byte[] body = Encoding.ASCII.GetBytes("not found\n");
                string type = "text/plain";
                if (method != "GET" && method != "HEAD")
                {
                    status = 405;
                    body = Encoding.ASCII.GetBytes("method not allowed\n");
                }
                else if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    status = 200;
                    body = File.ReadAllBytes(file);
                    type = ContentType(file);
                }
                Console.WriteLine("AdServer: " + method + " " + target + " -> " + status);

                string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Method Not Allowed";
                string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type
                    + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                if (method != "HEAD") stream.Write(body);
            }
            catch (IOException) { }
        }
    }

    static string ContentType(string file)
    {
        switch (Path.GetExtension(file).ToLowerInvariant())
        {
            case ".json": return "application/json";
            case ".png": return "image/png";
            default: return "application/octet-stream";
        }
    }
}
