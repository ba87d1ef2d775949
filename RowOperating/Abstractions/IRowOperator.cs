/*
 * Declares fetching the rows of a model's spreadsheet, which the worksheet iterator then walks
 * cell by cell.
 */
using System.Collections.Generic;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.RowOperating.Abstractions
{
    public interface IRowOperator
    {
        IEnumerable<Row> FetchRows(ExcelLibraryModel excelLibraryModel);
    }
}
