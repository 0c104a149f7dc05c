/*
 * Supplies the "Events" tab of a property grid. GetProperties sends nested rows (event listener
 * descriptors, method value holders and event info converters) to their own child-property logic.
 * For any other object it lists that object's events through PropertyDescriptorUtils.GetAllEvents
 * and keeps the result for the last object seen. Dispose drops that cached collection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;

using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events
{
    #region InstanceEventsTab

internal class InstanceEventsTab : PropertyTab
	{
		/// <summary>
		/// Events of currentSelectedObject, returned as they are while the grid keeps asking about
		/// an equal object.
		/// </summary>
		private PropertyDescriptorCollection eventPropertyDescriptorCollection = null;
		private object currentSelectedObject = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (eventPropertyDescriptorCollection != null)
				{
					eventPropertyDescriptorCollection.Clear();
					eventPropertyDescriptorCollection = null;
				}

				currentSelectedObject = null;
			}

			base.Dispose(disposing);
		}

		public override Bitmap Bitmap
		{
                // A new Bitmap is read from the embedded resource on each get.
                get { return (Bitmap)Bitmap.FromStream(GetType().Assembly.GetManifestResourceStream("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Resources.VSObject_Event.bmp")); }
		}

		public override string TabName
		{
			get { return "Events"; }
		}

		public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
		{
			if (component == null)
			{
				return null;
			}

            // These nested cases return before the cache is touched, so expanding a listener or
            // holder row keeps the top-level object and its events cached.
            if (component is EventListenerPropertyDescriptor)
            {
                return ((EventListenerPropertyDescriptor)component).GetChildProperties(component, attributes);
            }

            if (component is MethodPropertyValueHolder)
            {
                // Resolved through the holder's listener descriptor, but the holder itself is
                // passed on as the component.
                return ((MethodPropertyValueHolder)component).EventListenerPropertyDescriptor.GetChildProperties(component, attributes);
            }

            if (component is EventInfoConverter)
			{
				return ((EventInfoConverter)component).GetProperties();
			}

			// Matched by Equals: select A, ask about A again, and the earlier collection comes
			// back without reflecting over A's events a second time.
			if ((currentSelectedObject != null) && currentSelectedObject.Equals(component))
			{
				return eventPropertyDescriptorCollection;
			}

			currentSelectedObject = component;
            eventPropertyDescriptorCollection = PropertyDescriptorUtils.GetAllEvents(component);
			return eventPropertyDescriptorCollection;
		}
	}
    #endregion InstanceEventsTab
}
