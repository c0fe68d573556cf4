/*
 * Lets the user fill two image slots, either with a new camera photo or with a picture from the
 * gallery, and keeps each slot's file path and flags in a shared TakePictureViewModel. When a
 * picture replaces an earlier one, the earlier file is deleted from disk. Tapping a slot box marks
 * that slot as selected, and Delete clears only the selected slot or slots. The confirm button is
 * enabled while at least one slot holds an image. Confirm hands the view model to the caller's
 * callback and then closes the modal page; Close just closes it.
 */
using System;
using System.IO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GalsaVo.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using GalsaVo.Util;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Essentials;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TakePicture : ContentPage
    {
        /// <summary>
        /// Callback passed to the constructor and invoked with the view model on confirm; it may be
        /// null, so it is invoked with a null-conditional call.
        /// </summary>
        Action<TakePictureViewModel> onConfirmEvent;
        Action onDeleteEvent;
        /// <summary>
        /// Single state object shared by every handler: the image paths, the HasImage flags and the
        /// Selected flags all live here, and the page's bindings read the same instance.
        /// </summary>
        TakePictureViewModel _viewModel;
        ImageSource ImageSource1;
        ImageSource ImageSource2;

        /// <summary>
        /// Runs each time the page is shown, so images already in the view model are reloaded from
        /// their paths. Reading them needs storage permission, so a denial returns before any image
        /// is loaded and leaves the confirm button as it was.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (status != Xamarin.Essentials.PermissionStatus.Granted)
            {
                // A request is made only when the first check fails; if the user denies it, they
                // see this alert and then the error alert below as well.
                status = await Permissions.RequestAsync<Permissions.StorageRead>();

                if (status != Xamarin.Essentials.PermissionStatus.Granted)
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"], LocalizationResourceManager.Instance["AccessCamaraTakePhoto"], "OK");
                }

            }

            // One check covers both cases: a status that was granted from the start and a status
            // returned by the request.
            if (status != Xamarin.Essentials.PermissionStatus.Granted)
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AccessCamaraTakePhoto"]);
                return;
            }

            //Cargando imagen 1 existente
            if (_viewModel.HasImage1)
            {
                // The lambda opens the file only when the image actually reads the source, so the
                // file at Image1Path must still exist at that point.
                ImageSource1 = ImageSource.FromStream(() =>
                    {
                        return File.OpenRead(_viewModel.Image1Path);
                    }

                    );
                Image1.Source = ImageSource1;
                // A loaded image 1 is selected as by a tap on its box, so Delete acts on it until the
                // user taps a box. Only one flag is true at a time.
                Image1TapGestureRecognizer_Tapped(this, EventArgs.Empty);
            }


            //Cargando imagen 2 existente
            if (_viewModel.HasImage2)
            {
                ImageSource2 = ImageSource.FromStream(() =>
                {
                    return File.OpenRead(_viewModel.Image2Path);
                }

                );
                Image2.Source = ImageSource2;
                // Slot 2 becomes selected only when there is no image 1, because a loaded image 1
                // has already taken the selection above; this keeps at most one Selected flag
                // true.
                _viewModel.Image2Selected = !_viewModel.HasImage1;
            }

            //Validamos si el boton continuar deberá deshabilitarse
            ConfirmationButton.IsEnabled = _viewModel.HasImage1 || _viewModel.HasImage2;

        }

        /// <summary>
        /// A null viewModel is replaced with a new TakePictureViewModel, and onConfirm is optional.
        /// Slot 1's box starts highlighted in LightBlue while slot 2's box is GrisDark.
        /// </summary>
        public TakePicture(TakePictureViewModel viewModel, Action<TakePictureViewModel> onConfirm = null)
        {

            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            onConfirmEvent = onConfirm;

            // BindingContext and _viewModel point to the same instance, so changes made by the
            // handlers are what the bindings show.
            BindingContext = _viewModel = viewModel ?? new TakePictureViewModel();
            Image1Box.BackgroundColor = (Color)Application.Current.Resources["LightBlue"];
            Image2Box.BackgroundColor = (Color)Application.Current.Resources["GrisDark"];
        }

        /// <summary>
        /// Deletes the old file only when its path is non-empty, the file exists and the path
        /// differs from the new one. If the picker returns the same path that is already stored,
        /// the file is kept, because deleting it would remove the picture just taken.
        /// </summary>
        private void DeletePreviousPicture(string oldImagePath, string newImagePath)
        {
            if (!String.IsNullOrEmpty(oldImagePath) &&
                File.Exists(oldImagePath) &&
                oldImagePath != newImagePath)
            {
                File.Delete(oldImagePath);
            }
        }

        /// <summary>
        /// Checks camera permission through Plugin.Permissions, shows the rationale alert only when
        /// the platform asks for one, then requests the permission. A denial shows an error and
        /// stops before the camera opens.
        /// </summary>
        async void Button_OnTakePicture(object sender, EventArgs e)
        {

            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"], LocalizationResourceManager.Instance["AccessCamaraDescription"], "OK");
                }

                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }

            if (status != PermissionStatus.Granted)
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AccessCamaraTakePhoto"]);
                return;
            }

            // The device must both have a camera and support taking photos; otherwise an alert is
            // shown and nothing else happens.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("Camara", LocalizationResourceManager.Instance["AccessCamaraError"], "OK");
                return;
            }

            await CrossMedia.Current.Initialize();
            // Each capture gets a new GUID-based name in the Temp directory. This makes the new
            // path always differ from the stored one, so DeletePreviousPicture removes the
            // replaced photo.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "Temp",
                Name = $"receta-{Guid.NewGuid()}.jpg",
                DefaultCamera = CameraDevice.Rear,
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 92,
                SaveMetaData = true, // Keep EXIF data after rotating, scaling and compressing image.
                SaveToAlbum = false
            });

            if (file == null)
                return;

            // The old file must be deleted before Image1Path is overwritten, because after that
            // assignment the old path is no longer known.
            DeletePreviousPicture(_viewModel.Image1Path, file.Path);

            _viewModel.Image1Path = file.Path;
            Logs.Log("Img1", file.Path);
            _viewModel.HasImage1 = true;

            // The lambda gets a stream from the MediaFile, disposes the MediaFile, and then
            // returns the stream to the image.
            ImageSource1 = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();
                    return stream;
                }

                );
            Image1.Source = ImageSource1;

            ConfirmationButton.IsEnabled = _viewModel.HasImage1 || _viewModel.HasImage2;

        }

        /// <summary>
        /// Gallery counterpart for slot 1. It needs no camera permission, then follows the same
        /// replace, delete-previous, store-path and refresh-button steps as the camera handler.
        /// </summary>
        async void Button_OnChoosePicture(object sender, EventArgs e)
        {

            await CrossMedia.Current.Initialize();
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                CompressionQuality = 92,
                PhotoSize = PhotoSize.Medium,
                SaveMetaData = true

            }
            );
            if (file == null)
                return;

            DeletePreviousPicture(_viewModel.Image1Path, file.Path);

            _viewModel.Image1Path = file.Path;
            _viewModel.HasImage1 = true;
            Logs.Log("Img1", file.Path);
            Image1.Source = ImageSource.FromStream(() =>
            {
                var stream = file.GetStream();
                file.Dispose();
                return stream;
            }

            );
            ConfirmationButton.IsEnabled = _viewModel.HasImage1 || _viewModel.HasImage2;

        }

        /// <summary>
        /// Same camera flow as Button_OnTakePicture, but it writes Image2Path and HasImage2 and
        /// shows the result in Image2.
        /// </summary>
        async void Button_OnTakePicture2(object sender, EventArgs e)
        {

            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"], LocalizationResourceManager.Instance["AccessCamaraDescription"], "OK");
                }

                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }

            if (status != PermissionStatus.Granted)
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AccessCamaraTakePhoto"]);
                return;
            }

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("Camara", LocalizationResourceManager.Instance["AccessCamaraError"], "OK");
                return;
            };
            await CrossMedia.Current.Initialize();
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "Temp",
                Name = $"receta-{Guid.NewGuid()}.jpg",
                DefaultCamera = CameraDevice.Rear,
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 92,
                SaveMetaData = true, // Keep EXIF data after rotating, scaling and compressing image.
                SaveToAlbum = false

            }
            );

            if (file == null)
                return;

            DeletePreviousPicture(_viewModel.Image2Path, file.Path);

            _viewModel.Image2Path = file.Path;
            _viewModel.HasImage2 = true;
            Logs.Log("Img2", file.Path);
            ImageSource2 = ImageSource.FromStream(() =>
            {
                var stream = file.GetStream();
                file.Dispose();
                return stream;
            }

            );
            Image2.Source = ImageSource2;

            ConfirmationButton.IsEnabled = _viewModel.HasImage1 || _viewModel.HasImage2;
        }

        /// <summary>
        /// Gallery pick for slot 2, mirroring Button_OnChoosePicture with the slot 2 fields.
        /// </summary>
        async void Button_OnChoosePicture2(object sender, EventArgs e)
        {

            await CrossMedia.Current.Initialize();
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                CompressionQuality = 92,
                PhotoSize = PhotoSize.Medium,
                SaveMetaData = true
            });

            if (file == null)
                return;

            //Eliminamos imagen previa
            DeletePreviousPicture(_viewModel.Image2Path, file.Path);

            _viewModel.Image2Path = file.Path;
            _viewModel.HasImage2 = true;
            Logs.Log("Img2", file.Path);
            Image2.Source=  ImageSource.FromStream(() =>
            {
                var stream = file.GetStream();
                file.Dispose();
                return stream;
            }

            );

            ConfirmationButton.IsEnabled = _viewModel.HasImage1 || _viewModel.HasImage2;
        }

        /// <summary>
        /// The callback receives the view model with its current paths before the modal closes. The
        /// image files stay on disk for the caller to use.
        /// </summary>
        async void Button_OnConfirm(object sender, EventArgs e)
        {
            onConfirmEvent?.Invoke(_viewModel);
            // Closes the page through TabNavigation.TabbedPage's navigation stack, so the page is
            // expected to have been pushed modally from there.
            await TabNavigation.TabbedPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Each slot is checked on its own, but the tap handlers keep only one Selected flag true,
        /// so normally a single slot is cleared. If neither flag is set, nothing is deleted and
        /// only the button state is recomputed.
        /// </summary>
        void Button_OnDelete(object sender, EventArgs e)
        {
            if (_viewModel.Image1Selected)
            {
                // The existence check stops File.Delete from being called for a file that is
                // already gone; the path and flags are reset either way.
                if (File.Exists(_viewModel.Image1Path))
                {
                    File.Delete(_viewModel.Image1Path);
                }

                _viewModel.Image1Path = null;
                _viewModel.HasImage1 = false;
                Image1.Source = null;
            }

            if (_viewModel.Image2Selected)
            {
                if (File.Exists(_viewModel.Image2Path))
                {
                    File.Delete(_viewModel.Image2Path);
                }
                _viewModel.Image2Path = null;
                _viewModel.HasImage2 = false;
                Image2.Source = null;
            }

            onDeleteEvent?.Invoke();
            ConfirmationButton.IsEnabled = _viewModel.HasImage1 || _viewModel.HasImage2;
        }

        /// <summary>
        /// Closes without invoking the confirm callback; whatever the view model and disk hold at
        /// this point stays as it is.
        /// </summary>
        async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await TabNavigation.TabbedPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Makes slot 1 the only selected slot and swaps the box colours, LightBlue for the
        /// selected box and GrisDark for the other, so the highlight shows which slot Delete will
        /// clear.
        /// </summary>
        void Image1TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _viewModel.Image1Selected = true;
            _viewModel.Image2Selected = false;
            Image1Box.BackgroundColor = (Color)Application.Current.Resources["LightBlue"];
            Image2Box.BackgroundColor = (Color)Application.Current.Resources["GrisDark"];
        }

        /// <summary>
        /// Mirror of the slot 1 handler: it selects slot 2 alone and moves the LightBlue highlight
        /// to Image2Box.
        /// </summary>
        void Image2TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _viewModel.Image1Selected = false;
            _viewModel.Image2Selected = true;
            Image1Box.BackgroundColor = (Color)Application.Current.Resources["GrisDark"];
            Image2Box.BackgroundColor = (Color)Application.Current.Resources["LightBlue"];
        }
    }
}
