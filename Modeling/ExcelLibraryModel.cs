using System.IO;
using DocumentFormat.OpenXml.Packaging;

namespace Dial.ExcelLibrary.Modeling
{
    /// <summary>
    /// Holds a workbook in memory: the stream of its bytes and the document opened on it.
    /// </summary>
    public class ExcelLibraryModel
    {
        public MemoryStream MemoryStream { get; set; } = new MemoryStream();

        /// <summary>
        /// Null until a document is opened.
        /// </summary>
        public SpreadsheetDocument SpreadsheetDocument { get; set; }

        /// <summary>
        /// Releases the document, where there is one, then the stream.
        /// </summary>
        public void CloseAndDispose()
        {
            // Dispose, not Close: Close throws on a document that is already closed.
            SpreadsheetDocument?.Dispose();
            MemoryStream?.Dispose();
        }
    }
}
