/*
 * Shows the reminder list bound to a RemindersViewModel and sends the page's events either to that
 * view model or into the reminder creation flow. Each time the page appears it reloads reminders
 * and images. Adding a reminder first checks calendar permission and opens the creation page only
 * once access is granted. Editing looks up the product by the reminder's bar code and opens the
 * same page with both filled in.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using GalsaVo.Services.Abstraction;
using GalsaVo.Model;
using GalsaVo.ViewModels;
using System.Threading.Tasks;
using GalsaVo.Util;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace GalsaVo.Views
{
    public partial class RemindersPage : ContentPage
    {
        /// <summary>
        /// Flips on every cell that appears, so alternate appearing cells get a light gray
        /// background; it is never reset, so shading follows appearance order rather than list
        /// position.
        /// </summary>
        bool IsRowEven;
        private IProductService _productService; 
        RemindersViewModel _viewModel;
        public RemindersPage()
        {
            _productService = DependencyService.Resolve<IProductService>();   
            InitializeComponent();
            BindingContext = _viewModel = new RemindersViewModel();
        }

        void ViewCell_Appearing(object sender, EventArgs e)
        {
            if (IsRowEven)
            {
                var viewCell = (ViewCell)sender;
                if (viewCell.View != null)
                {
                    viewCell.View.BackgroundColor = Color.FromRgb(246, 246, 246);
                }
            }
            IsRowEven = !IsRowEven;
        }


        async Task<PermissionStatus> RequestPermissions()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CalendarPermission>(); 

            // The rationale alert is shown before the system request, and whatever status the
            // request returns is passed back, including a denial.
            if (status != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Calendar))
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCalendarTitle"], LocalizationResourceManager.Instance["AccessCalendarDescription"], "OK");
                }

                status = await CrossPermissions.Current.RequestPermissionAsync<CalendarPermission>(); 
            }
            return status;
        }

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            var status = await RequestPermissions();

            // Any status other than Granted silently does nothing.
            if (status == PermissionStatus.Granted)
            {
                await Navigation.PushModalAsync(new NavigationPage(new RemindersCreateStep1Page(null))
                {
                    BarBackgroundColor = Color.FromHex("11377E")
                });
            }
        }


        private void DeleteButton_Clicked(object sender, EventArgs e)
        {
            var button = (ImageButton)sender;
            Reminder context = (Reminder)button.BindingContext;
            // Only the reminder's id is passed to the command.
            _viewModel.DeleteReminderCommand.Execute(context.IdReminder);
        }

        protected override void OnAppearing()
        {
            _viewModel.LoadRemindersCommand.Execute(null);
            _viewModel.LoadImagesCommand.Execute(null);
        }

        private async void EditButton_Clicked(object sender, EventArgs e)
        {
            var button = (BindableObject)sender;
            var reminder =  (Reminder)button.BindingContext;
            // FirstOrDefault yields null when no product matches the bar code, and the edit page
            // is still opened with that null product.
            var product = (await _productService.SearchProductByCode(reminder.ProductBarCode)).FirstOrDefault();

            await Navigation.PushModalAsync(new NavigationPage(new RemindersCreateStep1Page(new RemindersCreateStep1ViewModel(product, reminder)))
            {
                BarBackgroundColor = Color.FromHex("11377E")
            });
        }
    }
}
