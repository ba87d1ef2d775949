/*
 * Writes a spreadsheet model's document either to a file path or into a caller's memory stream.
 */
using System.IO;
using Dial.ExcelLibrary.Exporting.Abstractions;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Exporting
{
    public class DocumentExporter : IDocumentExporter
    {
        public void SaveAs(string filepath,
                           ExcelLibraryModel excelLibraryModel)
        {
            // Saves only if the folder of the full path already exists; otherwise nothing is
            // written.
            if (Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(filepath))))
            {
                excelLibraryModel.SpreadsheetDocument.SaveAs(filepath).Close();
            }

        }

        public void SaveAs(MemoryStream memoryStream,
                           ExcelLibraryModel excelLibraryModel)
        {
            // Closing the document saves it into the model's stream, which is then rewound and
            // copied.
            excelLibraryModel.SpreadsheetDocument.Close();
            excelLibraryModel.MemoryStream.Seek(0, SeekOrigin.Begin);
            excelLibraryModel.MemoryStream.CopyTo(memoryStream);
            // Rewound so the caller reads the copy from its start.
            memoryStream.Position = 0;
        }
    }
}
