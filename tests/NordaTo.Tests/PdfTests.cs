/*
 * Runs the converter end to end through Start.Run on the "PDF" and "WORD" routes and reads the
 * results with pdftotext, pdfinfo and pdfdetach. Other tests call IGNConversion's merge,
 * HTML-to-PDF and file-name methods directly. Most tests share the fixture from MailFolder, and
 * every message carries the date that Start.Eml sets.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace NordaTo.Tests
{
    public class PdfTests
    {
        /// <summary>
        /// Two Inbox messages share one subject: a.eml has one attachment and b.eml has two. c.eml,
        /// in the subfolder Old, has none. Returns the mail folder that is passed as input.
        /// </summary>
        static string MailFolder(string work)
        {
            Start.Eml(work + "/mail/Inbox/a.eml", "Report: Q4/2020", null, 0, "notes.txt");
            Start.Eml(work + "/mail/Inbox/b.eml", "Report: Q4/2020", null, 0, "plan.txt", "list.txt");
            Start.Eml(work + "/mail/Inbox/Old/c.eml", "Old news");
            return work + "/mail";
        }

        /// <summary>
        /// pdfdetach -list starts with a line such as "3 embedded files", so the first word is the
        /// count. A PDF with no attachments gives 0.
        /// </summary>
        static int EmbeddedFiles(string pdf)
        {
            return int.Parse(Start.Tool("pdfdetach", "-list \"" + pdf + "\"").Split(' ')[0]);
        }

        [Fact]
        public void EachMessageGivesAPdfNamedBySubjectWithItsAttachmentsBesideAndRemoteImagesLeftOut()
        {
            string work = Start.NewFolder();
            Process server;
            string address = Start.LicenceServer(out server);
            // The licence service serves here only as an HTTP server that logs its requests. One
            // image points at it and the other has no src, and the log is checked afterwards for
            // remote.png.
            Start.Eml(work + "/mail/Inbox/d.eml", "Picture", "<p>Remote picture <img src=\"" + address + "remote.png\"> here <img alt=\"logo\"></p>");

            string output = Start.OutputFolder(Start.Run("PDF", work + "/out", MailFolder(work))) + "/mail";
            server.Kill();

            // The colon and slash are dropped from the subject, so "Report: Q4/2020" becomes
            // "Report Q42020". The second message with that name gets "(1)".
            Assert.Equal(new[] { "Picture.pdf", "Report Q42020(1).pdf", "Report Q42020.pdf" }, Directory.GetFiles(output + "/Inbox").Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(new[] { "list.txt", "notes.txt", "plan.txt" }, Directory.GetFiles(output + "/Inbox/Attachment").Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(new[] { output + "/Inbox/Old/Old news.pdf" }, Directory.GetFileSystemEntries(output + "/Inbox/Old"));
            string text = Start.Tool("pdftotext", "\"" + output + "/Inbox/Picture.pdf\" -");
            Assert.Contains("Subject: Picture", text);
            Assert.Contains("Remote picture", text);
            Assert.DoesNotContain("remote.png", server.StandardOutput.ReadToEnd());
        }

        [Theory]
        [InlineData("PDF")]
        [InlineData("WORD")]
        public void EmbedAttachPutsEachMessagesAttachmentsInItsPdf(string route)
        {
            string work = Start.NewFolder();
            Start.Eml(work + "/mail/Costs/e.eml", "Costs", null, 0, "costs$2020.txt");

            string output = Start.OutputFolder(Start.Run(route, work + "/out", MailFolder(work), "embedAttach=true")) + "/mail/Inbox";

            var pdfs = Directory.GetFiles(output).OrderBy(f => f).ToList();
            // a.eml embeds one file and b.eml two, so the sorted counts are 1 and 2, and no
            // Attachment folder is made.
            Assert.Equal(new[] { 1, 2 }, pdfs.Select(EmbeddedFiles).OrderBy(n => n));
            Assert.False(Directory.Exists(output + "/Attachment"));
            Assert.Contains("Subject: Report: Q4/2020", Start.Tool("pdftotext", "\"" + pdfs[0] + "\" -"));
            Assert.True(File.Exists(output + "/../Costs/Costs.pdf"));
        }

        [Theory]
        [InlineData("false", 0)]
        [InlineData("true", 3)]
        public void SinglePdfGivesOnePdfAFolderNamedAfterIt(string embedAttach, int embedded)
        {
            string work = Start.NewFolder();

            // With singlePdf, the two Inbox messages become a two-page Inbox.pdf. With embedAttach
            // on, their three attachments (1 + 2) are inside it; otherwise they go to Attachment.
            // The subfolder Old gets its own Old.pdf.
            string output = Start.OutputFolder(Start.Run("PDF", work + "/out", MailFolder(work), "singlePdf=true", "embedAttach=" + embedAttach)) + "/mail/Inbox";

            Assert.Contains("Pages:           2", Start.Tool("pdfinfo", "\"" + output + "/Inbox.pdf\""));
            Assert.Equal(embedded, EmbeddedFiles(output + "/Inbox.pdf"));
            Assert.Equal(embedded == 0, Directory.Exists(output + "/Attachment"));
            Assert.True(File.Exists(output + "/Old/Old.pdf"));
        }

        [Fact]
        public void MergePdfLeavesOutATempPdfThatCannotBeRead()
        {
            string work = Start.NewFolder();
            File.WriteAllText(work + "/page.html", "<html><body><p>Readable</p></body></html>");
            Directory.CreateDirectory(work + "/temp");
            IGNConversion.GeneratePdfFromHtml(work + "/page.html", work + "/temp/a.pdf");
            File.WriteAllText(work + "/temp/b.pdf", "not a PDF");

            // MergePdf gets the temp folder with a trailing slash and a target without an
            // extension, to which it adds .pdf. Only a.pdf can be read, giving the single page,
            // and the temp folder is removed afterwards.
            IGNConversion.MergePdf(work + "/temp/", work + "/Inbox");

            Assert.Contains("Pages:           1", Start.Tool("pdfinfo", "\"" + work + "/Inbox.pdf\""));
            Assert.False(Directory.Exists(work + "/temp"));
        }

        [Fact]
        public void DemoConvertsFiftyMessagesAFolder()
        {
            string work = Start.NewFolder();
            // There are 51 messages, but without activation the run converts only 50 of them.
            for (int i = 0; i < 51; i++) Start.Eml(work + "/mail/m" + i + ".eml", "Message " + i);

            string output = Start.OutputFolder(Start.Run("WORD", work + "/out", work + "/mail"));

            Assert.Equal(50, Directory.GetFiles(output + "/mail", "*.pdf").Length);
        }

        [Fact]
        public void AtATerminalPPausesAndCtrlCStopsTheConversion()
        {
            string work = Start.NewFolder();
            for (int i = 0; i < 20; i++) Start.Eml(work + "/mail/m" + i + ".eml", "Message " + i);
            string pdfs = work + "/out";
            int pausedLines = 0;
            bool held = false;

            string printed = Start.RunAtTerminal("", line =>
            {
                // Types p on each progress line for the 20 messages until a line containing
                // "paused" appears. After that first paused line, every later line gets no answer.
                if (line.Contains(" of 20") && pausedLines == 0 && !line.Contains("paused")) return "p";
                if (!line.Contains("paused") || ++pausedLines > 1) return null;
                Thread.Sleep(1000);
                int converted = Directory.GetFiles(pdfs, "*.pdf", SearchOption.AllDirectories).Length;
                Thread.Sleep(1000);
                held = converted == Directory.GetFiles(pdfs, "*.pdf", SearchOption.AllDirectories).Length;
                return "\u0003";
            }, "PDF", pdfs, work + "/mail");

            Assert.True(held);
            // Between 1 and 19 PDFs means the run stopped partway through.
            Assert.InRange(Directory.GetFiles(Start.OutputFolder(printed), "*.pdf", SearchOption.AllDirectories).Length, 1, 19);
        }

        [Theory]
        [InlineData("PDF")]
        [InlineData("WORD")]
        public void DateNamesAreWrittenDayMonthYearWhateverTheCulture(string route)
        {
            string work = Start.NewFolder();
            Start.Eml(work + "/mail/a.eml", "Report");

            string output = Start.OutputFolder(Start.Run(route, work + "/out", work + "/mail", "strNameformat=Subject + Date(DD - MM - YYYY)"));

            // Start runs the program under a German locale, which writes dates with dots. The name
            // must still read 25-12-2020, the date Start.Eml gives every message.
            Assert.True(File.Exists(output + "/mail/Report25-12-2020.pdf"));
        }

        [Theory]
        [InlineData("Subject", "Report")]
        [InlineData("Subject + Date(DD - MM - YYYY)", "Report25-12-2020")]
        [InlineData("From + Subject + Date(YYYY - MM - DD)", "a@b.comReport2020-12-25")]
        [InlineData("Date(DD - MM - YYYY) + From + Subject", "25-12-2020a@b.comReport")]
        [InlineData("Date(YYYY - MM - DD) + From + Subject", "2020-12-25a@b.comReport")]
        [InlineData("Date(MM - DD - YYYY) + From + Subject", "12-25-2020a@b.comReport")]
        [InlineData("Date(YYYY - MM - DD) + Subject", "2020-12-25Report")]
        public void CreateFileNameFollowsTheNameFormat(string format, string expected)
        {
            globalVarIGN.strNameformat = format;

            Assert.Equal(expected, IGNConversion.createFileName("25/12/2020", "Report", "a@b.com"));
        }

        [Fact]
        public void GeneratePdfFromHtmlKeepsCyrillicAndGreekText()
        {
            string work = Start.NewFolder();
            File.WriteAllText(work + "/page.html", "<html><body><h1>Quarterly report</h1><p>Plain text and <b>bold text</b>.</p>" +
                "<table><tr><td>Привет мир</td><td>Γειά σου κόσμε</td></tr></table></body></html>");

            IGNConversion.GeneratePdfFromHtml(work + "/page.html", work + "/page.pdf");

            string text = Start.Tool("pdftotext", "\"" + work + "/page.pdf\" -");
            foreach (string words in new[] { "Quarterly report", "bold text", "Привет мир", "Γειά σου κόσμε" })
                Assert.Contains(words, text);
            // pdfinfo's page size line must name A4.
            Assert.Contains("A4", Start.Tool("pdfinfo", "\"" + work + "/page.pdf\""));
        }
    }
}
