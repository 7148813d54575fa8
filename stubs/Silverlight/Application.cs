// Stand-in for Silverlight's System.Windows.Application: the application object, its start-up and
// unhandled-exception events, and LoadComponent, which builds an element tree from embedded XAML.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public sealed class StartupEventArgs : EventArgs
    {
        internal StartupEventArgs(IDictionary<string, string> initParams)
        {
            InitParams = initParams;
        }

        public IDictionary<string, string> InitParams { get; private set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void RaiseStartup(IDictionary<string, string> initParams)
        {
            if (Startup != null) Startup(this, new StartupEventArgs(initParams));
        }

        internal void RaiseExit()
        {
            if (Exit != null) Exit(this, EventArgs.Empty);
        }

        /// <summary>
        /// True when the application's handler marked the exception handled.
        /// </summary>
        internal static bool RaiseUnhandledException(Exception ex)
        {
            var app = Current;
            if (app == null || app.UnhandledException == null) return false;
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            app.UnhandledException(app, args);
            return args.Handled;
        }

        /// <summary>
        /// Loads "/Assembly;component/path.xaml" from the component's assembly resources: the root
        /// element's attributes go to the component, its children are built beneath it, and every
        /// x:Name goes into the component's name scope.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var path = resourceLocator.OriginalString;
            path = path.Substring(path.IndexOf(";component/", StringComparison.Ordinal) + 11);
            var assembly = component.GetType().Assembly;
            XElement root;
            using (var stream = assembly.GetManifestResourceStream(path))
                root = XElement.Load(stream);
            var scope = component as FrameworkElement;
            if (scope != null) scope.NameScope = new Dictionary<string, object>();
            Build(component, root, scope, assembly);
        }

        private static void Build(object target, XElement xaml, FrameworkElement scope, Assembly assembly)
        {
            foreach (var attribute in xaml.Attributes())
            {
                var name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || attribute.Name == x + "Class") continue;
                if (name == "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    scope.NameScope[attribute.Value] = target;
                }
                else if (name.Contains('.'))
                {
                    // An attached property such as Canvas.Left.
                    var owner = ElementType(xaml.Name.Namespace + name.Substring(0, name.IndexOf('.')), assembly);
                    var dp = (DependencyProperty)owner.GetField(name.Substring(name.IndexOf('.') + 1) + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(dp, FromString(attribute.Value, dp.PropertyType));
                }
                else
                {
                    var property = target.GetType().GetProperty(name);
                    property.SetValue(target, FromString(attribute.Value, property.PropertyType));
                }
            }
            foreach (var child in xaml.Elements())
            {
                // Property elements such as Application.Resources hold nothing the project uses.
                if (child.Name.LocalName.Contains('.')) continue;
                var element = (UIElement)Activator.CreateInstance(ElementType(child.Name, assembly));
                Build(element, child, scope, assembly);
                if (target is Panel)
                    ((Panel)target).Children.Add(element);
                else
                    ((UserControl)target).Content = element;
            }
        }

        private static Type ElementType(XName name, Assembly assembly)
        {
            var ns = name.NamespaceName;
            if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
                return assembly.GetType(ns.Substring(14).Split(';')[0] + "." + name.LocalName, true);
            // Elements in the default XAML namespace are looked up only in System.Windows.Controls
            // and System.Windows.Shapes of this stub, while Silverlight's default namespace also
            // covers other namespaces such as System.Windows.Media.
            var stub = typeof(UIElement).Assembly;
            return stub.GetType("System.Windows.Controls." + name.LocalName)
                ?? stub.GetType("System.Windows.Shapes." + name.LocalName, true);
        }

        private static object FromString(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            // A brush is read only from a Colors property name, so a hex value such as #FF0000
            // throws here, unlike Silverlight, which parses it; other values go through
            // Convert.ChangeType rather than Silverlight's type converters.
            if (type == typeof(Brush)) return new SolidColorBrush((Color)typeof(Colors).GetProperty(value).GetValue(null));
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
