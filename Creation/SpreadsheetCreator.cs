using Dial.ExcelLibrary.Creation.Abstractions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.Creation
{
    public class SpreadsheetCreator : ISpreadsheetCreator
    {
        /// <summary>
        /// Adds an empty shared string table, and the workbook part first where the document has none.
        /// </summary>
        public void AddStringTablePart(SpreadsheetDocument spreadsheetDocument)
        {
            var workbookPart = spreadsheetDocument.WorkbookPart ?? spreadsheetDocument.AddWorkbookPart();
            workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable();
        }
    }
}
