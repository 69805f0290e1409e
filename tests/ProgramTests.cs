/*
 * Runs the program's entry point in-process with console output captured, and checks three command
 * lines: a single argument prints usage and returns 1, a CSV file converts to a PDF through the
 * soffice-backed export and returns 0, and a missing workbook prints the conversion error, still
 * returns 0 and leaves no PDF.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace scExcelToPDF.Tests
{
    public class ProgramTests
    {
        // Runs the program's own Main as the command line does; returns its exit code and output.
        private static (int, string) Run(params string[] args)
        {
            // Kept so the finally block can restore it; later tests would otherwise write into
            // this writer.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // EntryPoint is Main, so the args array is passed as its one string[] argument.
                var main = Assembly.Load("scExcelToPDF").EntryPoint;
                return ((int)main.Invoke(null, new object[] { args }), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void OneArgumentPrintsUsageAndReturnsOne()
        {
            var (code, text) = Run("only-one.xlsx");
            Assert.Equal(1, code);
            Assert.Contains("Usage : scExcelToPDF infile outfile", text);
        }

        [Fact]
        public void ConvertsWorkbookToPdf()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var book = Path.Combine(dir, "book.csv");
            var pdf = Path.Combine(dir, "out.pdf");
            File.WriteAllText(book, "Name,Qty\nApples,3\n");
            var (code, text) = Run(book, pdf);
            Assert.Equal(0, code);
            Assert.DoesNotContain("Error occured", text);
            // A real PDF file begins with the bytes "%PDF".
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
        }

        [Fact]
        public void MissingWorkbookPrintsErrorAndReturnsZero()
        {
            var pdf = Path.Combine(Directory.CreateTempSubdirectory().FullName, "out.pdf");
            var (code, text) = Run("no-such-book.xlsx", pdf);
            Assert.Equal(0, code);
            Assert.Contains("Error occured for conversion of excel to PDF", text);
            Assert.False(File.Exists(pdf));
        }
    }
}
