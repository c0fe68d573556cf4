/*
 * Base for the view models. It resolves app services through DependencyService, raises
 * PropertyChanged for bound properties, exposes role checks read from the stored token, and offers
 * a wrapper that swallows exceptions from async calls. Derived classes write properties through
 * SetProperty, so the UI is notified only on real changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalsaVo.Services.Abstraction;
using GalsaVo.Shared;
using GalsaVo.Util;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace GalsaVo.ViewModels
{
	public class BaseViewModel : INotifyPropertyChanged
	{
        /// <summary>
        /// Each service property calls DependencyService.Get on every access; the view model caches
        /// nothing.
        /// </summary>
        protected IUserService _userService => DependencyService.Get<IUserService>();
        protected IStoreService _storeServie => DependencyService.Get<IStoreService>();
        protected IProductService _productService => DependencyService.Get<IProductService>();
        protected ICartService _cartService => DependencyService.Get<ICartService>();
        protected IFavoriteService _favoriteService => DependencyService.Get<IFavoriteService>();
        protected IReminderService _reminderService => DependencyService.Get<IReminderService>();
        protected IAddressService _addressService => DependencyService.Get<IAddressService>();
        protected IGalnoViaService _galnoViaService => DependencyService.Get<IGalnoViaService>();
        protected IImageService _imageService => DependencyService.Get<IImageService>();
        protected IEventsService _eventsService => DependencyService.Get<IEventsService>();
        public IFirebaseAnalyticsService _analyticsService => DependencyService.Resolve<IFirebaseAnalyticsService>();

        private bool isBusy = false;
        public bool IsBusy
        {
            get => this.isBusy;
            set => SetProperty(ref this.isBusy, value);
        }

        string title = string.Empty;
		public string Title
		{
			get => this.title;
            set => SetProperty(ref this.title, value);
		}

        /// <summary>
        /// Both role checks compare the "role" claim with a fixed name, ignoring case under the
        /// invariant culture.
        /// </summary>
        public bool IsEmployee => TokenStore.GetClaim("role").Equals("Employee", StringComparison.InvariantCultureIgnoreCase);
        public bool IsCustomer => TokenStore.GetClaim("role").Equals("Customer", StringComparison.InvariantCultureIgnoreCase);


        /// <summary>
        /// Returns false and does nothing when the new value equals the stored one under the
        /// default comparer. Otherwise it stores the value, runs onChanged before notifying, and
        /// raises PropertyChanged with the calling property's name.
        /// </summary>
        protected bool SetProperty<T>(
			ref T backingStore, T value,
			[CallerMemberName]string propertyName = "",
			Action onChanged = null)
		{
			if (EqualityComparer<T>.Default.Equals(backingStore, value))
				return false;

			backingStore = value;
			onChanged?.Invoke();
			OnPropertyChanged(propertyName);
			return true;
		}

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// Copying the handler to a local keeps the null check and the call on the same
			// delegate, even if subscribers change in between.
			var changed = PropertyChanged;
			if (changed == null)
				return;

			changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

        /// <summary>
        /// Any exception from func is swallowed, IsBusy is reset to false, and default(T) is
        /// returned, for example null for a reference type or 0 for an int.
        /// </summary>
        public async Task<T> EatExceptionGlobal<T>(Func<Task<T>> func)
        {
            try
            {
                return await func();
            }
            catch(Exception)
            {
                IsBusy = false;
            }
            return default;
        }
    }
}
