/*
 * Gives derived repositories a lazily opened SQLite connection to a database file in the user's
 * documents folder, plus an in-memory cache. The constructor first makes sure the reminder,
 * reminder-event and favorite-product tables exist, which opens the connection as a side effect.
 * Only then does it create the cache. Each instance holds its own connection and its own cache.
 */
namespace GalsaVo.DataAccess
{
    using System;
    using System.IO;
    using Microsoft.Extensions.Caching.Memory;
    using SQLite;
    using GalsaVo.Model.Transport;
    using GalsaVo.Model;

    public class BaseRepository
    {
        private const string DATABASE_NAME = "farma.db3";
        private SQLiteConnection _db;
        private readonly IMemoryCache _cache;
        private object @lock = new object();

        public BaseRepository()
        {
            InitDatabase();
            _cache = new MemoryCache(new MemoryCacheOptions());
        }

        private void InitDatabase()
        {
            DatabaseContext.CreateTable<Reminder>();
            DatabaseContext.CreateTable<ReminderEvent>();
            DatabaseContext.CreateTable<FavoriteProduct>();
        }

        protected SQLiteConnection DatabaseContext
        {
            get
            {
                if (_db == null)
                {
                    // The null check is repeated inside the lock so that two threads passing the
                    // first check together still open only one connection.
                    lock (@lock)
                    {
                        if (_db == null)
                        {
                            var dbpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), DATABASE_NAME);
                            _db = new SQLiteConnection(dbpath, true);
                        }
                    }
                }
                return _db;
            }
        }

        protected IMemoryCache Cache
        {
            get { return _cache; }
        }
    }
}
