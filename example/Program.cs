/*
 * Command-line demo that opens one workbook and prints every cell address of its first sheet
 * twice, once in row order and once in reference order. It then round-trips the model through a
 * memory stream and writes it to the second path.
 */
using System;
using System.IO;
using Dial.ExcelLibrary.CellIterating;
using Dial.ExcelLibrary.Creation;
using Dial.ExcelLibrary.Exporting;
using Dial.ExcelLibrary.Importing;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating;

namespace Dial.ExcelLibrary.Example
{
    /// <summary>Opens IN.xlsx, prints its first sheet's cell addresses and saves it as OUT.xlsx.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- IN.xlsx OUT.xlsx");
                return 1;
            }

            var importer = new DocumentImporter(new SpreadsheetCreator());
            var model = importer.OpenDocument(args[0], new ExcelLibraryModel());
            // A null document means the import failed: for an empty or missing path the importer
            // hands back the model it was given instead of throwing.
            if (model.SpreadsheetDocument == null)
            {
                Console.Error.WriteLine($"No workbook at '{args[0]}'.");
                return 1;
            }

            foreach (var rowWise in new[] { true, false })
            {
                Console.WriteLine(rowWise ? "Row-wise:" : "By reference:");
                for (var it = new WorksheetIterator(model, new RowOperator(), rowWise); !it.IsDone(); it.MoveNext())
                    Console.WriteLine("  " + it.CurrentExcelAddress);
            }

            var exporter = new DocumentExporter();
            // Saving into a stream and reopening from it moves the model onto the in-memory copy
            // before the file is written from that copy.
            var copy = new MemoryStream();
            exporter.SaveAs(copy, model);
            model = importer.OpenDocument(copy, model);
            exporter.SaveAs(args[1], model);
            model.CloseAndDispose();
            Console.WriteLine(Path.GetFullPath(args[1]));
            return 0;
        }
    }
}
