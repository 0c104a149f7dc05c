/*
 * Internal contract for an XML text object with node-changing, node-changed and binding-value
 * events. Callers can fire NodeChanged on demand and ask whether the object is relative.
 */
namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	using System;
	using System.Xml;

	internal interface IXmlTextExtender
	{
		event XmlNodeChangedEventHandler NodeChanged;
		event XmlNodeChangedEventHandler NodeChanging;
		event EventHandler BindingValueChanged;

		void FireNodeChanged();

		bool IsRelative
		{
			get;
		}
	}
}
