/*
 * Replaces a model's open workbook with one read from a file path or taken from a memory stream.
 * Both public overloads close the given model, build a new one, fill its stream and then call one
 * shared step. That step opens the package for editing and makes sure a shared string table
 * exists. If the path or stream is unusable, the given model comes back untouched.
 */
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using Dial.ExcelLibrary.Creation.Abstractions;
using Dial.ExcelLibrary.Importing.Abstractions;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Importing
{
    public class DocumentImporter : IDocumentImporter
    {
        private readonly ISpreadsheetCreator _spreadsheetCreator;

        public DocumentImporter(ISpreadsheetCreator spreadsheetCreator)
        {
            _spreadsheetCreator = spreadsheetCreator;
        }

        public ExcelLibraryModel OpenDocument(string filepath, ExcelLibraryModel excelLibraryModel)
        {
            if (!string.IsNullOrEmpty(filepath) && File.Exists(filepath))
            {
                // The old model is closed before the file is read, so any later read or open
                // failure leaves the caller with no open workbook.
                excelLibraryModel.CloseAndDispose();
                excelLibraryModel = new ExcelLibraryModel();

                var fileBytes = File.ReadAllBytes(filepath);
                excelLibraryModel.MemoryStream.Write(fileBytes, 0, fileBytes.Length);

                OpenSpreadsheetDocument(excelLibraryModel);
            }

            return excelLibraryModel;
        }

        public ExcelLibraryModel OpenDocument(MemoryStream newMemoryStream, ExcelLibraryModel excelLibraryModel)
        {
            if (newMemoryStream != null && newMemoryStream.CanRead)
            {
                excelLibraryModel.CloseAndDispose();
                excelLibraryModel = new ExcelLibraryModel();
                // The caller's stream object itself becomes the model's stream, so its current
                // contents and position are what gets opened.
                excelLibraryModel.MemoryStream = newMemoryStream;

                OpenSpreadsheetDocument(excelLibraryModel);
            }
            return excelLibraryModel;
        }

        internal void OpenSpreadsheetDocument(ExcelLibraryModel excelLibraryModel)
        {
            try
            {
                // Opened as editable so that later changes are written back into the model's
                // stream.
                excelLibraryModel.SpreadsheetDocument = SpreadsheetDocument.Open(excelLibraryModel.MemoryStream, true);
            }
            catch (OpenXmlPackageException e)
            {
                // Package errors are wrapped in one library exception type, and other exception
                // types pass through unchanged.
                throw new OpenSpreadsheetDocumentException("The file is invalid", e);
            }

            if (excelLibraryModel.SpreadsheetDocument.WorkbookPart?.SharedStringTablePart == null)
            {
                //Load an empty shared string table, because if it's the first time a cell is populated with text it needs to be saved,
                //hence the share string table needs to be able to be edited
                _spreadsheetCreator.AddStringTablePart(excelLibraryModel.SpreadsheetDocument);
            }
        }
    }
}
