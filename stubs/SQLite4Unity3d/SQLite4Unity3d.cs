// Stand-in for SQLite4Unity3d (a renamed sqlite-net): hands on to sqlite-net-pcl (namespace SQLite).
using System;
using System.Collections.Generic;

namespace SQLite4Unity3d
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1, ReadWrite = 2, Create = 4,
        NoMutex = 0x8000, FullMutex = 0x10000,
        SharedCache = 0x20000, PrivateCache = 0x40000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000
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
