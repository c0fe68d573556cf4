/*
 * Stores the user's favorite products in the SQLite table and serves the whole list from the
 * memory cache. Every write hits the database first and then removes the cached list. The next
 * GetAllFavorites call therefore rereads the table and caches that result for two hours.
 */
using GalsaVo.DataAccess.Abstraction;
using GalsaVo.Model.Transport;
using Microsoft.Extensions.Caching.Memory;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;

namespace GalsaVo.DataAccess
{
    using System;

    public class FavoriteRepository : BaseRepository, IFavoriteRepository
    {
        private const string CACHE_KEY = "favorites";

        public void SaveAll(List<FavoriteProduct> favorites)
        {
            DatabaseContext.DeleteAll<FavoriteProduct>();
            // The table was just emptied, so this replaces the whole set. DistinctBy keeps only
            // the first product per bar code.
            DatabaseContext.InsertAll(favorites.DistinctBy(d => d.BarCode), true);
            Cache.Remove(CACHE_KEY);
        }

        public void RemoveAll()
        {
            DatabaseContext.DeleteAll<FavoriteProduct>();
            Cache.Remove(CACHE_KEY);
        }

        public void Add(FavoriteProduct favorite)
        {
            DatabaseContext.InsertOrReplace(favorite);
            Cache.Remove(CACHE_KEY);
        }

        public void Delete(FavoriteProduct favorite)
        {
            // Delete<T> matches on the table's primary key, so this relies on BarCode being that
            // key.
            DatabaseContext.Delete<FavoriteProduct>(favorite.BarCode);
            Cache.Remove(CACHE_KEY);
        }

        public List<FavoriteProduct> GetAllFavorites()
        {
            if (Cache.TryGetValue(CACHE_KEY, out List<FavoriteProduct> result))
                return result;

            result = DatabaseContext.Table<FavoriteProduct>().Select(f => f).ToList();
            Cache.Set(CACHE_KEY, result, DateTimeOffset.UtcNow.AddHours(2));

            return result;
        }
    }
}
