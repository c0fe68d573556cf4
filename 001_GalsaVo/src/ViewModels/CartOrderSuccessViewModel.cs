/*
 * Holds no state or commands beyond what BaseViewModel provides.
 */
namespace GalsaVo.ViewModels
{
    public class CartOrderSuccessViewModel : BaseViewModel
    {
        public CartOrderSuccessViewModel()
        {
            
        }
    }
}
