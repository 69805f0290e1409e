// Stand-in for Excel's interop assemblies, which these machines lack: not Excel, only the members
// that Program.cs uses. ExportAsFixedFormat hands the PDF export to LibreOffice (soffice).
using System.Diagnostics;
using System.IO;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoFalse
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType
    {
        xlTypePDF
    }

    public enum XlSaveAction
    {
        xlDoNotSaveChanges
    }

    public class Application
    {
        public bool ScreenUpdating { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string filename, params object[] options)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("Workbook not found", filename);
            }

            return new Workbook(filename);
        }
    }

    public class Workbook
    {
        private readonly string path;

        public Workbook(string path)
        {
            this.path = path;
        }

        public bool Final { get; set; }
        public bool Saved { get; set; }

        public void ExportAsFixedFormat(XlFixedFormatType type, string filename, params object[] options)
        {
            // soffice names the PDF after the workbook, so it writes into a folder of its own first.
            var dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                Process.Start("soffice", new[] { "--headless", "--convert-to", "pdf:calc_pdf_Export", "--outdir", dir, path }).WaitForExit();
                var pdf = Path.Combine(dir, Path.GetFileNameWithoutExtension(path) + ".pdf");
                // soffice exits 0 even when it could not load the workbook: only a missing PDF tells.
                if (!File.Exists(pdf))
                {
                    throw new IOException("LibreOffice could not export " + path);
                }

                File.Move(pdf, filename, true);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Nothing is written back to the workbook.
        public void Close(params object[] options)
        {
        }
    }
}
