using System.Collections.Generic;
using System.Linq;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating.Abstractions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.RowOperating
{
    public class RowOperator : IRowOperator
    {
        /// <summary>
        /// Fetches the rows of the workbook's first sheet, in the order of the sheets, not of the parts.
        /// </summary>
        public IEnumerable<Row> FetchRows(ExcelLibraryModel excelLibraryModel)
        {
            var workbookPart = excelLibraryModel.SpreadsheetDocument.WorkbookPart;
            var sheet = workbookPart.Workbook.Sheets.Elements<Sheet>().First();
            var worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
            return worksheetPart.Worksheet.Descendants<Row>();
        }
    }
}
