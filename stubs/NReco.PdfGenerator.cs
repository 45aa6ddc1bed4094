// Stand-in for NReco.PdfGenerator, which is not served. NReco wraps wkhtmltopdf; this hands the
// HTML to Debian's wkhtmltopdf and returns the PDF.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        public byte[] GeneratePdf(string htmlContent)
        {
            string work = Path.Combine(Path.GetTempPath(), "wkhtmltopdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            try
            {
                File.WriteAllText(Path.Combine(work, "in.html"), htmlContent, Encoding.UTF8);
                var info = new ProcessStartInfo("wkhtmltopdf", "-q --encoding utf-8 --load-error-handling ignore --load-media-error-handling ignore in.html out.pdf");
                info.WorkingDirectory = work;
                info.UseShellExecute = false;
                info.RedirectStandardError = true;
                using (Process process = Process.Start(info))
                {
                    string error = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    // Only a missing out.pdf counts as failure here, and the exit code is never
                    // checked. NReco itself throws when wkhtmltopdf exits with a non-zero code.
                    if (!File.Exists(Path.Combine(work, "out.pdf")))
                        throw new Exception("wkhtmltopdf failed: " + error);
                }
                return File.ReadAllBytes(Path.Combine(work, "out.pdf"));
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }
    }
}
