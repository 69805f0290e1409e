/*
 * Converts one Excel workbook to PDF by driving a hidden Excel instance through COM interop. Main
 * opens the workbook named by the first argument, exports it to the second path, closes it without
 * saving and releases its COM object. The finally block quits Excel and releases the application
 * object on success or exception.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime;

using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

using Microsoft.Office.Core;

namespace scExcelToPDF
{
    class Program
    {
        /// <summary>
        /// Exit codes: 1 with fewer than two arguments, -2 when Open returns null, otherwise 0,
        /// even after an exception is caught and printed.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Microsoft Excel to PDF Converter");
                Console.WriteLine("(c) 2017 Northwind Tools");
                Console.WriteLine("Usage : scExcelToPDF infile outfile");
                return 1;
            }

            Microsoft.Office.Interop.Excel.Application app = null;
            try
            {
                app = new Microsoft.Office.Interop.Excel.Application();

                app.ScreenUpdating = false;
                app.DisplayAlerts = false;
                object m = Missing.Value;
                app.Visible = false;
                app.ScreenUpdating = false;
                app.DisplayAlerts = false;
                // Excel has its own working folder.
                var inputFile = Path.GetFullPath(args[0]);
                // Both paths are made absolute against this process's current directory.
                var outFile = Path.GetFullPath(args[1]);
                // Missing.Value leaves each optional parameter at Excel's default.
                var doc = app.Workbooks.Open(inputFile, m, m, m, m, m, m, m, m, m, m, m, m, m, Missing.Value);
                if (doc == null)
                {
                    app.Quit();
                    if (Marshal.IsComObject(app))
                    {
                        Marshal.ReleaseComObject(app);
                    }
                    return -2;
                }

                doc.Final = false;
                // The fifth argument, IgnorePrintAreas false, keeps the workbook's print areas.
                doc.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, outFile, 
                    m, m, MsoTriState.msoFalse, 
                    m, m, 
                    m, m
                );

                // Marking it saved and closing with xlDoNotSaveChanges keeps the Final change out
                // of the input file.
                doc.Saved = true;
                object saveChanges = Microsoft.Office.Interop.Excel.XlSaveAction.xlDoNotSaveChanges;
                doc.Close(saveChanges, m, m);
                if (Marshal.IsComObject(doc))
                {
                    Marshal.ReleaseComObject(doc);
                }
                doc = null;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Error occured for conversion of excel to PDF, Exception: {0}", ex);
            }
            finally
            {
                if (app != null)
                {
                    app.Quit();
                    if (Marshal.IsComObject(app))
                    {
                        Marshal.ReleaseComObject(app);
                    }
                }

                app = null;
            }

            return 0;
        }
    }
}
