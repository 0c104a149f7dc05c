namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// Stands for a control that is a smart part (or a window) without implementing <see cref="ISmartPart"/>.
    /// </summary>
    public class SmartPartAdapter : IWindow
    {
        /// <summary>
        /// Initializes a new instance for the control.
        /// </summary>
        public SmartPartAdapter(string key, object platformObject)
        {
            this.Key = key;
            this.PlatformObject = platformObject;
        }

        /// <summary>Gets the key.</summary>
        public string Key { get; private set; }

        /// <summary>Gets the name of the smart part: the key it is registered under.</summary>
        public string SmartPartName
        {
            get { return this.Key; }
        }

        /// <summary>Gets the control.</summary>
        public object PlatformObject { get; private set; }

        /// <summary>Gets true: this object only stands for the control.</summary>
        public bool IsAdapter
        {
            get { return true; }
        }

        /// <summary>Adapters of the same control are equal.</summary>
        public override bool Equals(object obj)
        {
            var other = obj as SmartPartAdapter;
            return other != null && ReferenceEquals(other.PlatformObject, this.PlatformObject);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.PlatformObject == null ? 0 : this.PlatformObject.GetHashCode();
        }
    }
}
