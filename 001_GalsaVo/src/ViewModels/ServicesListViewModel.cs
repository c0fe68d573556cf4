/*
 * Loads the list of services of one type ("Service" or "Prepaid") for a picker screen, labelled by
 * SetupName. For top-ups the raw entries are collapsed to one per operator, each carrying that
 * operator's entries as its Amounts. The list is then filtered by the current search text and
 * split into group view models that make up Services.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.Util.Extensions;
using MoreLinq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class ServicesListViewModel : BaseViewModel
    {
        private string _name = string.Empty;
        private string _muted = string.Empty;
        private string _searchText = string.Empty;

        public string Type { get; set; }
        public ObservableCollection<ServicesGroupItemsViewModel<ServiceDetail>> Services { get; set; }
        public Command LoadServicesCommand { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Muted
        {
            get => _muted;
            set => SetProperty(ref _muted, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        /// <summary>
        /// Lock object for rebuilding Services on this instance; the fetch runs before the lock
        /// because a lock body cannot contain await.
        /// </summary>
        public object load = new object();

        public ServicesListViewModel(string type)
        {
            Type = type;
            Services = new ObservableCollection<ServicesGroupItemsViewModel<ServiceDetail>>();
            LoadServicesCommand = new Command(async (s) => await ExecuteLoadServicesCommand());
            SetupName();
        }

        void SetupName()
        {
            switch (Type)
            {
                case "Service":
                    Name = LocalizationResourceManager.Instance["ServicesAlnotro"];
                    Muted = LocalizationResourceManager.Instance["ServicesSelectService"];
                    break;
                case "Prepaid":
                    Name = LocalizationResourceManager.Instance["ServicesPhoneCharge"];
                    Muted = LocalizationResourceManager.Instance["ServicesMutedText"];
                    break;
            }
        }

        private async Task ExecuteLoadServicesCommand()
        {
            // A load already running makes this call return at once, so taps during a load are
            // ignored.
            if (IsBusy)
                return;
            IsBusy = true;
            var data = await _productService.GetServicesLand(Type);
            lock (load)
            {
                try
                {
                    Services.Clear();
                    if (Type == "Prepaid")
                    {
                        // Entries are grouped by FinalName before de-duplicating. Example: three
                        // entries named "OpA" become one item, the first seen, whose Amounts holds
                        // all three.
                        var operatorGroups = data.GroupBy(g => g.FinalName).ToList();
                        data = data.DistinctBy(d => d.FinalName).ToList();
                        foreach (var item in data)
                        {
                            item.Amounts = operatorGroups.FirstOrDefault(c => c.Key == item.FinalName).ToList();
                        }
                    }

                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        // Case-insensitive substring match on Name, applied after the top-up
                        // collapse, so it checks the kept entry's name; SearchText is read only
                        // when a load runs.
                        data = data.FindAll(i => i.Name.ToLower().Contains(this._searchText.ToLower()));
                    }

                    // Each partition returned by Partition(6) becomes its own group item in
                    // Services.
                    foreach (var partition in data.Partition(6))
                    {
                        Services.Add(new ServicesGroupItemsViewModel<ServiceDetail>()
                        {
                            Services = new ObservableCollection<ServiceDetail>(partition)
                        });
                    }
                }
                catch (Exception ex)
                {
                    Logs.Exception(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
    }
}
