/*
 * Helpers for the tests. They start NordaTo.exe under mono as a separate process, either plainly
 * or inside a pseudo-terminal made by script, and every process they start gets the same preload
 * library and German locale. They write .eml fixtures with MimeKit, find the printed output
 * folder, parse the stores that PST writes, start the licence service from stubs with python3, and
 * pump WinForms timers to catch message boxes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MimeKit;
using Xunit;

namespace NordaTo.Tests
{
    /// <summary>Runs the program's start, makes mail folders and reads what comes out.</summary>
    static class Start
    {
        /// <summary>
        /// Ends with exactly one separator, so bin + "NordaTo.exe" is a valid path whether or not
        /// BaseDirectory ends with one.
        /// </summary>
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

        public static string NewFolder()
        {
            // A fresh folder on every call; nothing here deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "nordato-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Every message has From alice, To bob and the date 2020-12-25 10:00 UTC, so names built
        /// from them are predictable. With attachmentSize set, byte i is i*7919 % 251 (byte 1 is
        /// 138); otherwise an attachment holds "content of" and its name.
        /// </summary>
        public static void Eml(string file, string subject, string html = null, int attachmentSize = 0, params string[] attachments)
        {
            var body = new BodyBuilder { TextBody = "Body of " + subject, HtmlBody = html };
            foreach (string name in attachments)
                body.Attachments.Add(name, attachmentSize > 0 ? new byte[attachmentSize].Select((b, i) => (byte)(i * 7919 % 251)).ToArray() : Encoding.UTF8.GetBytes("content of " + name));
            var message = new MimeMessage { Subject = subject, Body = body.ToMessageBody(), Date = new DateTimeOffset(2020, 12, 25, 10, 0, 0, TimeSpan.Zero) };
            message.From.Add(new MailboxAddress("Alice", "alice@example.com"));
            message.To.Add(new MailboxAddress("Bob", "bob@example.com"));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            message.WriteTo(file);
        }

        /// <summary>NordaTo.exe with these arguments, as the README starts it; returns what it printed.</summary>
        public static string Run(params string[] args)
        {
            // Each argument is wrapped in double quotes, so values with spaces such as
            // "splitSize=1 MB" arrive as one argument. Standard output is returned first, then
            // standard error.
            Process process = Process.Start(Info("mono", "\"" + bin + "NordaTo.exe\" " + string.Join(" ", args.Select(a => "\"" + a + "\""))));
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        /// <summary>
        /// NordaTo.exe at a terminal (a pseudo-terminal made by script): typed goes in once the
        /// program has started, then after each printed line answer may type more.
        /// </summary>
        public static string RunAtTerminal(string typed, Func<string, string> answer, params string[] args)
        {
            // script flags: -q is quiet, -f flushes after each write, -e returns the child's exit
            // code, -c gives the command, and /dev/null receives the typescript. The arguments are
            // single-quoted inside the double-quoted command.
            string command = "mono '" + bin + "NordaTo.exe' " + string.Join(" ", args.Select(a => "'" + a + "'"));
            Process process = Process.Start(Info("script", "-qfec \"" + command + "\" /dev/null"));
            process.StandardInput.Write(typed);
            process.StandardInput.Flush();
            var output = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                output.AppendLine(line);
                string keys = answer(line);
                if (keys != null)
                {
                    process.StandardInput.Write(keys);
                    process.StandardInput.Flush();
                }
            }
            process.WaitForExit();
            return output.ToString();
        }

        public static string OutputFolder(string printed)
        {
            // Trimming also drops the carriage return that a terminal adds. 15 is the length of
            // "Output folder: ", so the rest of the line is the path.
            string line = printed.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("Output folder: "));
            Assert.True(line != null, "no output folder in: " + printed);
            return line.Substring(15);
        }

        public static string Tool(string name, string arguments)
        {
            // Only standard output is returned; standard error is redirected but never read.
            Process process = Process.Start(Info(name, arguments));
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        static ProcessStartInfo Info(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, RedirectStandardError = true };
            // Set for every process started here, the program and the tools alike.
            info.EnvironmentVariables["LD_PRELOAD"] = bin + "libwinpath.so";
            // A culture that writes dates day first and with dots.
            info.EnvironmentVariables["LANG"] = "de_DE.UTF-8";
            return info;
        }

        /// <summary>The records of a store that PST wrote: "STORE name", "FOLDER path", "MESSAGE path".</summary>
        public static List<string> StoreRecords(string file)
        {
            // Each record is one line, "WORD rest". A MESSAGE line reads "MESSAGE size path" and
            // is followed by size bytes plus a newline, which are skipped. For example, "MESSAGE
            // 12 mail\Inbox" moves the position 13 bytes past its line. Splitting in two keeps
            // spaces inside paths.
            byte[] bytes = File.ReadAllBytes(file);
            var records = new List<string>();
            for (int at = 0; at < bytes.Length;)
            {
                int end = Array.IndexOf(bytes, (byte)'\n', at);
                string[] record = Encoding.UTF8.GetString(bytes, at, end - at).Split(new[] { ' ' }, 2);
                at = end + 1;
                if (record[0] == "MESSAGE")
                {
                    string[] sizeAndPath = record[1].Split(new[] { ' ' }, 2);
                    at += int.Parse(sizeAndPath[0]) + 1;
                    record[1] = sizeAndPath[1];
                }
                records.Add(record[0] + " " + record[1]);
            }
            return records;
        }

        /// <summary>Starts the activation service's stand-in on a free port; returns its address.</summary>
        public static string LicenceServer(out Process server)
        {
            // Port 0 lets the system pick a free port. The listener is stopped so that the python
            // service can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.GetFullPath(Path.Combine(bin, "../../../../../stubs/licence_server.py"));
            // -u turns off output buffering, so each line the service prints can be read at once.
            // The next line waits for its first line.
            server = Process.Start(new ProcessStartInfo("python3", "-u \"" + script + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            server.StandardOutput.ReadLine();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Runs action on this thread. Meanwhile every 100 ms each open form is handed to onForm, and
        /// each message box is closed and its text kept; these texts are returned.
        /// </summary>
        public static List<string> WithForms(Action action, Action<Form> onForm = null)
        {
            var messages = new List<string>();
            // A WinForms timer ticks on this thread's message loop, so it fires only while the
            // action pumps messages, for example inside a modal dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            // ticks rises once for every visit to a form that is not a message box, not once per
            // timer tick. After 200 visits, every later form is closed, which is about 20 s with
            // one form open.
            int ticks = 0;
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form is treated as a message box when it has a private instance field
                    // named msgbox_text.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        messages.Add((string)text.GetValue(form));
                        form.Close();
                    }
                    else if (++ticks > 200)
                        form.Close();
                    else if (onForm != null)
                        onForm(form);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposing also stops the timer when the action throws.
                timer.Dispose();
            }
            return messages;
        }
    }
}
