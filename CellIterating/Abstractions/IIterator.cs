namespace Dial.ExcelLibrary.CellIterating.Abstractions
{
    /// <summary>Iterates over excel addresses.</summary>
    public interface IIterator
    {
        /// <summary>
        ///     Current excel address.
        /// </summary>
        string CurrentExcelAddress { get; }

        /// <summary>
        ///     Is iteration done?
        /// </summary>
        bool IsDone();

        /// <summary>
        ///     Move to the next iterated object.
        /// </summary>
        void MoveNext();

        /// <summary>
        ///     Reset the iteration back to the first iterated object.
        /// </summary>
        void Reset();
    }
}
