/*
 * Converts folders of .eml messages into PST files or PDF files, with every setting, progress
 * counter and control flag read from or written to the shared static globalVarIGN. Each of the
 * three entry methods builds a timestamped output folder and points globalVarIGN.outputPath at it.
 * It then walks the selected folders, polling boolStop and boolPause between steps, and sets
 * boolClose when it finishes. The PDF routes write one PDF per message, naming it through
 * createFileName and embedding attachments with AddAttachment. Alternatively they write every PDF
 * of a folder into the temp tree, join them with MergePdf, and embed the folder's attachments with
 * MergeAttachment.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using NReco.PdfGenerator;
using Aspose.Email.Storage.Pst;
using Aspose.Email;
using iTextSharp.text.pdf;
using iTextSharp.text;
using iTextSharp.tool.xml;
using SautinSoft;

namespace NordaTo
{
    /// <summary>
    /// Every member is static, so the fields below are shared by all conversions that run in the
    /// same process.
    /// </summary>
    class IGNConversion
    {
        
        /// <summary>
        /// Suffix for split PST files. It is never reset in this class, so numbering continues
        /// across root folders and across later runs, giving (1), (2), (3) and so on.
        /// </summary>
        public static int splitNumber = 1;
        /// <summary>
        /// Scratch folder for intermediate HTML and PDF files. Both PDF conversions delete it with
        /// all its contents and recreate it before they start.
        /// </summary>
        public static string tempPath = Path.GetTempPath() + (Application.ProductName + "\\");
        /// <summary>
        /// One parser shared by every message. LoadHtml replaces its previous content each time, so
        /// it holds only the message currently being cleaned.
        /// </summary>
        public static HtmlAgilityPack.HtmlDocument htmlDocument = new HtmlAgilityPack.HtmlDocument();
        /// <summary>
        /// Adds each .eml file to a PST folder that mirrors its disk folder below the root. It
        /// writes either one PST for all roots or one PST per root, and can roll over to a new
        /// numbered PST once the file reaches splitSize.
        /// </summary>
        public static void IgnPstConversion()
        {
            Aspose.Email.License license = new Aspose.Email.License();
            // The license file is named by a relative path, so it is looked up from the process's
            // current directory.
            license.SetLicense("Aspose.Email.lic");
            string pstName = null;
            FolderInfo pstFolder = null;
            string tempOutputForPst = null;
            PersonalStorage pst = null;
           
            // Hyphens replace the usual date and time separators because the value becomes part of
            // a folder name, where slashes and colons cannot appear.
            string startTime = DateTime.Now.ToString("dd-MM-yy HH-mm-ss-tt");
            // The check is on the timestamped folder, but CreateDirectory builds the whole chain
            // down to the format subfolder in one call. If the timestamped folder already exists,
            // the format folder is not created here.
            if (!Directory.Exists(globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime))
            {
                Directory.CreateDirectory(globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime + "/" + globalVarIGN.outputFormat);
            }
            tempOutputForPst = globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime + "/" + globalVarIGN.outputFormat;
            // From here on, globalVarIGN.outputPath names the nested format folder. A second call
            // in the same process would build its timestamped folder inside this one.
            globalVarIGN.outputPath = tempOutputForPst;

            
            //CONVERT ALL FOLDER TO ONE ROOT PST
            if (!globalVarIGN.separatePst)
            {
                //CREATE PST FILE
                pstName = "Converted PST" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
                // In single-PST mode this one file receives every root folder's messages until a
                // split replaces it.
                pst = Aspose.Email.Storage.Pst.PersonalStorage.Create(tempOutputForPst + @"\" + pstName + ".pst", FileFormatVersion.Unicode);
                pst.Store.ChangeDisplayName(Application.ProductName);
            }

            string rootFolderName = null;
            string relativeFolder = null;
            

            // Each root folder is matched against the flat folderList below, so only folders lying
            // under the current root are handled in this pass.
            foreach (string rootFolder in globalVarIGN.rootFolderList)
            {
                // With no backslash, LastIndexOf gives -1, so Substring(0) keeps the whole string
                // as the name.
                rootFolderName = rootFolder.Substring(rootFolder.LastIndexOf(@"\") + 1);
                if (globalVarIGN.boolStop)
                {
                    break;
                }
                // While paused, DoEvents keeps processing the calling thread's message queue,
                // which lets the UI clear boolPause or set boolStop.
                while (globalVarIGN.boolPause)
                {
                    Application.DoEvents();
                }

                //CONVERT EACH ROOT FOLDER TO SEPRATE PST
                if (globalVarIGN.separatePst)
                {
                    //CREATE PST FILE
                    pstName = rootFolderName;
                    // The previous root's PST is released before the next one is created. On the
                    // first pass pst is still null, which the null-conditional call allows.
                    pst?.Dispose();
                    pst = Aspose.Email.Storage.Pst.PersonalStorage.Create(tempOutputForPst + @"\" + pstName + ".pst", FileFormatVersion.Unicode);
                    pst.Store.ChangeDisplayName(Application.ProductName);
                }

                
                // A stop breaks only the current loop, and the loop outside it checks boolStop
                // again, so a stop unwinds level by level.
                foreach (string subFolder in globalVarIGN.folderList)
                {
                    if (globalVarIGN.boolStop)
                    {
                        break;
                    }
                    while (globalVarIGN.boolPause)
                    {
                        Application.DoEvents();
                    }
                    // The trailing backslash keeps sibling names apart. With root D:\Mail\Inbox,
                    // the folder D:\Mail\Inbox\Work matches but D:\Mail\Inbox2 does not.
                    if (subFolder == rootFolder || subFolder.Contains(rootFolder + @"\"))
                    {
                        // Replace removes every occurrence of the root text. D:\Mail\Inbox\Work
                        // leaves \Work, which becomes Inbox\Work below, and the root itself leaves
                        // an empty string.
                        relativeFolder = subFolder.Replace(rootFolder, "");

                        if (relativeFolder == "" || relativeFolder == null)
                        {
                            relativeFolder = rootFolderName;
                        }
                        else
                        {
                            relativeFolder = rootFolderName + relativeFolder;
                        }

                        // A name without a backslash is a single top-level folder in the PST. The
                        // code treats a null from GetSubFolder as "not present" and adds the
                        // folder instead.
                        if (!relativeFolder.Contains(@"\"))
                        {
                            //CREATE FOLDER
                            if ((pstFolder = pst.RootFolder.GetSubFolder(relativeFolder)) == null)
                            {
                                pstFolder = pst.RootFolder.AddSubFolder(relativeFolder);
                            }
                        }
                        else
                        {
                            pstFolder = null;
                            FolderInfo existingFolder = null;
                            //break folder
                            string[] arrFolder = relativeFolder.Split(new Char[] { '\\' });
                            // Walks the path one segment at a time, reusing each level that
                            // already exists and adding the missing ones. Inbox\Work\Projects ends
                            // with pstFolder pointing at Projects.
                            foreach (string folder in arrFolder)
                            {
                                //CREATE FOLDER
                                if (pstFolder == null)
                                {
                                    pstFolder = pst.RootFolder.GetSubFolder(folder);
                                    if (pstFolder == null)
                                    {
                                        pstFolder = pst.RootFolder.AddSubFolder(folder);
                                    }
                                }
                                else
                                {
                                    existingFolder = pstFolder.GetSubFolder(folder);
                                    if (null == existingFolder)
                                    {
                                        pstFolder = pstFolder.AddSubFolder(folder);
                                    }
                                    else
                                    {
                                        pstFolder = existingFolder;
                                    }
                                }
                            }

                        }
                        DirectoryInfo di = new DirectoryInfo(subFolder + @"\");
                        // Only files directly in this folder are read, since subfolders appear as
                        // their own entries in folderList.
                        FileInfo[] emlFiles = di.GetFiles("*.eml");

                        // These progress fields are reset for each folder, so totalMail and
                        // mailCount describe only the folder being converted.
                        globalVarIGN.totalMail = emlFiles.Count();
                        globalVarIGN.mailCount = 0;
                        globalVarIGN.currentFolder = subFolder.Substring(subFolder.LastIndexOf(@"\") + 1);
                        // Counts the messages added from this folder. The Demo limit is checked
                        // against it, so that limit applies per folder.
                        int i = 0;

                        
                        foreach (FileInfo emlFile in emlFiles)
                        {
                            try
                            {
                                if (globalVarIGN.boolStop)
                                {
                                    break;
                                }
                                while (globalVarIGN.boolPause)
                                {
                                    Application.DoEvents();
                                }

                                if (globalVarIGN.licenseType == "Demo")
                                {
                                    // In Demo mode at most 50 messages per folder are added before
                                    // moving to the next folder.
                                    if (i >= 50)
                                    {
                                        break;
                                    }
                                }

                                globalVarIGN.currentFile = emlFile.Name;
                                
                                
                                // The .eml file is read by path, turned into a MAPI message, and
                                // stored in the folder picked above. If this throws, the catch
                                // skips the file and neither counter advances.
                                pstFolder.AddMessage(Aspose.Email.Mapi.MapiMessage.FromMailMessage(emlFile.FullName));
                                
                                globalVarIGN.mailCount++;
                                i++;
                                
                                //SPLIT PST IN GIVEN MB
                                if (globalVarIGN.splitPst == true)
                                {
                                    // The PST on disk is measured after every message, so a split
                                    // happens once the file has reached the limit, never before.
                                    double size = 0;
                                    FileInfo fileSize = new FileInfo(tempOutputForPst + @"\" + pstName + ".pst");

                                    //CONVERT INTO BYTE
                                    if(globalVarIGN.splitSize.Contains("MB"))
                                    {
                                        // splitSize is text such as "500 MB", which becomes 500 ×
                                        // 1024 × 1024 = 524,288,000 bytes. Text with neither unit
                                        // leaves size at 0, so the check below is true after every
                                        // message.
                                        size = Convert.ToDouble(globalVarIGN.splitSize.Replace(" MB","")) * 1024 * 1024;
                                    }
                                    else if (globalVarIGN.splitSize.Contains("GB"))
                                    {
                                        size = Convert.ToDouble(globalVarIGN.splitSize.Replace(" GB", "")) * 1024 * 1024 * 1024;
                                    }
                                    
                                    if (fileSize.Length >= size)
                                    {
                                        // Everything from the first '(' is dropped before the new
                                        // number is added. Converted PST…(1) therefore becomes
                                        // Converted PST…(2), not Converted PST…(1)(2).
                                        pstName = pstName.Split(new Char[] { '(' })[0] + "(" + splitNumber + ")";
                                        splitNumber++;
                                        // The full PST is closed before its successor is created,
                                        // so each file on disk is complete when the next one
                                        // starts.
                                        pst.Dispose();
                                        //CREATE PST FILE
                                        pst = Aspose.Email.Storage.Pst.PersonalStorage.Create(tempOutputForPst + @"\" + pstName + ".pst", FileFormatVersion.Unicode);

                                        // The same folder path is rebuilt inside the new PST, so
                                        // the rest of this folder's messages land under the same
                                        // hierarchy as before the split.
                                        if (!relativeFolder.Contains(@"\"))
                                        {
                                            //CREATE FOLDER
                                            if ((pstFolder = pst.RootFolder.GetSubFolder(relativeFolder)) == null)
                                            {
                                                pstFolder = pst.RootFolder.AddSubFolder(relativeFolder);
                                            }
                                        }
                                        else
                                        {
                                            pstFolder = null;
                                            FolderInfo existingFolder = null;
                                            //break folder
                                            string[] arrFolder = relativeFolder.Split(new Char[] { '\\' });
                                            foreach (string folder in arrFolder)
                                            {
                                                //CREATE FOLDER
                                                if (pstFolder == null)
                                                {
                                                    pstFolder = pst.RootFolder.GetSubFolder(folder);
                                                    if (pstFolder == null)
                                                    {
                                                        pstFolder = pst.RootFolder.AddSubFolder(folder);
                                                    }
                                                }
                                                else
                                                {
                                                    existingFolder = pstFolder.GetSubFolder(folder);
                                                    if (null == existingFolder)
                                                    {
                                                        pstFolder = pstFolder.AddSubFolder(folder);
                                                    }
                                                    else
                                                    {
                                                        pstFolder = existingFolder;
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // A failure in any step skips only this file, and the loop moves
                                // on to the next message.
                                continue;
                            }
                        }

                    }

                }
            }

            
            // Releases the last PST still open, whether the loops ended normally or through a
            // stop.
            pst?.Dispose();
            globalVarIGN.mailCount = 0;
            // boolClose is the completion signal for whoever is watching the shared state.
            globalVarIGN.boolClose = true;
        }

        
        /// <summary>
        /// Loads each .eml with Aspose.Email, saves it as HTML in the temp tree, and has UseOffice
        /// turn that HTML into a PDF. The PDF goes to the output folder, or into the temp folder
        /// for later merging when singlePdf is set.
        /// </summary>
        public static void IgnPdfConversion()
        {
            Aspose.Email.License license = new Aspose.Email.License();
            license.SetLicense("Aspose.Email.lic");

            UseOffice uo = new UseOffice();
            uo.Serial = "YOUR-USEOFFICE-SERIAL";
            HtmlSaveOptions hso = new HtmlSaveOptions();
            // IncludeMhtHeader writes the message header block into the HTML, so the sender,
            // subject and date appear in the resulting PDF above the body.
            hso.HtmlFormatOptions = HtmlFormatOptions.IncludeMhtHeader | HtmlFormatOptions.NativeMessageBodies;

            string outputPath = null;
            string attachmentNames;
            string fileName;
            string outputFile = "";
            string inputFile = "";
            MailMessage message = null;

            //DELETE ALREADY CREATED FILE
            if (Directory.Exists(tempPath))
            {
                // Any leftover files from an earlier run are cleared, so MergePdf later sees only
                // PDFs made by this run.
                Directory.Delete(tempPath, true);
            }
            Directory.CreateDirectory(tempPath);

            //CREATE FOLDERS IN OUTPUT LOCATION
            //CHECK OUTPUT FOLDER IS PRESENT OR NOT
            string startTime = DateTime.Now.ToString("dd-MM-yy HH-mm-ss-tt");
            if (!Directory.Exists(globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime))
            {
                Directory.CreateDirectory(globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime + "/" + globalVarIGN.outputFormat);
            }
            outputPath = globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime + "/" + globalVarIGN.outputFormat;
            globalVarIGN.outputPath = outputPath;
            

            string rootFolderName = null;
            string strTemp = null;

            foreach (string rootFolder in globalVarIGN.rootFolderList)
            {
                rootFolderName = rootFolder.Substring(rootFolder.LastIndexOf(@"\") + 1);
                if (globalVarIGN.boolStop)
                {
                    break;
                }
                while (globalVarIGN.boolPause)
                {
                    Application.DoEvents();
                }

                
                // Folders are matched to the current root the same way as in the PST conversion,
                // and the same root-relative path, such as Inbox\Work, is mirrored under both the
                // output and temp folders.
                foreach (string folder in globalVarIGN.folderList)
                {
                    if (globalVarIGN.boolStop)
                    {
                        break;
                    }
                    while (globalVarIGN.boolPause)
                    {
                        Application.DoEvents();
                    }
                    if (folder == rootFolder || folder.Contains(rootFolder + @"\"))
                    {
                        strTemp = folder.Replace(rootFolder, "");

                        if (strTemp == "" || strTemp == null)
                        {
                            strTemp = rootFolderName;
                        }
                        else
                        {
                            strTemp = rootFolderName + strTemp;
                        }

                        // A failure outside a single message, such as listing the folder or
                        // merging, abandons the rest of this folder and continues with the next
                        // one.
                        try
                        {
                            //CREATE FOLDERS IN OUTPUT
                            Directory.CreateDirectory(outputPath + "\\" + strTemp);
                            Directory.CreateDirectory(tempPath + "\\" + strTemp);

                            DirectoryInfo di = new DirectoryInfo(folder);
                            FileInfo[] emlFiles = di.GetFiles("*.eml");
                            globalVarIGN.totalMail = emlFiles.Count();
                            globalVarIGN.mailCount = 0;
                            globalVarIGN.currentFolder = folder.Substring(folder.LastIndexOf(@"\") + 1);
                            // j numbers duplicate PDF names and i counts messages for the Demo
                            // limit. Both restart at 0 for each folder.
                            int j = 0;
                            int i = 0;


                            foreach (FileInfo emlFile in emlFiles)
                            {
                                try
                                {
                                    if (globalVarIGN.boolStop)
                                    {
                                        break;
                                    }
                                    while (globalVarIGN.boolPause)
                                    {
                                        Application.DoEvents();
                                    }

                                    if (globalVarIGN.licenseType == "Demo")
                                    {
                                        if (i >= 50)
                                        {
                                            break;
                                        }
                                    }
                                    globalVarIGN.currentFile = emlFile.Name;

                                    message = Aspose.Email.MailMessage.Load(emlFile.FullName);

                                    //create attacment filder 
                                    Directory.CreateDirectory(outputPath + "\\" + strTemp + "\\Attachment\\");
                                    string attachPath = outputPath + "\\" + strTemp + "\\Attachment\\";

                                    attachmentNames = null;
                                    fileName = Path.GetFileNameWithoutExtension(emlFile.FullName);
                                    // The HTML copy keeps the .eml file's own name, so names in
                                    // the temp folder stay unique within one disk folder.
                                    message.Save(tempPath + "\\" + strTemp + "\\" + fileName + ".html", hso);
                                    inputFile = tempPath + "\\" + strTemp + "\\" + fileName + ".html";
                                    // Word is started per message, and ConvertFile is followed by
                                    // CloseWord. A return code of 1 ends the whole conversion at
                                    // once, leaving the remaining messages and folders
                                    // unprocessed.
                                    int ret = uo.InitWord();
                                    if (ret == 1)
                                        return;
                                    string outPut = null;
                                    if (globalVarIGN.singlePdf == false)
                                    {
                                        if (message.From == null)
                                        {
                                            // The date is written day, month, year whatever the
                                            // culture, as createFileName reads it. A fixed address
                                            // stands in when the message has no sender.
                                            fileName = createFileName(message.Date.ToString("dd-MM-yyyy"), StringExtention.clean(message.Subject), "from@domain.com");
                                        }
                                        else
                                        {
                                            fileName = createFileName(message.Date.ToString("dd-MM-yyyy"), StringExtention.clean(message.Subject), message.From.Address);
                                        }
                                        // The name is cut to 80 characters before any "(n)"
                                        // suffix, so the suffix and the .pdf extension are added
                                        // after the cut.
                                        if (fileName.Length > 80)
                                        {
                                            fileName = fileName.Substring(0, 80);
                                        }

                                        if (File.Exists(outputPath + "\\" + strTemp + "\\" + fileName + ".pdf"))
                                        {
                                            // Probing starts at 1 and counts up. If X.pdf and
                                            // X(1).pdf already exist, this message becomes
                                            // X(2).pdf.
                                            j = 1;
                                            while (File.Exists(outputPath + "\\" + strTemp + "\\" + fileName + "(" + j + ").pdf"))
                                            {
                                                j++;
                                            }

                                            outputFile = outputPath + "\\" + strTemp + "\\" + fileName + "(" + j.ToString() + ").pdf";
                                            ret = uo.ConvertFile(inputFile, outputFile, SautinSoft.UseOffice.eDirection.Word_to_PDF);
                                            uo.CloseWord();
                                            // The path is kept without ".pdf" because
                                            // AddAttachment adds the extension itself.
                                            outPut = outputPath + "\\" + strTemp + "\\" + fileName + "(" + j.ToString() + ")";


                                        }
                                        else
                                        {
                                            outputFile = outputPath + "\\" + strTemp + "\\" + fileName + ".pdf";
                                            ret = uo.ConvertFile(inputFile, outputFile, SautinSoft.UseOffice.eDirection.Word_to_PDF);
                                            uo.CloseWord();
                                            outPut = outputPath + "\\" + strTemp + "\\" + fileName;


                                        }

                                        //STORE ATTACHMENT
                                        foreach (Attachment attachment in message.Attachments)
                                        {
                                            // Attachments are saved under their cleaned names into
                                            // one folder shared by every message in this disk
                                            // folder. Their names are then joined with '$', so
                                            // a.doc and b.png give "a.doc$b.png".
                                            attachment.Save(attachPath + AttachmentFileName(attachment));
                                            if (attachmentNames == null)
                                            {
                                                attachmentNames = AttachmentFileName(attachment);
                                            }
                                            else
                                            {
                                                attachmentNames = attachmentNames + "$" + AttachmentFileName(attachment);
                                            }
                                        }

                                        //MERGE ATTACHMENT IN PDF
                                        if (globalVarIGN.embedAttach && !globalVarIGN.singlePdf)
                                        {
                                            if (message.Attachments.Count > 0)
                                            {
                                                // After embedding, AddAttachment empties the
                                                // Attachment folder, so with embedding the
                                                // attachments live only inside the PDF.
                                                AddAttachment(outPut, attachmentNames, attachPath);
                                                attachmentNames = null;
                                            }
                                        }
                                    }
                                    //ALL PDF IN ONE OR TWO FILE
                                    else
                                    {
                                        // In merge mode the PDF keeps the .eml-based name in the
                                        // temp folder. j here continues from its current value
                                        // instead of restarting at 1.
                                        if (File.Exists(tempPath + "\\" + strTemp + "\\" + fileName + ".pdf"))
                                        {
                                            j++;
                                            while (File.Exists(tempPath + "\\" + strTemp + "\\" + fileName + "(" + j + ").pdf"))
                                            {
                                                j++;
                                            }

                                            outputFile = tempPath + "\\" + strTemp + "\\" + fileName + "(" + j.ToString() + ").pdf";
                                            ret = uo.ConvertFile(inputFile, outputFile, SautinSoft.UseOffice.eDirection.Word_to_PDF);
                                            uo.CloseWord();

                                        }
                                        else
                                        {
                                            outputFile = tempPath + "\\" + strTemp + "\\" + fileName + ".pdf";
                                            ret = uo.ConvertFile(inputFile, outputFile, SautinSoft.UseOffice.eDirection.Word_to_PDF);
                                            uo.CloseWord();
                                        }
                                        //STORE ATTACHMENT
                                        foreach (Attachment attachment in message.Attachments)
                                        {
                                            // Here the attachments stay in the output Attachment
                                            // folder until MergeAttachment embeds them all in the
                                            // merged PDF.
                                            attachment.Save(attachPath + AttachmentFileName(attachment));
                                        }
                                    }

                                }

                                catch
                                {
                                    continue;
                                }
                                // Reached only when the message converted without an exception,
                                // because the catch jumps past these increments.
                                globalVarIGN.mailCount++;
                                i++;
                                Application.DoEvents();

                            }

                            if (globalVarIGN.singlePdf == true)
                            {
                                string[] pdfFiles = Directory.GetFiles(tempPath + "\\" + strTemp + "\\", "*.pdf");
                                if (pdfFiles.Count() != 0)
                                {
                                    // The merged file is named after the last segment of the disk
                                    // folder, for example output\Inbox\Work\Work.pdf. MergePdf
                                    // deletes the temp folder when it succeeds.
                                    MergePdf(tempPath + "\\" + strTemp + "\\", outputPath + "\\" + strTemp + "\\" + globalVarIGN.currentFolder);

                                    //Merge atachment and pdf selected at last
                                    if (globalVarIGN.embedAttach)
                                        MergeAttachment(outputPath + "\\" + strTemp, tempPath + "\\" + strTemp);

                                }

                            }

                            //IF ATTACHMENT FOLDER IS EMPTY THEN DELETE
                            if (Directory.Exists(outputPath + "\\" + strTemp + "\\" + "Attachment"))
                            {
                                // An Attachment folder that is still empty is removed, so output
                                // folders without attachments contain only PDFs.
                                if (Directory.GetFiles(outputPath + "\\" + strTemp + "\\" + "Attachment\\").Length == 0) Directory.Delete(outputPath + "\\" + strTemp + "\\" + "Attachment");
                            }


                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }

            
            globalVarIGN.boolClose = true;
        }

        
        /// <summary>
        /// Follows the same steps as IgnPdfConversion, but renders each message's HTML to PDF bytes
        /// with NReco's HtmlToPdfConverter instead of UseOffice. It walks folderList directly and
        /// works out the root of each folder from the folders processed before it.
        /// </summary>
        public static void IgnPdfConversionFromHtml()
        {
            Aspose.Email.License license = new Aspose.Email.License();
            license.SetLicense("Aspose.Email.lic");


            string outputPath = null;
            string fileName;
            string rootFolder = null;
            MailMessage message = null;

            //DELETE ALREADY CREATED FILE
            if (Directory.Exists(tempPath))
            {
                Directory.Delete(tempPath, true);
            }
            Directory.CreateDirectory(tempPath);

            //CREATE FOLDERS IN OUTPUT LOCATION
            //CHECK OUTPUT FOLDER IS PRESENT OR NOT
            string startTime = DateTime.Now.ToString("dd-MM-yy HH-mm-ss-tt");
            if (!Directory.Exists(globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime))
            {
                Directory.CreateDirectory(globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime + "/" + globalVarIGN.outputFormat);
            }
            outputPath = globalVarIGN.outputPath + "/" + Application.ProductName + "_" + startTime + "/" + globalVarIGN.outputFormat;
            globalVarIGN.outputPath = outputPath;

            //GENERATE PDF
            foreach (string folder in globalVarIGN.folderList)
            {
                if (globalVarIGN.boolStop)
                {
                    break;
                }
                while (globalVarIGN.boolPause)
                {
                    Application.DoEvents();
                }

                string data;
                if (folder.Contains(":"))
                {
                    // Removing the first three characters strips a drive prefix such as C:\. A
                    // folder that is only a drive root therefore gives an empty string and is
                    // skipped below.
                    data = folder.Remove(0, 3);
                    if (data.Contains(@"Users\dev\Desktop"))
                    {
                        // When the remainder contains a particular desktop path, 18 more
                        // characters are removed. data is used only for the emptiness test that
                        // follows.
                        data = data.Remove(0, 18);
                    }
                }
                else
                {
                    data = folder;
                }

                if (data != "")
                {
                    //SET OUTPUTPATH FOR MULTIPLE EMAIL DOC
                    string[] pathValue = null;
                    pathValue = folder.Split(new Char[] { '\\' });
                    string path = null;


                    FileInfo[] emlFiles = null;
                    try
                    {
                        //NOW CONVERT IF SELECTED
                        DirectoryInfo di = new DirectoryInfo(folder + @"\");
                        emlFiles = di.GetFiles("*.eml");
                        globalVarIGN.totalMail = emlFiles.Count();
                        globalVarIGN.mailCount = 0;
                        globalVarIGN.currentFolder = folder.Substring(folder.LastIndexOf(@"\") + 1);

                        //GET RELATIVE PATH FOR EACH FOLDER
                        if (rootFolder == null || !folder.Contains(rootFolder))
                        {
                            rootFolder = folder;
                            path = pathValue[(pathValue.Length) - 1];
                        }
                        else
                        {
                            string[] rootFolderParts = rootFolder.Split(new Char[] { '\\' });
                            // The parent of the root is found by deleting "\" plus the root's last
                            // segment. With root D:\Mail\Inbox and folder D:\Mail\Inbox\Work, the
                            // parent is D:\Mail and path becomes Inbox\Work.
                            string rootParentFolder = rootFolder.Replace(@"\" + rootFolderParts[(rootFolderParts.Length) - 1], "");
                            path = folder.Replace(rootParentFolder + @"\", "");
                        }
                        Directory.CreateDirectory(outputPath + "\\" + path + @"\");
                        Directory.CreateDirectory(tempPath + "\\" + path);

                        //COUNT FOR ALL FILE ATTACHMENT
                        int j = 0;
                        int i = 0;

                        foreach (FileInfo file in emlFiles)
                        {
                            try
                            {
                                if (globalVarIGN.boolStop)
                                {
                                    break;
                                }
                                while (globalVarIGN.boolPause)
                                {
                                    Application.DoEvents();
                                }

                                if (globalVarIGN.licenseType == "Demo")
                                {
                                    if (i >= 50)
                                    {
                                        break;
                                    }
                                }
                                globalVarIGN.currentFile = file.Name;


                                message = Aspose.Email.MailMessage.Load(file.FullName);

                                //create attacment filder 
                                Directory.CreateDirectory(outputPath + "\\" + path + "\\Attachment\\");
                                string attachPath = outputPath + "\\" + path + "\\Attachment\\";
                                string attachmentNames = null;
                                fileName = Path.GetFileNameWithoutExtension(file.FullName);
                                HtmlSaveOptions so = new HtmlSaveOptions();
                                so.HtmlFormatOptions = HtmlFormatOptions.IncludeMhtHeader | HtmlFormatOptions.NativeMessageBodies;
                                message.Save(tempPath + "\\" + path + "\\" + fileName + ".html", so);

                                // The HTML is read back as text so image sources can be edited
                                // before conversion.
                                string html = File.ReadAllText(tempPath + "\\" + path + "\\" + fileName + ".html");
                                if (html.Contains("<img"))
                                {
                                    htmlDocument.LoadHtml(html);

                                    // SelectNodes returns null when nothing matches, as when no
                                    // image has a source, so an empty list stands in for it.
                                    foreach (HtmlNode link in htmlDocument.DocumentNode.SelectNodes("//img[@src]") ?? Enumerable.Empty<HtmlNode>())
                                    {
                                        string hrefValue = link.Attributes["src"].Value;
                                        // Any src containing "http" is erased everywhere it
                                        // appears in the text, leaving the converter no remote
                                        // address to load for that image.
                                        if (hrefValue.Contains("http"))
                                            html = html.Replace(hrefValue, "");
                                    }
                                }

                                var htmlToPdf = new HtmlToPdfConverter();
                                // The PDF is produced in memory and written to disk only once its
                                // final name is known.
                                var pdfBytes = htmlToPdf.GeneratePdf(html);
                                string outPut = null;
                                //STORE IN ONE PDF FOR EACH EMAIL
                                if (globalVarIGN.singlePdf == false)
                                {
                                    if (message.From == null)
                                    {
                                        fileName = createFileName(message.Date.ToString("dd-MM-yyyy"), StringExtention.clean(message.Subject), "from@domain.com");
                                    }
                                    else
                                    {
                                        fileName = createFileName(message.Date.ToString("dd-MM-yyyy"), StringExtention.clean(message.Subject), message.From.Address);
                                    }
                                    if (fileName.Length > 80)
                                    {
                                        fileName = fileName.Substring(0, 80);
                                    }

                                    if (File.Exists(outputPath + "\\" + path + "\\" + fileName + ".pdf"))
                                    {
                                        j = 1;
                                        while (File.Exists(outputPath + "\\" + path + "\\" + fileName + "(" + j + ").pdf"))
                                        {
                                            j++;
                                        }
                                        // Same duplicate numbering as the UseOffice route: the
                                        // first free X(n).pdf with n starting at 1.
                                        File.WriteAllBytes(outputPath + "\\" + path + "\\" + fileName + "(" + j.ToString() + ").pdf", pdfBytes);
                                        outPut = outputPath + "\\" + path + "\\" + fileName + "(" + j.ToString() + ")";


                                    }
                                    else
                                    {
                                        File.WriteAllBytes(outputPath + "\\" + path + "\\" + fileName + ".pdf", pdfBytes);
                                        outPut = outputPath + "\\" + path + "\\" + fileName;


                                    }

                                    //STORE ATTACHMENT
                                    foreach (Attachment attachment in message.Attachments)
                                    {
                                        attachment.Save(attachPath + AttachmentFileName(attachment));
                                        if (attachmentNames == null)
                                        {
                                            attachmentNames = AttachmentFileName(attachment);
                                        }
                                        else
                                        {
                                            attachmentNames = attachmentNames + "$" + AttachmentFileName(attachment);
                                        }
                                    }

                                    //MERGE ATTACHMENT IN PDF
                                    if (globalVarIGN.embedAttach && !globalVarIGN.singlePdf)
                                    {
                                        if (message.Attachments.Count > 0)
                                        {
                                            AddAttachment(outPut, attachmentNames, attachPath);
                                            attachmentNames = null;
                                        }
                                    }
                                }
                                //ALL PDF IN ONE OR TWO FILE
                                else
                                {
                                    if (File.Exists(tempPath + "\\" + path + "\\" + fileName + ".pdf"))
                                    {
                                        // In merge mode j continues from its previous value within
                                        // the folder, as in IgnPdfConversion.
                                        j++;
                                        while (File.Exists(tempPath + "\\" + path + "\\" + fileName + "(" + j + ").pdf"))
                                        {
                                            j++;
                                        }
                                        File.WriteAllBytes(tempPath + "\\" + path + "\\" + fileName + "(" + j.ToString() + ").pdf", pdfBytes);

                                    }
                                    else
                                    {
                                        File.WriteAllBytes(tempPath + "\\" + path + "\\" + fileName + ".pdf", pdfBytes);
                                    }
                                    //STORE ATTACHMENT
                                    foreach (Attachment attachment in message.Attachments)
                                    {
                                        attachment.Save(attachPath + AttachmentFileName(attachment));
                                    }
                                }


                            }
                            catch
                            {
                                continue;
                            }
                            globalVarIGN.mailCount++;
                            i++;
                            Application.DoEvents();

                        }
                        //MERGE PDF IN ONE SINGLE PDF
                        if (globalVarIGN.singlePdf == true)
                        {
                            string[] pdfFiles = Directory.GetFiles(tempPath + "\\" + path + "\\", "*.pdf");
                            if (pdfFiles.Count() != 0)
                            {
                                // Joins this folder's temp PDFs into one file named after the
                                // folder. MergeAttachment then embeds the saved attachments into
                                // it.
                                MergePdf(tempPath + "\\" + path + "\\", outputPath + "\\" + path + "\\" + globalVarIGN.currentFolder);

                                //Merge atachment and pdf selected at last
                                if (globalVarIGN.embedAttach)
                                    MergeAttachment(outputPath + "\\" + path, tempPath + "\\" + path);

                            }

                        }

                        //IF ATTACHMENT FOLDER IS EMPTY THEN DELETE
                        if (Directory.Exists(outputPath + "\\" + path + "\\" + "Attachment"))
                        {
                            if (Directory.GetFiles(outputPath + "\\" + path + "\\" + "Attachment\\").Length == 0) Directory.Delete(outputPath + "\\" + path + "\\" + "Attachment");
                        }


                    }
                    catch
                    {
                        // A folder-level failure skips the remainder of this folder only.
                        continue;
                    }
                }
            }

            
            globalVarIGN.boolClose = true;
        }

        
        /// <summary>
        /// Joins every PDF in getPath, page by page, into fileName + ".pdf" and then deletes
        /// getPath. Any exception in the copying phase leaves getPath in place.
        /// </summary>
        public static void MergePdf(string getPath, string fileName)
        {
            // Files are ordered newest first by creation time, so the pages of the most recently
            // created PDF come first in the merged file.
            var files = Directory.GetFiles(getPath, "*.pdf").OrderByDescending(d => new FileInfo(d).CreationTime);
            if (files.Count() == 0)
            {
                return;
            }
            Document document = new Document();
            // The output stream is opened before any input is read, so a failure later in the
            // method can leave a partial file behind.
            PdfCopy copy = new PdfCopy(document, new FileStream(fileName + ".pdf", FileMode.Create));
            if (copy == null)
            {

                return;
            }
            else
            {
                try
                {
                    document.Open();
                    foreach (var file in files)
                    {
                        PdfReader reader;
                        try
                        {
                            reader = new PdfReader(file);
                        }
                        catch
                        {
                            // A temp PDF that cannot be read is left out, and the rest are merged.
                            continue;
                        }
                        // Named destinations are resolved in each source so links inside the
                        // copied pages still point to the right pages.
                        reader.ConsolidateNamedDestinations();
                        // PdfReader numbers pages from 1, so the loop runs from 1 to NumberOfPages
                        // inclusive.
                        for (int p = 1; p <= reader.NumberOfPages; p++)
                        {
                            var page = copy.GetImportedPage(reader, p);
                            copy.AddPage(page);
                        }
                        reader.Close();
                    }

                    copy.Close();
                    document.Close();
                    // The temp folder and all its PDFs are deleted only after the merged file has
                    // been closed.
                    Directory.Delete(getPath, true);
                }
                catch
                {
                    return;
                }
            }

        }

        
        /// <summary>
        /// Embeds every file in savePath\Attachment into the merged PDF savePath\currentFolder.pdf,
        /// then deletes that Attachment folder. filePath + ".pdf" serves as the spot where the
        /// original is set aside during the rebuild.
        /// </summary>
        public static void MergeAttachment(string savePath, string filePath)
        {
            PdfReader reader = null;
            try
            {
                //OUTPUTPATH
                if(File.Exists(savePath + "\\" + globalVarIGN.currentFolder + ".pdf")) File.Move(savePath + "\\" + globalVarIGN.currentFolder + ".pdf", filePath + ".pdf");
                reader = new PdfReader(filePath + ".pdf");
                Document document = new Document();
                MemoryStream ms = new MemoryStream();
                PdfWriter writer = PdfWriter.GetInstance(document, ms);
                document.Open();
                document.AddDocListener(writer);
                string[] files = Directory.GetFiles(savePath + "\\" + "Attachment");
                //FILE PATH
                foreach (string file in files)
                {
                    // The full path of each file is passed as both source and display name, so the
                    // embedded entry is named with the whole path.
                    PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(writer, file, file, null);
                    writer.AddFileAttachment(fs);
                }

                // Each source page is drawn onto a new page of the same size. For pages rotated 90
                // or 270 degrees, the matrix (0, -1, 1, 0) turns the content a quarter turn, and
                // the offset, the page height after rotation, shifts it back onto the page.
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    document.SetPageSize(reader.GetPageSize(i));
                    document.NewPage();
                    PdfContentByte cb = writer.DirectContent;
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    int rotation = reader.GetPageRotation(i);
                    if (rotation == 90 || rotation == 270)
                        cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                    else
                        cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
                }
                document.Close();
                reader.Close();
                // The new PDF is written only after document.Close has flushed everything into the
                // memory stream.
                File.WriteAllBytes(savePath + "\\" + globalVarIGN.currentFolder + ".pdf", ms.ToArray());
                ms.Close();
                File.Delete(filePath + ".pdf");
                Directory.Delete(savePath + "\\" + "Attachment", true);
            }
            catch
            {
                reader?.Close();
                // If the rebuild failed before the new file was written, the set-aside original is
                // moved back so the merged PDF is not lost.
                if (!File.Exists(savePath + "\\" + globalVarIGN.currentFolder + ".pdf") && File.Exists(filePath + ".pdf")) File.Move(filePath + ".pdf", savePath + "\\" + globalVarIGN.currentFolder + ".pdf");
                return;
            }

        }

        
        /// <summary>
        /// Embeds the attachments named in attachmentNames, a '$'-separated list, into the PDF at
        /// savePath + ".pdf". Afterwards every file in attachPath is deleted, including the saved
        /// attachments, so with embedding they exist only inside the PDF.
        /// </summary>
        public static void AddAttachment(string savePath, string attachmentNames, string attachPath)
        {
            PdfReader reader = null;
            try
            {
                // The original PDF is moved aside first so that the rebuilt file can be written
                // under its old name, and is moved back if embedding fails.
                File.Move(savePath + ".pdf", attachPath + "MergeAttach.pdf");
                // Reading from the moved copy frees the original name, so the rebuilt file can be
                // written there at 953.
                reader = new PdfReader(attachPath + "MergeAttach.pdf");
                Document document = new Document();
                MemoryStream ms = new MemoryStream();
                PdfWriter writer = PdfWriter.GetInstance(document, ms);
                document.Open();
                document.AddDocListener(writer);
                string[] files = attachmentNames.Split(new Char[] { '$' });
                foreach (string file in files)
                {
                    // Blank entries, such as from a doubled '$', are skipped so no empty path is
                    // embedded.
                    if (file.Trim() != "")
                    {
                        // Each name is resolved against attachPath, where the caller saved the
                        // attachment under the same cleaned name.
                        PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(writer, attachPath + file, attachPath + file, null);
                        writer.AddFileAttachment(fs);
                    }

                }
                // Pages are copied the same way as in MergeAttachment, with quarter-turned pages
                // redrawn upright.
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    document.SetPageSize(reader.GetPageSize(i));
                    document.NewPage();
                    PdfContentByte cb = writer.DirectContent;
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    int rotation = reader.GetPageRotation(i);
                    if (rotation == 90 || rotation == 270)
                        cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                    else
                        cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
                }
                document.Close();
                File.WriteAllBytes(savePath + ".pdf", ms.ToArray());
                reader.Close();
                ms.Close();

                DirectoryInfo di = new DirectoryInfo(attachPath);
                FileInfo[] fileInfoCollection = di.GetFiles();
                foreach (FileInfo file in fileInfoCollection)
                {
                    // This also deletes the set-aside MergeAttach.pdf, since it sits in the same
                    // folder.
                    file.Delete();
                }
            }
            catch
            {
                reader?.Close();
                // The original PDF is restored only if no new file was written under its name and
                // the set-aside copy still exists.
                if (!File.Exists(savePath + ".pdf") && File.Exists(attachPath + "MergeAttach.pdf")) File.Move(attachPath + "MergeAttach.pdf", savePath + ".pdf");
                return;
            }
        }

       
        /// <summary>
        /// Colons are removed first, and then Path.GetFileName drops any directory part, so a name
        /// such as ..\x\report.pdf is saved as report.pdf.
        /// </summary>
        private static string AttachmentFileName(Attachment attachment)
        {
            return Path.GetFileName(attachment.Name.Replace(":", ""));
        }

        /// <summary>
        /// Builds a file name from the subject, sender and date according to strNameformat, with no
        /// separators between the parts. A format it does not recognise, like "Subject", returns
        /// the subject unchanged.
        /// </summary>
        public static string createFileName(string mailDate, string mailSubject, string mailFrom)
        {
            string[] dmy;
            // The callers pass dd-MM-yyyy, so dmy holds day, month and year in that order. A date
            // with fewer than three parts throws here, which makes the caller skip the message.
            if (mailDate.Contains("-"))
            {
                dmy = mailDate.Split(new Char[] { '-' });
            }
            else
            {
                dmy = mailDate.Split(new Char[] { '/' });
            }

            if (globalVarIGN.strNameformat == "Subject")
            {
            }
            else if (globalVarIGN.strNameformat == "Subject + Date(DD - MM - YYYY)")
            {
                // DD-MM-YYYY keeps the parts in their received order, and the date is appended
                // straight after the subject.
                mailDate = dmy[0] + "-" + dmy[1] + "-" + dmy[2];
                mailSubject += mailDate;
            }
            else if (globalVarIGN.strNameformat == "From + Subject + Date(YYYY - MM - DD)")
            {
                // YYYY-MM-DD reverses the parts. The result is sender, then subject, then date,
                // with nothing between them.
                mailDate = dmy[2] + "-" + dmy[1] + "-" + dmy[0];
                mailSubject = mailFrom + mailSubject + mailDate;
            }
            else if (globalVarIGN.strNameformat == "Date(DD - MM - YYYY) + From + Subject")
            {
                mailDate = dmy[0] + "-" + dmy[1] + "-" + dmy[2];
                mailSubject = mailDate + mailFrom + mailSubject;
            }
            else if (globalVarIGN.strNameformat == "Date(YYYY - MM - DD) + From + Subject")
            {
                mailDate = dmy[2] + "-" + dmy[1] + "-" + dmy[0];
                mailSubject = mailDate + mailFrom + mailSubject;
            }
            else if (globalVarIGN.strNameformat == "Date(MM - DD - YYYY) + From + Subject")
            {
                // MM-DD-YYYY swaps the first two parts and keeps the year last.
                mailDate = dmy[1] + "-" + dmy[0] + "-" + dmy[2];
                mailSubject = mailDate + mailFrom + mailSubject;
            }
            else if (globalVarIGN.strNameformat == "Date(YYYY - MM - DD) + Subject")
            {
                mailDate = dmy[2] + "-" + dmy[1] + "-" + dmy[0];
                mailSubject = mailDate + mailSubject;
            }
            return mailSubject;
        }
        

        /// <summary>
        /// Opens the HTML file for reading and creates or overwrites the PDF file. Both streams are
        /// closed by the using blocks even if CreatePdf throws.
        /// </summary>
        public static void GeneratePdfFromHtml(string inputFilename, string outputFilename)
        {
            using (FileStream htmlInput = new FileStream(inputFilename, FileMode.Open))
            {
                using (FileStream pdfOutput = new FileStream(outputFilename, FileMode.Create))
                {
                    CreatePdf(htmlInput, pdfOutput);
                }
            }
        }

        
        public static void CreatePdf(Stream htmlInput, Stream pdfOutput)
        {
            // A4 pages with 30-point margins on every side.
            using (Document pdfDocument = new Document(PageSize.A4, 30, 30, 30, 30))
            {
                PdfWriter pdfWriter = PdfWriter.GetInstance(pdfDocument, pdfOutput);
                XMLWorkerHelper xmlHelper = XMLWorkerHelper.GetInstance();
                pdfDocument.Open();
                // XMLWorker parses the input as XHTML, decoding it as UTF-8, and takes its fonts
                // from UnicodeFontFactory. The input therefore has to be well-formed XHTML.
                xmlHelper.ParseXHtml(pdfWriter, pdfDocument, htmlInput, null, Encoding.UTF8, new UnicodeFontFactory());
                // Closing the document finishes the PDF in pdfOutput before the using block
                // disposes the document.
                pdfDocument.Close();
            }
        }
        
    }
}
