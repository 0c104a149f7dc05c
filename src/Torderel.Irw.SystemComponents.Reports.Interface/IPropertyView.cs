/*
 * View contract for a properties window: an XPath node iterator NodeListe and the UIWorkItem it
 * works with.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Xml.XPath;
	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Messages;

	/// <summary>
	/// Summary description for IPropertyView.
	/// </summary>
	public interface IPropertyView
	{
		/// <summary>
		/// An XPathNodeIterator is forward-only and keeps its position, so once one reader has
		/// iterated it, it is used up for other readers unless they use a clone.
		/// </summary>
		XPathNodeIterator NodeListe
		{
			get;
			set;
		}
            

		UIWorkItem WorkItem
		{
			get;
			set;
		}
	}
}
