/*
 * Stores each favorite as one SQLite row, keyed by BarCode alone.
 */
using SQLite;

namespace GalsaVo.Model.Transport
{
    public class FavoriteProduct
    {
        [PrimaryKey]
        public string BarCode { get; set; }
    }
}
