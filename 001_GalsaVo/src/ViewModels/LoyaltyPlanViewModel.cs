/*
 * Declares an empty view model that only has what BaseViewModel provides.
 */
namespace GalsaVo.ViewModels
{
    public class LoyaltyPlanViewModel: BaseViewModel
    {
    }
}
