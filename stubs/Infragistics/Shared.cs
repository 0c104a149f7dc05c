// Stands in for Infragistics.Shared: the notice a sub object sends when one of its properties changed.
namespace Infragistics.Shared
{
    /// <summary>Tells which object changed which property.</summary>
    public class PropChangeInfo
    {
        /// <summary>Makes the notice.</summary>
        public PropChangeInfo(object source, string propertyName)
        {
            this.Source = source;
            this.PropertyName = propertyName;
        }

        /// <summary>The object that changed.</summary>
        public object Source { get; private set; }

        /// <summary>The name of the property that changed.</summary>
        public string PropertyName { get; private set; }
    }

    /// <summary>Handles a sub object's change notice.</summary>
    public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);
}
