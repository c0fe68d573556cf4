// Stand-in for Rg.Plugins.Popup (not served here): popup stack kept in memory. Pushing puts the page on
// PopupStack and makes it appear (its OnAppearing runs); popping or removing takes it off and makes it
// disappear. Changes run on the Forms UI thread (posted there when called from another thread).
namespace Rg.Plugins.Popup.Contracts
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Rg.Plugins.Popup.Pages;

    public interface IPopupNavigation
    {
        /// <summary>Open popups, bottom first, top last.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        /// <summary>Closes the top popup; nothing happens when none is open.</summary>
        Task PopAsync();

        Task PopAllAsync(bool animate = true);

        /// <summary>Closes the given popup; nothing happens when it is not open.</summary>
        Task RemovePageAsync(PopupPage page);
    }
}

namespace Rg.Plugins.Popup.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Rg.Plugins.Popup.Contracts;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImplementation();

        /// <summary>Runs the action on the UI thread: at once when already there (or no platform is set up), else posted.</summary>
        internal static Task OnUiThread(Action action)
        {
            bool invokeRequired;
            try
            {
                invokeRequired = Device.IsInvokeRequired;
            }
            catch (InvalidOperationException)
            {
                invokeRequired = false;
            }
            if (!invokeRequired)
            {
                action();
                return Task.CompletedTask;
            }
            var done = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }
    }

    sealed class PopupNavigationImplementation : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return PopupNavigation.OnUiThread(() =>
            {
                if (page == null || stack.Contains(page))
                    return;
                stack.Add(page);
                // Like any shown page, the popup takes the application's resources and styles.
                if (page.Parent == null && Application.Current != null)
                    page.Parent = Application.Current;
                page.SendAppearing();
            });
        }

        public Task PopAsync()
        {
            return PopupNavigation.OnUiThread(() =>
            {
                if (stack.Count > 0)
                    Close(stack[stack.Count - 1]);
            });
        }

        public Task PopAllAsync(bool animate = true)
        {
            return PopupNavigation.OnUiThread(() =>
            {
                while (stack.Count > 0)
                    Close(stack[stack.Count - 1]);
            });
        }

        public Task RemovePageAsync(PopupPage page)
        {
            return PopupNavigation.OnUiThread(() =>
            {
                if (stack.Contains(page))
                    Close(page);
            });
        }

        void Close(PopupPage page)
        {
            stack.Remove(page);
            page.SendDisappearing();
            if (page.Parent == Application.Current)
                page.Parent = null;
        }
    }
}
