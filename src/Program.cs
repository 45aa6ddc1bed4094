/*
 * Runs the program from the command line. It copies the saved licence state into globalVarIGN,
 * then either shows the activation dialog or fills globalVarIGN with the output format, output
 * path, options and folder lists, and runs one IGNConversion method on the main thread. A
 * background thread polls the same static fields every 200 ms to print progress and toggle the
 * pause flag. The volatile converting flag tells that thread when to stop. Afterwards, boolClose
 * decides between success and exit code 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace NordaTo
{
    /// <summary>
    /// The start. With no argument it shows the Product Activation dialog. With PST, PDF or WORD,
    /// an output folder, mail folders and name=value options, it runs that conversion and shows its
    /// progress: Ctrl+C stops it, and P typed at a terminal pauses and resumes it.
    /// </summary>
    static class Program
    {
        /// <summary>The globalVarIGN options that a name=value argument may set.</summary>
        private static readonly string[] options = { "separatePst", "splitPst", "splitSize", "singlePdf", "embedAttach", "strNameformat" };
        /// <summary>
        /// Volatile, so the progress thread sees the main thread's write at 84 and leaves its loop.
        /// </summary>
        private static volatile bool converting;

        [STAThread]
        static void Main(string[] args)
        {
            // These are copied before any branch, so globalVarIGN holds them on both paths.
            globalVarIGN.productActivated = Properties.Settings.Default.productActivated;
            globalVarIGN.productBlocked = Properties.Settings.Default.productBlocked;
            globalVarIGN.expiryDate = Properties.Settings.Default.expiryDate;
            globalVarIGN.licenseType = Properties.Settings.Default.licenseType;

            if (args.Length == 0)
            {
                Application.EnableVisualStyles();
                new FormActivate().ShowDialog();
                return;
            }

            string mode = args[0].ToUpperInvariant();
            // Needs the mode, the output folder and at least one more argument; anything else
            // exits with code 2.
            if (args.Length < 3 || (mode != "PST" && mode != "PDF" && mode != "WORD"))
            {
                Console.Error.WriteLine("usage: NordaTo.exe [PST|PDF|WORD <output folder> <mail folder>... [name=value]...]");
                Environment.ExitCode = 2;
                return;
            }
            // WORD also sets the format to PDF; only the branch at 72 tells PDF and WORD apart.
            globalVarIGN.outputFormat = mode == "PST" ? "PST" : "PDF";
            globalVarIGN.outputPath = args[1];
            foreach (string arg in args.Skip(2))
            {
                int equals = arg.IndexOf('=');
                // Only a listed name before a non-leading '=' counts as an option; anything else
                // is a folder. For example, "splitSize=500" sets splitSize, converted to the
                // field's type, and that conversion throws if the value doesn't fit.
                if (equals > 0 && options.Contains(arg.Substring(0, equals)))
                {
                    FieldInfo field = typeof(globalVarIGN).GetField(arg.Substring(0, equals));
                    field.SetValue(null, Convert.ChangeType(arg.Substring(equals + 1), field.FieldType));
                }
                else
                {
                    // The trailing separator is trimmed, so "mail/" becomes "/home/u/mail",
                    // matching the form AddFolders builds.
                    string folder = Path.GetFullPath(arg).TrimEnd(Path.DirectorySeparatorChar);
                    globalVarIGN.rootFolderList.Add(WindowsPath(folder));
                    AddFolders(folder);
                }
            }

            // Cancelling the event keeps the process alive, so the conversion can read boolStop
            // instead of being killed.
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                globalVarIGN.boolStop = true;
                globalVarIGN.boolPause = false;
            };
            converting = true;
            Thread progress = new Thread(ShowProgress);
            progress.IsBackground = true;
            progress.Start();
            if (mode == "PST")
            {
                IGNConversion.IgnPstConversion();
            }
            else if (mode == "PDF")
            {
                IGNConversion.IgnPdfConversionFromHtml();
            }
            else
            {
                IGNConversion.IgnPdfConversion();
            }
            converting = false;
            // Waits for the progress loop to notice converting is false, which can take up to one
            // 200 ms sleep.
            progress.Join();

            if (globalVarIGN.boolClose)
            {
                Console.WriteLine("Output folder: " + globalVarIGN.outputPath);
            }
            else
            {
                Console.WriteLine("The conversion did not finish.");
                Environment.ExitCode = 1;
            }
        }

        /// <summary>Adds the folder and every folder beneath it, parents first, written with '\'.</summary>
        private static void AddFolders(string folder)
        {
            globalVarIGN.folderList.Add(WindowsPath(folder));
            // Sorted and depth first, so each parent is listed before its children, for example
            // "a", "a/b", "c".
            foreach (string subFolder in Directory.GetDirectories(folder).OrderBy(f => f))
            {
                AddFolders(subFolder);
            }
        }

        /// <summary>
        /// The folder written with '\', as the conversions build their paths. On Linux the leading
        /// '/' stays, so that the path is still rooted there.
        /// </summary>
        private static string WindowsPath(string folder)
        {
            return folder.Substring(0, 1) + folder.Substring(1).Replace('/', '\\');
        }

        private static void ShowProgress()
        {
            string shown = null;
            while (converting)
            {
                // KeyAvailable throws when input is redirected, so that check comes first and
                // short-circuits.
                if (!Console.IsInputRedirected && Console.KeyAvailable && char.ToUpperInvariant(Console.ReadKey(true).KeyChar) == 'P')
                {
                    globalVarIGN.boolPause = !globalVarIGN.boolPause;
                }
                string line = globalVarIGN.currentFolder + ": " + globalVarIGN.currentFile + "  " + globalVarIGN.mailCount + " of " + globalVarIGN.totalMail + (globalVarIGN.boolPause ? "  paused, P resumes" : "");
                // Prints only when the line has changed and a file has been named, so it doesn't
                // repeat every 200 ms.
                if (line != shown && globalVarIGN.currentFile != null)
                {
                    Console.WriteLine(line);
                    shown = line;
                }
                Thread.Sleep(200);
            }
        }
    }
}
