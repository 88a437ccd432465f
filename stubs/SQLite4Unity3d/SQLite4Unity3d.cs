// Stand-in for SQLite4Unity3d (a renamed sqlite-net): hands on to sqlite-net-pcl (namespace SQLite).
using System;
using System.Collections.Generic;

namespace SQLite4Unity3d
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadWrite = 2, Create = 4
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : SQLite.AutoIncrementAttribute
    {
    }

    public class SQLiteConnection
    {
        private readonly SQLite.SQLiteConnection _db;

        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
        {
            _db = new SQLite.SQLiteConnection(databasePath, (SQLite.SQLiteOpenFlags)(int)openFlags, storeDateTimeAsTicks);
        }

        // Runs a statement with '?' arguments; returns the number of rows changed.
        public int Execute(string query, params object[] args)
        {
            return _db.Execute(query, args);
        }

        // Runs a query with '?' arguments; each row becomes a T, columns matched to properties by name.
        public List<T> Query<T>(string query, params object[] args) where T : new()
        {
            return _db.Query<T>(query, args);
        }
    }
}
