/*
 * Holds the Store passed in at construction for a store detail view to bind to.
 */
using GalsaVo.Model;

namespace GalsaVo.ViewModels
{
    public class StoreDetailViewModel : BaseViewModel
    {
        public Store Store { get; set; }

        public StoreDetailViewModel(Store store)
        {
            Store = store;
        }
    }
}
