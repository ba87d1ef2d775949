using System;
using System.Collections.Generic;
using System.Linq;
using Dial.ExcelLibrary.CellIterating.Abstractions;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating.Abstractions;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.CellIterating
{
    /// <summary>Iterates over all the cells on a worksheet.</summary>
    /// <remarks>
    ///     Cells are iterated either row-wise or ordered by cell reference, as chosen by a flag in the constructor.
    /// </remarks>
    public class WorksheetIterator : IIterator
    {
        /// <summary>The digits that end a cell reference, after its column letters.</summary>
        private static readonly char[] Digits = "0123456789".ToCharArray();

        /// <summary>Holds all the cell references from all rows.</summary>
        private readonly string[] _cellReferences;

        /// <summary>Holds the current index into the cell references.</summary>
        private int _cellReferencesIndex;

        /// <summary>Holds the number of cell references.</summary>
        private readonly int _cellReferencesLength;

        /// <summary>Flags whether iteration has completed(true) or not(false).</summary>
        private bool _isDone;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="excelLibraryModel"> The excel library model (cannot be null).
        /// </param>
        /// <param name="rowOperator"> The row operator (cannot be null).
        /// </param>
        /// <param name="rowWiseIteration"> If true, iteration is row-wise, otherwise ordered by cell reference.
        /// </param>
        public WorksheetIterator(ExcelLibraryModel excelLibraryModel, IRowOperator rowOperator,
            bool rowWiseIteration)
        {
            var cellReferences = new List<string>();
            // The addresses are copied once here, so later changes to the worksheet are not seen
            // until a new iterator is built.
            foreach (var row in rowOperator.FetchRows(excelLibraryModel))
            {
                foreach (var cell in row.Descendants<Cell>()) cellReferences.Add(cell.CellReference);
            }

            _cellReferences = rowWiseIteration
                ? cellReferences.ToArray()
                : cellReferences.OrderBy(x => x?.TrimEnd(Digits).Length)
                    .ThenBy(x => x?.TrimEnd(Digits), StringComparer.Ordinal)
                    .ThenBy(x => x?.Length)
                    .ThenBy(x => x, StringComparer.Ordinal).ToArray();

            _cellReferencesLength = _cellReferences.Length;

            // The constructor relies on Reset so the first address is current before any MoveNext
            // call.
            Reset();
        }

        /// <summary>
        ///     Current excel address.
        /// </summary>
        public string CurrentExcelAddress { get; private set; }

        /// <summary>
        ///     Is iteration done?
        /// </summary>
        /// <returns>
        ///     True if iteration has completed, otherwise false.
        /// </returns>
        public bool IsDone()
        {
            return _isDone;
        }

        /// <summary>
        ///     Move to the next iterated object.
        /// </summary>
        public void MoveNext()
        {
            _cellReferencesIndex++;
            if (_cellReferencesIndex >= _cellReferencesLength)
            {
                // Once past the last address, CurrentExcelAddress keeps the last address rather
                // than becoming null.
                _isDone = true;
                return;
            }

            CurrentExcelAddress = _cellReferences[_cellReferencesIndex];
        }

        /// <summary>
        ///     Reset the iteration back to the first iterated object.
        /// </summary>
        public void Reset()
        {
            _cellReferencesIndex = 0;
            // An empty worksheet starts done, with a null current address, so callers should check
            // IsDone before reading the address.
            CurrentExcelAddress = _cellReferencesLength > 0 ? _cellReferences[_cellReferencesIndex] : null;
            _isDone = _cellReferencesLength == 0;
        }
    }
}
