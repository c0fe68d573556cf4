/*
 * Loads the time slots offered for a scheduled order and hides the 7:00 slot when the shared cart
 * holds an alcoholic drink. It then gives the first and last slots rounded corners so the list
 * draws as one rounded block.
 */
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class ScheduledOrdersViewModel:BaseViewModel
    {
        private readonly CartViewModel _vmCart;
        private ScheduledHour _selectedHour;
        public ICommand LoadScheduleOptionsCommand;

        public ScheduledHour SelectedHour {
            get => _selectedHour;
            set => SetProperty(ref _selectedHour, value);
        }

        public ObservableCollection<ScheduledHour> ScheduledHoursList { get; set; }

        public ScheduledOrdersViewModel(CartViewModel vmCart) {
            _vmCart = vmCart;
            ScheduledHoursList = new ObservableCollection<ScheduledHour>();
            LoadScheduleOptionsCommand = new Command(async () => await ExecuteLoadScheduleOptionsCommand());
        }

        private async Task ExecuteLoadScheduleOptionsCommand(){
            IsBusy = true;
            var result = await DependencyService.Get<IAppConfigurationService>().GetScheduleHours();
            ScheduledHoursList.Clear();
            foreach (ScheduledHour item in result)
            {
                // A slot is kept when the cart has no alcoholic drink or when the slot does not
                // start at exactly 07:00:00; e.g. with alcohol in the cart, slots at 07:00 and
                // 08:00 leave only 08:00.
                if (!_vmCart.HasAlcoholicDrink || !item.StartTime.Equals(new TimeSpan(7, 0, 0)))
                    ScheduledHoursList.Add(item);
            }
            if(ScheduledHoursList.Count > 0)
            {
                // Top corners round on the first slot and bottom corners on the last; with a
                // single slot the second assignment overwrites the first, leaving it at (0, 0, 8,
                // 8).
                ScheduledHoursList[0].CornerRadius = new CornerRadius(8, 8, 0, 0);
                ScheduledHoursList[ScheduledHoursList.Count - 1].CornerRadius = new CornerRadius(0, 0, 8, 8);
            }
            IsBusy = false;
        }
    }
}
