// Stand-in for Silverlight's dependency property system: System.Windows.DependencyObject,
// DependencyProperty, PropertyMetadata and Deployment.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        internal object DefaultValue { get; private set; }
    }

    public class DependencyProperty
    {
        private DependencyProperty(Type propertyType, PropertyMetadata metadata)
        {
            PropertyType = propertyType;
            // Without metadata a property defaults to its type's default, as in Silverlight.
            DefaultValue = metadata != null ? metadata.DefaultValue
                : propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
        }

        internal Type PropertyType { get; private set; }
        internal object DefaultValue { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(propertyType, typeMetadata);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty(propertyType, defaultMetadata);
        }
    }

    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Ui; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            // The value is stored with no type check and no change callback, unlike Silverlight,
            // which rejects a value of the wrong type.
            values[dp] = value;
        }
    }

    public sealed class Deployment : DependencyObject
    {
        private static readonly Deployment current = new Deployment();

        public static Deployment Current
        {
            get { return current; }
        }
    }
}
