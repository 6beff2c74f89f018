// Stand-in for poe.ninja and poedb: `server <port> <data folder>` serves the data folder's files on 127.0.0.1.
// GET / answers index.html; any other GET answers the file at the URL's path, with the query's values
// appended as further folders in their order (/api/data/itemoverview?league=Standard&type=Scarab → api/data/itemoverview/Standard/Scarab);
// 404 when there is no such file.
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace Server
{
    class Program
    {
        static void Main(string[] args)
        {
            string root = Path.GetFullPath(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("serving " + root + " on http://127.0.0.1:" + args[0] + "/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string path = request.Url.AbsolutePath == "/" ? "index.html" : Uri.UnescapeDataString(request.Url.AbsolutePath.TrimStart('/'));
                string file = Path.Combine(new[] { root, path }.Concat(request.QueryString.AllKeys.Select(x => request.QueryString[x])).ToArray());
                if (File.Exists(file))
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
