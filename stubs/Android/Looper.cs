// Stand-in for Android.OS.Looper (Mono.Android): the main thread's message loop. Looper.MainLooper is one
// dedicated thread that runs posted actions one at a time, in the order they were posted; a delayed action is
// posted when its time comes. The thread carries a SynchronizationContext, so await continuations started on
// it come back to it. Each time the queue runs empty, the (internal) Idle event runs on the thread. An
// exception thrown by an action is handed to UncaughtException (written to standard error when nobody
// listens) and the loop goes on. The device's locale, es-MX (a phone in Mexico), is the culture of the main
// thread and the default of every other thread, as Xamarin.Android sets it from the device settings; numbers
// ({0:N}) have 2 decimals there, as on the phone (this machine's es-MX data has 3).
namespace Android.OS
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    public sealed class Looper
    {
        static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper("main"));

        readonly Queue<Action> queue = new Queue<Action>();
        readonly HashSet<Timer> timers = new HashSet<Timer>();
        bool running;

        Looper(string name)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = DeviceLocale;
            Thread = new Thread(Loop) { Name = name, IsBackground = true };
            Thread.Start();
        }

        public static Looper MainLooper => main.Value;

        internal static CultureInfo DeviceLocale { get; } = new CultureInfo("es-MX") { NumberFormat = { NumberDecimalDigits = 2 } };

        public Thread Thread { get; }

        public bool IsCurrentThread => Thread.CurrentThread == Thread;

        /// <summary>Raised on the loop's thread with each exception an action threw.</summary>
        public event Action<Exception> UncaughtException;

        /// <summary>Raised on the loop's thread each time an action has run and none is waiting (the Forms platform shows pages then).</summary>
        internal event Action Idle;

        internal void Post(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        internal void PostDelayed(Action action, TimeSpan delay)
        {
            if (delay <= TimeSpan.Zero)
            {
                Post(action);
                return;
            }
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (timers)
                    timers.Remove(timer);
                timer.Dispose();
                Post(action);
            });
            lock (timers)
                timers.Add(timer);
            timer.Change(delay, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Runs the action on the loop and waits for it (at once when called on the loop).</summary>
        internal void RunSync(Action action)
        {
            if (IsCurrentThread)
            {
                Run(action);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        Run(action);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        /// <summary>Waits until no posted action is waiting or running (delayed ones not yet due do not count).</summary>
        internal void WaitForIdle()
        {
            lock (queue)
            {
                while (running || queue.Count > 0)
                    Monitor.Wait(queue);
            }
        }

        void Loop()
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = DeviceLocale;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            while (true)
            {
                Action action;
                lock (queue)
                {
                    running = false;
                    Monitor.PulseAll(queue);
                    while (queue.Count == 0)
                        Monitor.Wait(queue);
                    action = queue.Dequeue();
                    running = true;
                }
                Run(action);
                bool empty;
                lock (queue)
                    empty = queue.Count == 0;
                if (empty && Idle != null)
                    Run(() => Idle?.Invoke());
            }
        }

        void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                var handler = UncaughtException;
                if (handler == null)
                {
                    Console.Error.WriteLine("Uncaught exception on the main thread: " + ex);
                    return;
                }
                try
                {
                    handler(ex);
                }
                catch (Exception inner)
                {
                    Console.Error.WriteLine("UncaughtException handler failed: " + inner);
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
                    d(state);
                else
                    looper.RunSync(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
