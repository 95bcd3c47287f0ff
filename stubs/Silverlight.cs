// A plain stand-in for Silverlight, its plug-in and the browser page: only what src/ and its XAML use.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Telerik.Windows.Controls;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// The plug-in: starts the application and shows it, then takes each line of input as a drag.
        /// </summary>
        public static void Main()
        {
            var app = (Application)Activator.CreateInstance(typeof(Application).Assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(Application))));
            app.Run(() => app.Startup?.Invoke(app, new StartupEventArgs()));
            app.Show();
            for (string line; (line = Console.ReadLine()) != null; app.Show())
            {
                var drag = line.Split(' ');
                app.Run(() => app.RootVisual.Descendants().OfType<RadTreeView>().First().Drag(drag[0], drag[1], Enum.Parse<DropPosition>(drag[2])));
            }

            app.Exit?.Invoke(app, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the .xaml that the Uri names, embedded in the program, into the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // Only the file name after the last slash is used to find the embedded resource, so
            // the assembly part of the Uri is ignored, unlike Silverlight, which looks the
            // resource up in the named assembly.
            var name = resourceLocator.OriginalString.Split('/').Last();
            Build(component, XElement.Load(typeof(Application).Assembly.GetManifestResourceStream(name)), component);
        }

        /// <summary>
        /// Creates the element unless it is the component, then sets its attributes, events and children.
        /// </summary>
        private static object Build(object component, XElement element, object target)
        {
            var space = element.Name.NamespaceName.Split(':', ';');
            var type = (space[0] == "clr-namespace" ? space[1] : "System.Windows.Controls") + "." + element.Name.LocalName;
            target = target ?? Activator.CreateInstance(typeof(Application).Assembly.GetType(type));
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "Class"))
            {
                var value = attribute.Value;
                var handler = target.GetType().GetEvent(attribute.Name.LocalName);
                var property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, value));
                }
                else
                {
                    property.SetValue(target, value.StartsWith("{Binding ") ? new Binding { Path = value.Substring(9).TrimEnd('}') } : Convert.ChangeType(value, property.PropertyType));
                }
            }

            foreach (var child in element.Elements())
            {
                var names = child.Name.LocalName.Split('.');
                if (names.Length > 1)
                {
                    child.Elements().ToList().ForEach(e => target.GetType().GetProperty(names[1]).SetValue(target, Build(component, e, null)));
                }
                else
                {
                    var built = (UIElement)Build(component, child, null);
                    built.Parent = (UIElement)target;
                    built.Parent.Children.Add(built);
                }
            }

            return target;
        }

        /// <summary>
        /// An exception that escapes goes to UnhandledException; then what the dispatcher queued runs.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                var e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
                this.UnhandledException?.Invoke(this, e);
                if (!e.Handled)
                {
                    throw;
                }
            }
            finally
            {
                while (Deployment.Current.Dispatcher.Count > 0)
                {
                    Deployment.Current.Dispatcher.Dequeue()();
                }
            }
        }

        private void Show()
        {
            foreach (var item in this.RootVisual.Descendants().OfType<RadTreeViewItem>())
            {
                var indent = "";
                for (var parent = item.ParentItem; parent != null; parent = parent.ParentItem)
                {
                    indent += "  ";
                }

                Console.WriteLine(indent + item.Header);
            }
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class Dispatcher : Queue<Action>
    {
        /// <summary>
        /// In this stub BeginInvoke returns nothing, and the action runs only when Run drains the
        /// queue; Silverlight's returns a DispatcherOperation and runs the action later on the UI
        /// thread.
        /// </summary>
        public void BeginInvoke(Action action) => this.Enqueue(action);
    }

    /// <summary>
    /// UIElement and FrameworkElement in one: the element tree, its names and its inherited DataContext.
    /// </summary>
    public class UIElement
    {
        private object dataContext;

        public List<UIElement> Children { get; } = new List<UIElement>();

        public UIElement Parent { get; set; }

        public string Name { get; set; }

        public object DataContext
        {
            get => this.dataContext ?? this.Parent?.DataContext;
            set => this.dataContext = value;
        }

        public virtual IEnumerable<UIElement> Elements => this.Children;

        public IEnumerable<UIElement> Descendants() => this.Elements.SelectMany(e => e.Descendants().Prepend(e));

        public object FindName(string name) => this.Descendants().FirstOrDefault(e => e.Name == name);
    }

    /// <summary>
    /// A {Binding Path}, read from a source when its value is needed.
    /// </summary>
    public class Binding
    {
        public string Path { get; set; }

        /// <summary>
        /// A path that names a missing property throws here, whereas a Silverlight binding that
        /// fails raises no exception.
        /// </summary>
        public static object Read(object value, object source) => value is Binding binding ? binding.Path.Split('.').Aggregate(source, (o, name) => o?.GetType().GetProperty(name).GetValue(o)) : value;
    }
}

namespace System.Windows.Controls
{
    public class UserControl : UIElement
    {
    }

    public class Grid : UIElement
    {
    }

    public class TextBlock : UIElement
    {
        public object Text { get; set; }
    }
}

namespace System.Windows.Ink
{
}

namespace System.Windows.Media.Animation
{
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    /// <summary>
    /// The page's window: its scripts run in Jint, and their errors go to standard error.
    /// </summary>
    public class HtmlWindow
    {
        private readonly Jint.Engine engine = new Jint.Engine();

        /// <summary>
        /// This Eval returns nothing, unlike Silverlight's HtmlWindow.Eval, which returns the
        /// script's result as an object.
        /// </summary>
        public void Eval(string code)
        {
            try
            {
                this.engine.Execute(code);
            }
            catch (Jint.Runtime.JavaScriptException e)
            {
                Console.Error.WriteLine("Uncaught " + e.Error);
            }
        }
    }
}
