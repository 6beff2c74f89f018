using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace POE_CurrencyInfomation.Tests
{
    // The app as a person runs it: stubs/host launches its main activity with its own home folder (for Config.xml),
    // pointed at a TestServer; each command's printed screen is one block, block 0 being the start.
    public class AppRun : IDisposable
    {
        /// <summary>
        /// Each AppRun gets its own empty home folder, deleted on Dispose. No Config.xml carries
        /// over between tests, but successive runs of one AppRun share it.
        /// </summary>
        public AppRun(string data = null)
        {
            Server = new TestServer(data);
            Home = Directory.CreateTempSubdirectory().FullName;
        }

        public TestServer Server { get; }
        public string Home { get; }
        public string ConfigPath => Path.Combine(Home, "Config.xml");

        public void WriteConfig(string league, string language)
        {
            // The values go into the XML unescaped, so they must not contain characters such as <
            // or &.
            File.WriteAllText(ConfigPath, $"<ConfigInfo><League>{league}</League><Language>{language}</Language></ConfigInfo>");
        }

        public List<string> Run(params string[] commands)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "POE_CurrencyInfomation.dll"));
            info.Environment["XDG_DATA_HOME"] = Home;
            info.Environment["POE_NINJA_URL"] = Server.Url;
            info.Environment["POEDB_URL"] = Server.Url;
            Process host = Process.Start(info);
            // stderr is drained asynchronously and stdout is read to the end before WaitForExit,
            // so neither pipe can fill up and stall the host.
            host.BeginErrorReadLine();
            host.StandardInput.Write(string.Join("\n", commands) + "\n");
            // Closing stdin marks the end of the commands, so the host can exit after the last
            // one.
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            // The output splits at each "> " that starts a line, and Skip(1) drops whatever comes
            // before the first one.
            return Regex.Split(output, "^> ", RegexOptions.Multiline).Skip(1).ToList();
        }

        // The rows of the list on the category screen (not the category list, not a dialog's).
        public static List<string> Rows(string block)
        {
            // The block must contain "content_frame:", or IndexOf gives -1 and Substring throws.
            // Rows after a "dialog: " line are cut off.
            string screen = block.Substring(block.IndexOf("content_frame:"));
            if (screen.Contains("\ndialog: "))
                screen = screen.Substring(0, screen.IndexOf("\ndialog: "));
            return Regex.Matches(screen, @"^\s+\[\d+\] (.*)$", RegexOptions.Multiline).Select(x => x.Groups[1].Value).ToList();
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Home, true);
        }
    }
}
