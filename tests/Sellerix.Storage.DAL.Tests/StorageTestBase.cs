/*
 * Gives each test its own StorageContext over a private in-memory SQLite database whose schema is
 * created from the model, and xUnit disposes it after each test.
 */
using System;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace Sellerix.Storage.DAL.Tests
{
    /// <summary>
    /// A StorageContext on an in-memory SQLite database, new for each test.
    /// </summary>
    public abstract class StorageTestBase : IDisposable
    {
        /// <summary>
        /// An in-memory SQLite database exists only while this connection stays open, so the
        /// connection is opened once and shared with the context.
        /// </summary>
        private readonly SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");

        protected readonly StorageContext Context;

        protected StorageTestBase()
        {
            _connection.Open();
            Context = new StorageContext(new DbContextOptionsBuilder<StorageContext>().UseSqlite(_connection).Options);
            Context.Database.EnsureCreated();
        }

        public void Dispose()
        {
            Context.Dispose();
            _connection.Dispose();
        }
    }
}
