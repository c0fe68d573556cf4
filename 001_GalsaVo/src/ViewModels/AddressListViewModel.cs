/*
 * Keeps the user's delivery addresses in an observable list for binding. LoadAddressesCommand
 * fetches all addresses from the user service and replaces the list contents; DeleteAddressCommand
 * deletes one by its integer id and then runs the same load so the list reflects the deletion.
 */
using GalsaVo.Model;
using GalsaVo.Services;
using GalsaVo.Util;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class AddressListViewModel : BaseViewModel
    {
        public ObservableCollection<Address> Addresses { get; set; }
        public Command LoadAddressesCommand { get; set; }
        public Command DeleteAddressCommand { get; set; }


        /// <summary>
        /// Guards the clear-and-refill step; the service call is awaited before the lock is taken,
        /// since C# does not allow an await inside a lock block.
        /// </summary>
        public object load = new object();

        public AddressListViewModel()
        {
            Addresses = new ObservableCollection<Address>();
            LoadAddressesCommand = new Command(async () => await ExecuteLoadAddressesCommand());

            DeleteAddressCommand = new Command<int>(async (int id) => await ExecuteDeleteAddressesCommand(id));
        }

        async Task ExecuteLoadAddressesCommand()
        {
            IsBusy = true;

            var adresErp = await _userService.GetAllAddress();

            lock (load)
            {

                // An exception while filling is logged and swallowed, leaving the entries added so
                // far; finally clears IsBusy in both cases.
                try
                {

                    Addresses.Clear();

                    foreach (var address in adresErp)
                    {
                        Addresses.Add(address);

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

        async Task ExecuteDeleteAddressesCommand(int idAddress)
        {
            IsBusy = true;

            await _userService.DeleteAddress(idAddress);

            //Para recargar la lista automaticamente
            await ExecuteLoadAddressesCommand();
        }
    }
}
