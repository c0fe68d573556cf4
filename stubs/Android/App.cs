// Stand-in for Android.App, Android.Content and their attributes (Mono.Android): an activity with the lifecycle
// calls MainActivity overrides, run by Instrumentation on the main thread as Android runs them
// (StartActivitySync: OnCreate, OnStart, OnResume). Runtime permissions are granted when asked: RequestPermissions
// answers through a posted OnRequestPermissionsResult with every result Granted. Finish marks the activity finished.
namespace Android.App
{
    using System;
    using System.Collections.Generic;
    using Android.Content;
    using Android.Content.PM;
    using Android.Content.Res;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool Exported { get; set; }

        public bool NoHistory { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public bool AutoVerify { get; set; }

        public string DataHost { get; set; }

        public string[] DataSchemes { get; set; }
    }

    public class Activity : Context
    {
        readonly HashSet<string> granted = new HashSet<string>();

        public Resources Resources { get; } = new Resources();

        public bool IsFinishing { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        /// <summary>With nothing left to go back to, the activity finishes.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void Finish()
        {
            // This stub only sets the flag; on Android, Finish also closes the activity and runs
            // its pause, stop and destroy callbacks.
            IsFinishing = true;
        }

        public override Permission CheckSelfPermission(string permission)
        {
            // Here a permission counts as granted only after RequestPermissions asked for it;
            // Android also grants normal permissions declared in the manifest at install.
            lock (granted)
                return granted.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission asked for is granted at once, with no dialog; Android asks the user
            // for dangerous permissions and may report them denied.
            lock (granted)
                granted.UnionWith(permissions);
            var results = Array.ConvertAll(permissions, p => Permission.Granted);
            Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }

    /// <summary>Drives activities as Android does, on the main thread (Looper.MainLooper).</summary>
    public class Instrumentation
    {
        /// <summary>Creates the intent's activity and runs OnCreate, OnStart and OnResume, then waits until the main thread is idle.</summary>
        public Activity StartActivitySync(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            RunOnMainSync(() => CallActivityOnCreate(activity, null));
            RunOnMainSync(() => CallActivityOnStart(activity));
            RunOnMainSync(() => CallActivityOnResume(activity));
            WaitForIdleSync();
            return activity;
        }

        public void RunOnMainSync(Action runner) => Looper.MainLooper.RunSync(runner);

        public void WaitForIdleSync() => Looper.MainLooper.WaitForIdle();

        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);

        public void CallActivityOnStart(Activity activity) => activity.OnStart();

        public void CallActivityOnResume(Activity activity) => activity.OnResume();

        public void CallActivityOnPause(Activity activity) => activity.OnPause();
    }
}

namespace Android.Content
{
    using System;
    using Android.Content.PM;

    public abstract class Context
    {
        public abstract Permission CheckSelfPermission(string permission);
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public const string CategoryDefault = "android.intent.category.DEFAULT";

        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>The activity class the intent starts.</summary>
        public Type Component { get; }
    }
}

namespace Android.Content.PM
{
    using System;

    public enum LaunchMode
    {
        SingleTask = 2
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    using Android.Util;

    public class Configuration
    {
        public Configuration()
        {
        }

        public Configuration(Configuration o)
        {
            FontScale = o.FontScale;
        }

        public float FontScale { get; set; } = 1;
    }

    public class Resources
    {
        public Configuration Configuration { get; private set; } = new Configuration();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            // Only FontScale is copied and the metrics argument is ignored in this stub; Android
            // applies the whole configuration and the given display metrics.
            Configuration = new Configuration(config);
        }
    }
}

namespace Android.Util
{
    /// <summary>The screen's metrics; MainActivity only hands them back to Resources.UpdateConfiguration.</summary>
    public class DisplayMetrics
    {
    }
}

namespace Android.Runtime
{
    using System;

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }
}
