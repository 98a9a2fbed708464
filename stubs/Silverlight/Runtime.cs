// Stand-in for the Silverlight runtime, the browser plug-in that hosts the app: the application,
// its embedded resources, the dispatcher and the page's script window, with only the members that
// the app, its XAML and the console host use. Nothing is drawn; the host prints the page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        private static Application current;

        public Application()
        {
            current = this;
        }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static Application Current
        {
            get { return current; }
        }

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Finds "/assembly;component/path" among the resources embedded in that assembly.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(new string[] { ";component/" }, 2, StringSplitOptions.None);
            Stream stream = parts.Length == 2 ? Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]) : null;

            return stream == null ? null : new StreamResourceInfo(stream);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XElement root = XDocument.Load(GetResourceStream(resourceLocator).Stream).Root;
            XamlLoader.Apply(component, root, null, component as FrameworkElement);
        }

        /// <summary>
        /// Silverlight has no public RaiseStartup or RaiseExit, since its runtime raises these
        /// events itself; in this stub the host must call them.
        /// </summary>
        public void RaiseStartup()
        {
            if (this.Startup != null)
            {
                this.Startup(this, new StartupEventArgs());
            }
        }

        public void RaiseExit()
        {
            if (this.Exit != null)
            {
                this.Exit(this, EventArgs.Empty);
            }
        }

        internal bool RaiseUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
            if (this.UnhandledException != null)
            {
                this.UnhandledException(this, args);
            }

            return args.Handled;
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            this.ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; private set; }

        public bool Handled { get; set; }
    }

    public sealed class Deployment
    {
        private static readonly Deployment current = new Deployment();
        private readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return this.dispatcher; }
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> work = new Queue<Action>();
        internal readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();

        public void BeginInvoke(Action action)
        {
            // Silverlight's BeginInvoke returns a DispatcherOperation, and the running message
            // loop runs the action; this stub only queues it, and nothing runs until RunUntilIdle
            // is called.
            this.work.Enqueue(action);
        }

        /// <summary>
        /// Runs queued work and timer ticks in order until nothing is queued and no timer runs.
        /// </summary>
        public void RunUntilIdle()
        {
            while (this.work.Count > 0 || this.timers.Count > 0)
            {
                if (this.work.Count > 0)
                {
                    Run(this.work.Dequeue());
                    continue;
                }

                DispatcherTimer next = this.timers[0];
                foreach (DispatcherTimer timer in this.timers)
                {
                    if (timer.due < next.due)
                    {
                        next = timer;
                    }
                }

                TimeSpan wait = next.due - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                {
                    // While no work is queued, this stub blocks the thread until the nearest timer
                    // is due, whereas Silverlight's timers tick from the message loop without
                    // blocking it.
                    Thread.Sleep(wait);
                }

                next.due += next.Interval;
                Run(next.OnTick);
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (Application.Current == null || !Application.Current.RaiseUnhandledException(exception))
                {
                    throw;
                }
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime due;

        public event EventHandler Tick;

        public TimeSpan Interval { get; set; }

        public void Start()
        {
            this.due = DateTime.UtcNow + this.Interval;
            List<DispatcherTimer> timers = Deployment.Current.Dispatcher.timers;
            if (!timers.Contains(this))
            {
                timers.Add(this);
            }
        }

        public void Stop()
        {
            Deployment.Current.Dispatcher.timers.Remove(this);
        }

        internal void OnTick()
        {
            if (this.Tick != null)
            {
                this.Tick(this, EventArgs.Empty);
            }
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            this.Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return window; }
        }
    }

    public class HtmlWindow
    {
        /// <summary>
        /// The page's script console is standard error: the script is written there, not run.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Automation
{
    public enum ToggleState
    {
        Off,
        On,
        Indeterminate
    }
}

// The app's files import these namespaces without using them; each needs a type to exist.
namespace System.Windows.Ink
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Windows.Documents
{
    internal static class NamespaceMarker
    {
    }
}
