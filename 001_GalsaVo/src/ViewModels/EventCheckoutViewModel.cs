/*
 * Holds the event being bought and the chosen Units and Total; both start at 1 and raise change
 * notification so bound views update.
 */
using System.Windows.Input;
using GalsaVo.Model.Transport;

namespace GalsaVo.ViewModels
{
    public class EventCheckoutViewModel : BaseViewModel
    {
        public EventCheckoutViewModel(Event @event)
        {
            Event = @event;
        }

		public Event Event { get; set; }

        public ICommand LoadEventCommand { get; set; }

        private int _units = 1;

		public int Units
		{
			get { return _units; }
			set { SetProperty(ref _units, value); }
		}

        private decimal _total = 1;

		public decimal Total
		{
			get { return _total; }
			set { SetProperty(ref _total, value); }
		}

	}
}
