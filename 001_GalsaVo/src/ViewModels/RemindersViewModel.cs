/*
 * Loads the user's reminders into Reminders, replacing what was there, and loads the first remote
 * image of the page's type into MainImage. Deleting a reminder shows the service's error, if any,
 * and then reloads the list, so the view follows the server whether or not the delete went
 * through. A load that throws is logged and leaves the current list or image as it was.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// The user's medicine reminders and the image of the "add reminder" button.
    /// </summary>
    public class RemindersViewModel : BaseViewModel
    {
        /// <summary>
        /// Type of the remote images for this page (GetImagesByType).
        /// </summary>
        public const string ImagesType = "Reminders";

        private ImageSource mainImage;
        /// <summary>
        /// True only while ExecuteLoadRemindersCommand runs; its finally clears it.
        /// </summary>
        private bool loading;

        public ImageSource MainImage { get => mainImage; set => SetProperty(ref mainImage, value); }

        public ObservableCollection<Reminder> Reminders { get; }

        public Command LoadRemindersCommand { get; }
        public Command LoadImagesCommand { get; }
        public Command<string> DeleteReminderCommand { get; }

        public RemindersViewModel()
        {
            Reminders = new ObservableCollection<Reminder>();
            LoadRemindersCommand = new Command(async () => await ExecuteLoadRemindersCommand());
            LoadImagesCommand = new Command(async () => await ExecuteLoadImagesCommand());
            DeleteReminderCommand = new Command<string>(async idReminder => await ExecuteDeleteReminderCommand(idReminder));
        }

        private async Task ExecuteLoadRemindersCommand()
        {
            // IsBusy drives the RefreshView, which runs this command again when it turns true; the
            // flag keeps that second run out.
            if (loading)
                return;

            loading = true;
            IsBusy = true;
            try
            {
                var reminders = await _reminderService.GetReminders();
                Reminders.Clear();
                // A null answer empties the list instead of throwing.
                foreach (var reminder in reminders ?? new System.Collections.Generic.List<Reminder>())
                    Reminders.Add(reminder);
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
            }
            finally
            {
                IsBusy = false;
                loading = false;
            }
        }

        private async Task ExecuteDeleteReminderCommand(string idReminder)
        {
            // A command parameter with no id does nothing, not even a reload.
            if (string.IsNullOrEmpty(idReminder))
                return;

            try
            {
                var result = await _reminderService.DeleteReminder(idReminder);
                if (!result.Success)
                    await DisplayAlert.ShowErrorAsync(string.IsNullOrEmpty(result.Message) ? LocalizationResourceManager.Instance["GenericError"] : result.Message);
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
            }

            // Runs after success, refusal or a thrown error, so the list shows what the server now
            // holds. It is skipped if a load is already running.
            await ExecuteLoadRemindersCommand();
        }

        /// <summary>
        /// Leaves IsBusy alone, since it is the list's refresh state here.
        /// </summary>
        private async Task ExecuteLoadImagesCommand()
        {
            try
            {
                var images = await _imageService.GetImagesByType(ImagesType);
                // Only the first image is used. A route that is not an absolute URI makes the Uri
                // constructor throw, and the catch logs it, leaving MainImage unchanged.
                if (images != null && images.Count >= 1)
                    MainImage = ImageSource.FromUri(new Uri(images[0].ImageRoute, UriKind.Absolute));
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
            }
        }
    }
}
