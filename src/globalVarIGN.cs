/*
 * Holds the program's state in static fields that any code can read and change: licence status,
 * the activation service's addresses, the chosen inputs, output and options, and the progress and
 * stop, pause and close flags of a running conversion. Nothing here resets them, so a value stays
 * set for the rest of the process.
 */
using System.Collections.Generic;

namespace NordaTo
{
    /// <summary>
    /// Program-wide values shared by the activation dialog, the conversions and the window that
    /// starts them.
    /// </summary>
    class globalVarIGN
    {
        //LICENCE
        public static bool productActivated;
        public static bool productBlocked;
        public static string expiryDate;
        public static string licenseType;

        //ACTIVATION SERVICE
        public static string selectData = Properties.Settings.Default.selectData;
        /// <summary>
        /// These three addresses are read from the saved settings once, when the class is first
        /// used. Assigning the fields later, as the tests do, replaces them.
        /// </summary>
        public static string updateData = Properties.Settings.Default.updateData;
        public static string insertData = Properties.Settings.Default.insertData;

        //INPUT AND OUTPUT
        public static List<string> rootFolderList = new List<string>();
        public static List<string> folderList = new List<string>();
        public static string outputPath;
        public static string outputFormat;

        //OPTIONS
        public static bool separatePst;
        public static bool splitPst;
        public static string splitSize;
        public static bool singlePdf;
        public static bool embedAttach;
        public static string strNameformat;

        //PROGRESS
        public static bool boolStop;
        public static bool boolPause;
        public static bool boolClose;
        public static int totalMail;
        public static int mailCount;
        public static string currentFolder;
        public static string currentFile;
    }
}
