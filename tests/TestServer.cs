/*
 * Runs server.dll as a child dotnet process on a free loopback port, passing the port and data
 * folder as arguments. The constructor blocks until the server prints its first output line, and
 * Dispose kills the process and waits for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace POE_CurrencyInfomation.Tests
{
    // stubs/server on a free loopback port, serving a data folder (the sample data when none is given).
    public class TestServer : IDisposable
    {
        Process mProcess;

        public TestServer(string data = null)
        {
            // Binding to port 0 lets the OS pick an unused port, which is read back and then
            // released for the server.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "server.dll"));
            info.ArgumentList.Add(Url.Substring(Url.LastIndexOf(':') + 1));
            info.ArgumentList.Add(data ?? Path.Combine(AppContext.BaseDirectory, "data"));
            mProcess = Process.Start(info);
            // Waits until the server writes one line, so tests do not send requests before it is
            // listening.
            mProcess.StandardOutput.ReadLine();
        }

        public string Url { get; }

        public void Dispose()
        {
            mProcess.Kill();
            mProcess.WaitForExit();
        }
    }
}
