/*
 * Carries two counts, ItemsCount and TicketsCount, both 0 until set.
 */
namespace GalsaVo.Model.Transport
{
    public class UpdateCartDetail
    {
        public int ItemsCount { get; set; } 
        public int TicketsCount { get; set; }
    }
}
