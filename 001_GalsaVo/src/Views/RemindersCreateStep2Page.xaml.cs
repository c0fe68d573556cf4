/*
 * Second step of creating or editing a reminder, where three pickers choose the frequency in
 * hours, the duration in days and the dose, and each choice is written straight into the view
 * model's Reminder. OnAppearing fills the pickers from the view model's value lists and, when
 * editing, preselects the entries that match the stored reminder. The commit handler copies the
 * product details onto the Reminder, then creates or updates it through the reminder service,
 * shows a localized confirmation and closes the modal page.
 */
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;

namespace GalsaVo.Views
{
    /// <summary>
    /// Represents the step 2 for the creation of a reminder, 
    /// where is given the instructions for schedule.
    /// 
    /// <seealso cref="Xamarin.Forms.ContentPage"/>
    /// </summary>
    public partial class RemindersCreateStep2Page : ContentPage
    {
        private readonly IReminderService _reminderService;

        private RemindersCreateStep2ViewModel _viewModel;

        public RemindersCreateStep2Page(RemindersCreateStep2ViewModel viewModel)
        {
            // The service is resolved from Xamarin's DependencyService, so an IReminderService
            // implementation must be registered before this page is built.
            _reminderService = DependencyService.Get<IReminderService>();

            InitializeComponent();

            // The same view model instance serves as the binding context and is used by every
            // handler below, so XAML bindings and code-behind share one Reminder.
            BindingContext = _viewModel = viewModel;
        }

        private async void CommitButton_Clicked(object sender, EventArgs e)
        {
            _viewModel.IsBusy = true;

            //соединение данных для добавляемого лекарства
            _viewModel.Reminder.ProductName = _viewModel.Product.Description;
            // These fields come from the Product, so the saved reminder holds its own copy of the
            // product's name, description, barcode and image.
            _viewModel.Reminder.ProductDescription = _viewModel.Product.LongDescription;
            _viewModel.Reminder.ProductBarCode = _viewModel.Product.BarCode;
            _viewModel.Reminder.ProductImage = _viewModel.Product.Image;

            //флоу для добавления 
            if (!_viewModel.IsEdit)
            {
                // IsEdit selects the path: false stores a new reminder, true overwrites the
                // existing one.
                await _reminderService.CreateReminder(_viewModel.Reminder);

                await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["RemainderAdded"]);
            }
            //флоу для редактирования
            else
            {
                await _reminderService.UpdateReminder(_viewModel.Reminder);

                await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["RemainderChanged"]);
            }

            await Navigation.PopModalAsync();
        }

        private void FrequencyPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection SelectedItem is null, the cast gives null, and the Reminder keeps
            // its previous frequency.
            PickerValue pickerValue = FrequencyPicker.SelectedItem as PickerValue;

            if (pickerValue != null) _viewModel.Reminder.FrequencyHours = pickerValue.Value;
        }

        private void DurationPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            PickerValue pickerValue = DurationPicker.SelectedItem as PickerValue;

            if (pickerValue != null) _viewModel.Reminder.DurationDays = pickerValue.Value;
        }

        private void DosePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            PickerValue pickerValue = DosePicker.SelectedItem as PickerValue;

            if (pickerValue != null) _viewModel.Reminder.Dose = pickerValue.Value;
        }

        protected override void OnAppearing()
        {
            //биндинг списка возможных числовых значений для пикеров
            FrequencyPicker.ItemsSource = _viewModel.FrequencySource;
            DurationPicker.ItemsSource = _viewModel.DurationSource;
            DosePicker.ItemsSource = _viewModel.DoseSource;

            if (_viewModel.IsEdit)
            {
                //устанавливаем сразу полученное значение в пикеры
                PickerValue frequency = 
                    _viewModel.FrequencySource.FirstOrDefault(f => f.Value == _viewModel.Reminder.FrequencyHours);
                // FirstOrDefault yields null when no entry has the stored value. Setting
                // SelectedIndex raises SelectedIndexChanged, so the handler writes the matched
                // value back to the Reminder.
                FrequencyPicker.SelectedIndex = _viewModel.FrequencySource.IndexOf(frequency);

                PickerValue duration =
                    _viewModel.DurationSource.FirstOrDefault(f => f.Value == _viewModel.Reminder.DurationDays);
                DurationPicker.SelectedIndex = _viewModel.DurationSource.IndexOf(duration);

                PickerValue dose =
                    _viewModel.DoseSource.FirstOrDefault(f => f.Value == _viewModel.Reminder.Dose);
                DosePicker.SelectedIndex = _viewModel.DoseSource.IndexOf(dose);
            }
        }
    }
}
