/*
 * Base for the explorer's custom property descriptors, created with a name and no attributes.
 * Every property reports itself writable, none can be reset and none are serialized. SetValue and
 * ResetValue do nothing unless a subclass overrides them, as EventListenerPropertyDescriptor does
 * for SetValue.
 */
using System.ComponentModel;


namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils
{
    internal abstract class AbstractPropertyDescriptor : PropertyDescriptor
    {
        protected AbstractPropertyDescriptor(string name) : base(name, null)
        {
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object comp, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            //Don't serialize custom types
            return false;
        }
    }
}
