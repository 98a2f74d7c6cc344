// Stand-in for Android.Database.ICursor: one row describing a file (its path for _data, its name otherwise).
using System;
using System.IO;

namespace Android.Database
{
    public interface ICursor
    {
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        bool MoveToFirst();
        string GetString(int columnIndex);
        void Close();
    }

    sealed class FileCursor : Java.Lang.Object, ICursor
    {
        readonly string path;
        readonly string[] columns;

        public FileCursor(string path, string[] columns)
        {
            this.path = path;
            // A null projection gives only _data here, where Android's ContentResolver returns all
            // columns.
            this.columns = columns ?? new[] { "_data" };
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public int GetColumnIndexOrThrow(string columnName) => GetColumnIndex(columnName) is int i && i >= 0 ? i : throw new ArgumentException($"column '{columnName}' does not exist");

        public bool MoveToFirst() => true;

        public string GetString(int columnIndex) => columns[columnIndex] switch
        {
            "_data" => path,
            "_id" => path.GetHashCode().ToString(),
            _ => Path.GetFileName(path),
        };

        public void Close() { }
    }
}
