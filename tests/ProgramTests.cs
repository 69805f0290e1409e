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
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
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
    }
}
