/*
 * Declares the single step of adding a string table part to a spreadsheet document.
 */
using DocumentFormat.OpenXml.Packaging;

namespace Dial.ExcelLibrary.Creation.Abstractions
{
    public interface ISpreadsheetCreator
    {
        void AddStringTablePart(SpreadsheetDocument spreadsheetDocument);
    }
}
