/*
 * Exception raised when a spreadsheet package cannot be opened, with the usual message and
 * inner-exception constructors.
 */
using System;

namespace Dial.ExcelLibrary.Importing
{
    [Serializable]
    public class OpenSpreadsheetDocumentException : Exception
    {
        public OpenSpreadsheetDocumentException() { }
        public OpenSpreadsheetDocumentException(string message) : base(message) { }
        public OpenSpreadsheetDocumentException(string message, Exception inner) : base(message, inner) { }
    }
}
