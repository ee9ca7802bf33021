// Stand-in of Android.Database (no Android runs here): the cursor the app reads, and MatrixCursor, an
// in-memory cursor a content query of the stand-in (e.g. the device's contact picker) can answer with.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToFirst();
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columnNames;
        readonly List<object[]> _rows = new List<object[]>();
        int _position = -1;

        public MatrixCursor(string[] columnNames) => _columnNames = columnNames;

        public void AddRow(object[] columnValues)
        {
            if (columnValues.Length != _columnNames.Length)
                throw new ArgumentException("columnNames.length = " + _columnNames.Length + ", columnValues.length = " + columnValues.Length);
            _rows.Add(columnValues);
        }

        public int Count => _rows.Count;

        public bool MoveToFirst()
        {
            _position = 0;
            return _rows.Count > 0;
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int index = Array.IndexOf(_columnNames, columnName);
            return index >= 0 ? index : throw new ArgumentException("column '" + columnName + "' does not exist");
        }

        public string GetString(int columnIndex)
        {
            if (_position < 0 || _position >= _rows.Count)
                throw new IndexOutOfRangeException("Index " + _position + " requested, with a size of " + _rows.Count);
            return _rows[_position][columnIndex]?.ToString();
        }
    }
}
