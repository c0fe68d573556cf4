using System.Collections.Generic;
using System.Linq;
using GalsaVo.Model;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// The cart's products that need a prescription, listed by the prescription popup.
    /// </summary>
    public class RequirePrescriptionViewModel : BaseViewModel
    {
        public List<Product> PrescriptionProducts { get; }

        public RequirePrescriptionViewModel(List<Product> products)
        {
            PrescriptionProducts = (products ?? new List<Product>()).Where(p => p != null && p.Prescription).ToList();
        }
    }
}
