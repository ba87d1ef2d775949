/*
 * Declares opening a workbook from a file path or a memory stream into the model passed in,
 * returning a model.
 */
using System.IO;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Importing.Abstractions
{
    public interface IDocumentImporter
    {
        ExcelLibraryModel OpenDocument(string filepath, ExcelLibraryModel excelLibraryModel);

        ExcelLibraryModel OpenDocument(MemoryStream newMemoryStream, ExcelLibraryModel excelLibraryModel);
    }
}
