/*
 * Holds six plain boolean flags; as auto-properties they raise no property-changed notification
 * when set.
 */
using GalsaVo.Model;
using GalsaVo.Util;

namespace GalsaVo.ViewModels
{
    public class MapViewModel : BaseViewModel
    {
        public bool Hours { get; set; }

        public bool Clinic { get; set; }

        public bool Beer { get; set; }

        public bool Atm { get; set; }

        public bool Sad { get; set; }

        public bool Payment { get; set; }        

        public MapViewModel()
        {

        }
    }
}
