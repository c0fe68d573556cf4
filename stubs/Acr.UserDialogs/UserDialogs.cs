// Stand-in for Acr.UserDialogs (not served here): only the yes/no question the app asks. No dialog is
// drawn; the answer comes from the hook UserDialogs.ConfirmAnswer, which the screen host or a test sets
// (e.g. `UserDialogs.ConfirmAnswer = config => Task.FromResult(false);`). With no hook set, ConfirmAsync
// answers true, as if the accept button were pressed. UserDialogs.Init(activity) (Android) hands the questions
// to the Android stand-in's dialogs (Xamarin.Forms.Platform.Android.DialogAnswers, the same answers as
// DisplayAlert) unless a hook is already set.
namespace Acr.UserDialogs
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class ConfirmConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }
    }

    public interface IUserDialogs
    {
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogsImplementation();

        /// <summary>
        /// Gives the answer to a ConfirmAsync question (true = accept). Null: every question is accepted.
        /// </summary>
        public static Func<ConfirmConfig, Task<bool>> ConfirmAnswer { get; set; }

        public static void Init(Android.App.Activity activity)
        {
            if (ConfirmAnswer == null)
                ConfirmAnswer = config => Task.FromResult(
                    Xamarin.Forms.Platform.Android.DialogAnswers.AnswerQuestion(config.Title, config.Message, "OK", "Cancel"));
        }
    }

    sealed class UserDialogsImplementation : IUserDialogs
    {
        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            var answer = UserDialogs.ConfirmAnswer;
            return answer == null ? Task.FromResult(true) : answer(config);
        }
    }
}
