/*
 * xUnit tests that build small workbooks in memory, import them and check the cell addresses the
 * worksheet iterator reports. The helpers chain together: Workbook writes a package with empty
 * cells at the given references, Open imports it into a fresh model, and Addresses walks the
 * iterator's sheet into a space-separated string, so most assertions compare address lists. The
 * tests cover importing from a path and from a stream, iteration order and reset, and exporting to
 * a file and to a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Dial.ExcelLibrary.CellIterating;
using Dial.ExcelLibrary.Creation;
using Dial.ExcelLibrary.Exporting;
using Dial.ExcelLibrary.Importing;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Dial.ExcelLibrary.Tests
{
    public class ExcelLibraryTests
    {
        private readonly DocumentImporter _importer = new DocumentImporter(new SpreadsheetCreator());

        /// <summary>A workbook without a shared string table, one worksheet part for each array of cell references.</summary>
        private static MemoryStream Workbook(params string[][] sheets)
        {
            // Disposing the document at the end of the using block writes the package into this
            // stream, which the caller then reads.
            var stream = new MemoryStream();
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook(new Sheets());
                for (var i = 0; i < sheets.Length; i++)
                {
                    var part = workbookPart.AddNewPart<WorksheetPart>();
                    // Cells are grouped into rows by the digits of their reference, and rows keep
                    // the order in which their row numbers first appear: {"B1","A1","A2","A10"}
                    // gives row 1 [B1, A1], row 2 [A2], row 10 [A10].
                    part.Worksheet = new Worksheet(new SheetData(sheets[i]
                        .GroupBy(r => uint.Parse(new string(r.Where(char.IsDigit).ToArray())))
                        .Select(g => new Row(g.Select(r => new Cell { CellReference = r })) { RowIndex = g.Key })));
                    // Each sheet is listed before the earlier ones, so the first sheet is the last part.
                    workbookPart.Workbook.Sheets.InsertAt(
                        new Sheet { Id = workbookPart.GetIdOfPart(part), SheetId = (uint)i + 1, Name = "S" + i }, 0);
                }
            }
            return stream;
        }

        /// <summary>
        /// Steps a fresh iterator until IsDone and joins the addresses with single spaces, so a
        /// sheet without cells gives an empty string.
        /// </summary>
        private static string Addresses(ExcelLibraryModel model, bool rowWise = true)
        {
            var iterator = new WorksheetIterator(model, new RowOperator(), rowWise);
            var addresses = new List<string>();
            for (; !iterator.IsDone(); iterator.MoveNext()) addresses.Add(iterator.CurrentExcelAddress);
            return string.Join(" ", addresses);
        }

        /// <summary>
        /// A GUID file name under the temp folder, so tests don't share files.
        /// </summary>
        private static string TempPath() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

        private ExcelLibraryModel Open(params string[][] sheets) =>
            _importer.OpenDocument(Workbook(sheets), new ExcelLibraryModel());

        [Fact]
        public void OpenDocument_FromPath_OpensTheFileAndAddsAnEmptySharedStringTable()
        {
            var path = TempPath();
            File.WriteAllBytes(path, Workbook(new[] { "A1", "B1" }).ToArray());
            var given = new ExcelLibraryModel();

            var model = _importer.OpenDocument(path, given);

            Assert.Equal("A1 B1", Addresses(model));
            // Workbook creates no shared string table, so opening must add one, and that table
            // starts with no items.
            Assert.Empty(model.SpreadsheetDocument.WorkbookPart.SharedStringTablePart.SharedStringTable);
            // An empty path and a path to a file that doesn't exist both return the given model
            // itself rather than throwing.
            Assert.Same(given, _importer.OpenDocument("", given));
            Assert.Same(given, _importer.OpenDocument(TempPath(), given));
            File.Delete(path);
        }

        [Fact]
        public void OpenDocument_FromStream_UsesTheStreamAndWrapsPackageErrors()
        {
            var stream = Workbook(new[] { "A1" });
            // The model keeps a reference to the very stream passed in.
            Assert.Same(stream, _importer.OpenDocument(stream, new ExcelLibraryModel()).MemoryStream);

            // Rewrites every relationship target of the workbook to an unusable external URL, so
            // opening fails and the importer must raise OpenSpreadsheetDocumentException;
            // leaveOpen keeps the stream usable after the edit.
            var broken = Workbook(new[] { "A1" });
            using (var zip = new ZipArchive(broken, ZipArchiveMode.Update, true))
            {
                var entry = zip.GetEntry("xl/_rels/workbook.xml.rels");
                string rels;
                using (var reader = new StreamReader(entry.Open())) rels = reader.ReadToEnd();
                entry.Delete();
                using (var writer = new StreamWriter(zip.CreateEntry(entry.FullName).Open()))
                    writer.Write(Regex.Replace(rels, "Target=\"[^\"]*\"", "Target=\"http://host:99999999/\""));
            }
            Assert.Throws<OpenSpreadsheetDocumentException>(() => _importer.OpenDocument(broken, new ExcelLibraryModel()));
        }

        [Fact]
        public void WorksheetIterator_WalksRowWiseOrByReference_AndResets()
        {
            // B1 precedes A1 within row 1, so row-wise order keeps it first. Reference order goes
            // by column, then by row number, so A10 comes after A2 rather than before it as in a
            // text sort.
            var model = Open(new[] { "B1", "A1", "A2", "A10" });
            Assert.Equal("B1 A1 A2 A10", Addresses(model));
            Assert.Equal("A1 A2 A10 B1", Addresses(model, false));

            var iterator = new WorksheetIterator(model, new RowOperator(), true);
            // Four moves pass all four cells and leave the iterator done; Reset returns it to the
            // first row-wise address.
            for (var i = 0; i < 4; i++) iterator.MoveNext();
            Assert.True(iterator.IsDone());
            iterator.Reset();
            Assert.False(iterator.IsDone());
            Assert.Equal("B1", iterator.CurrentExcelAddress);
        }

        [Fact]
        public void WorksheetIterator_StartsDoneOnAnEmptySheet_AndReadsOnlyTheFirstSheet()
        {
            // A sheet with no rows leaves the iterator done from the start, with a null address.
            // With two sheets, only the first listed one, holding C3, is read.
            var empty = new WorksheetIterator(Open(new string[0]), new RowOperator(), true);
            Assert.True(empty.IsDone());
            Assert.Null(empty.CurrentExcelAddress);
            Assert.Equal("C3", Addresses(Open(new[] { "A1" }, new[] { "C3" })));
        }

        [Fact]
        public void SaveAs_File_SavesWhereTheFolderExists()
        {
            var model = Open(new[] { "A1", "B2" });
            var exporter = new DocumentExporter();
            var bare = Guid.NewGuid() + ".xlsx";
            // A file inside a folder that doesn't exist: the save must return without throwing and
            // without creating the file.
            var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "x.xlsx");

            // Covers both an absolute temp path and a bare file name, which resolves against the
            // current directory.
            foreach (var path in new[] { TempPath(), bare })
            {
                exporter.SaveAs(path, model);
                Assert.Equal("A1 B2", Addresses(_importer.OpenDocument(path, new ExcelLibraryModel())));
                File.Delete(path);
            }
            exporter.SaveAs(missing, model);
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void SaveAs_Stream_ReopensWithTheSameCells()
        {
            var model = Open(new[] { "A1", "B2" });
            var stream = new MemoryStream();

            new DocumentExporter().SaveAs(stream, model);

            // The same model is reused for reopening, as the example program does, and the saved
            // stream must read back the same cells.
            Assert.Equal("A1 B2", Addresses(_importer.OpenDocument(stream, model)));
        }
    }
}
