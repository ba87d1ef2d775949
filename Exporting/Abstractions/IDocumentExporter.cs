/*
 * Declares saving a model's workbook either to a file path or into a memory stream.
 */
using System.IO;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Exporting.Abstractions
{
    public interface IDocumentExporter
    {
        void SaveAs(string filepath, ExcelLibraryModel excelLibraryModel);

        void SaveAs(MemoryStream memoryStream, ExcelLibraryModel excelLibraryModel);
    }
}
