// Stands in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android: Forms.Init) and the
// device's main thread: platform services, device info, system styles, Application.Properties store,
// and the one main-thread loop on which all of the app's code and continuations run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DroidHost
{
    /// <summary>Sets the platform up once per process, as Forms.Init does on Android.</summary>
    public static class Platform
    {
        static readonly object gate = new object();
        public static MainLoop Loop { get; private set; }

        /// <summary>Device.PlatformServices, Device.Info, idiom, system styles and the properties store. Safe to call many times (tests call it before each host).</summary>
        public static MainLoop Init()
        {
            lock (gate)
            {
                if (Loop != null) return Loop;
                Loop = new MainLoop();
                Device.PlatformServices = new AndroidPlatformServices(Loop);
                Device.Info = new DroidDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.LeftToRight);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<IDeserializer, MemoryDeserializer>();
                return Loop;
            }
        }
    }

    /// <summary>The main thread: one thread running posted work and timers in order, with itself as SynchronizationContext, so every await in the app comes back to it (as on Android's looper).</summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly object gate = new object();
        readonly Queue<(SendOrPostCallback cb, object state)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly PriorityQueue<Action, (long due, long seq)> timers = new PriorityQueue<Action, (long, long)>();
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        long seq, lastActivity;
        int ops;
        bool running;

        public Thread Thread { get; }
        /// <summary>Called on the loop each time the queue has drained (the host re-renders there).</summary>
        public Action AfterBatch;
        /// <summary>Called with exceptions thrown by posted work (unhandled exceptions of async void too).</summary>
        public Action<Exception> OnError = e => Console.WriteLine("UNHANDLED " + e);
        /// <summary>Asked while async void work is still running: true when it waits for the user (an open alert).</summary>
        public Func<bool> WaitsForUser = () => false;

        public MainLoop()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == Thread;
        public int PendingAsyncVoid => Volatile.Read(ref ops);

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref ops);
        public override void OperationCompleted() { int v; do { v = ops; if (v <= 0) return; } while (Interlocked.CompareExchange(ref ops, v - 1, v) != v); }
        /// <summary>Forgets async void work of an app that is gone (a new host starts).</summary>
        public void ResetOperations() => Volatile.Write(ref ops, 0);

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate) { queue.Enqueue((d, state)); Monitor.PulseAll(gate); }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread) { d(state); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
                done.Wait();
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void Invoke(Action a) => Send(_ => a(), null);
        public T Invoke<T>(Func<T> f) { T r = default; Send(_ => r = f(), null); return r; }
        public void BeginInvoke(Action a) => Post(_ => a(), null);

        /// <summary>Runs <paramref name="a"/> on the loop after <paramref name="delay"/>.</summary>
        public void After(TimeSpan delay, Action a)
        {
            lock (gate) { timers.Enqueue(a, (clock.ElapsedMilliseconds + (long)delay.TotalMilliseconds, seq++)); Monitor.PulseAll(gate); }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action work = null; SendOrPostCallback cb = null; object state = null;
                lock (gate)
                {
                    while (true)
                    {
                        if (queue.Count > 0) { (cb, state) = queue.Dequeue(); break; }
                        long now = clock.ElapsedMilliseconds;
                        if (timers.TryPeek(out _, out var due) && due.due <= now) { work = timers.Dequeue(); break; }
                        Monitor.Wait(gate, timers.TryPeek(out _, out var next) ? (int)Math.Max(1, next.due - now) : 1000);
                    }
                    running = true;
                }
                try { if (cb != null) cb(state); else work(); }
                catch (Exception e) { OnError?.Invoke(e); }
                bool drained;
                lock (gate) { drained = queue.Count == 0; }
                if (drained) try { AfterBatch?.Invoke(); } catch (Exception e) { OnError?.Invoke(e); }
                lock (gate) { running = false; lastActivity = clock.ElapsedMilliseconds; }
            }
        }

        /// <summary>Blocks the calling (non-main) thread until the loop is idle: nothing queued or running for <paramref name="quietMs"/> and no async void work pending (unless it waits for the user), or <paramref name="maxMs"/> passed. Returns false on timeout.</summary>
        public bool WaitIdle(int quietMs = 200, int maxMs = 10000)
        {
            if (IsMainThread) throw new InvalidOperationException("WaitIdle cannot run on the main thread.");
            long end = clock.ElapsedMilliseconds + maxMs;
            while (clock.ElapsedMilliseconds < end)
            {
                bool quiet;
                lock (gate) { quiet = queue.Count == 0 && !running && clock.ElapsedMilliseconds - lastActivity >= quietMs; }
                if (quiet && (PendingAsyncVoid <= 0 || WaitsForUser())) return true;
                Thread.Sleep(10);
            }
            return false;
        }
    }

    /// <summary>What Forms.Init installs on Android as Device.PlatformServices.</summary>
    public sealed class AndroidPlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        static readonly HttpClient http = new HttpClient();
        public AndroidPlatformServices(MainLoop loop) { this.loop = loop; }

        public bool IsInvokeRequired => !loop.IsMainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => loop.BeginInvoke(action);
        public Ticker CreateTicker() => new LoopTicker(loop);
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick() { if (callback()) loop.After(interval, Tick); }
            loop.After(interval, Tick);
        }
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        // Android's sizes in scaled pixels (Forms' AndroidPlatformServices.GetNamedSize).
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Subtitle => 16,
            NamedSize.Title => 24, _ => 14,
        };
        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken) : null;
        }
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();
        public void OpenUriAction(Uri uri) => Host.Say("OPEN " + uri);
        public void QuitApplication() { Host.Say("QUIT"); if (Host.Current != null) Host.Current.Quit = true; }
        // No native views measure anything: a rough size keeps layout code going.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));
    }

    /// <summary>Animation ticks every 16 ms on the main loop, as Android's choreographer would.</summary>
    sealed class LoopTicker : Ticker
    {
        readonly MainLoop loop;
        int generation;
        public LoopTicker(MainLoop loop) { this.loop = loop; }
        protected override void EnableTimer()
        {
            int g = ++generation;
            void Tick() { if (g != generation) return; SendSignals(); loop.After(TimeSpan.FromMilliseconds(16), Tick); }
            loop.After(TimeSpan.FromMilliseconds(16), Tick);
        }
        protected override void DisableTimer() => generation++;
    }

    /// <summary>A phone of 1080x2340 pixels at 420 dpi, upright.</summary>
    public sealed class DroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);
        public override Size ScaledScreenSize => new Size(411.43, 891.43);
        public override double ScalingFactor => 2.625;
    }

    /// <summary>Device.Styles as the Android platform gives them (ISystemResourcesProvider).</summary>
    public sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var d = new ResourceDictionary();
            void Add(string key, double size, Color color) => d[key] = new Style(typeof(Label)) { Setters = {
                new Setter { Property = Label.FontSizeProperty, Value = size }, new Setter { Property = Label.TextColorProperty, Value = color } } };
            Add(Device.Styles.TitleStyleKey, 24, Color.Black);
            Add(Device.Styles.SubtitleStyleKey, 16, Color.Black);
            Add(Device.Styles.BodyStyleKey, 16, Color.Black);
            Add(Device.Styles.CaptionStyleKey, 12, Color.Gray);
            Add(Device.Styles.ListItemTextStyleKey, 16, Color.Black);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14, Color.Gray);
            return d;
        }
    }

    /// <summary>Application.Properties kept in memory for the process (no serialization, so values that could not be serialized never make SavePropertiesAsync fail).</summary>
    public sealed class MemoryDeserializer : IDeserializer
    {
        public static readonly Dictionary<string, object> Store = new Dictionary<string, object>();
        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            lock (Store) return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(Store));
        }
        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (Store) { Store.Clear(); foreach (var kv in properties) Store[kv.Key] = kv.Value; }
            return Task.CompletedTask;
        }
    }

    /// <summary>The app's private storage (IIsolatedStorageFile) in a folder under the temp directory.</summary>
    sealed class FolderStore : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "droidhost-store");
        static string P(string path) => Path.Combine(root, path.TrimStart('/'));
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
        public Task<Stream> OpenFileAsync(string path, System.IO.FileMode mode, System.IO.FileAccess access)
            => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(P(path)));
            return Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
        }
    }
}
