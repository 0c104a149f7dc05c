/*
 * Provides a text node that reports edits through its own events. Setting Value first raises
 * NodeChanging. If any handler throws, the exception is swallowed and the edit is dropped;
 * otherwise the new text is stored and NodeChanged is raised, followed by BindingValueChanged.
 * doResolve lets callers test the owner document's resolve flags.
 */
#region "using..."

using System;
using System.Xml;

#endregion // using...

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	public class XmlTextEx : XmlText, IXmlTextExtender
	{
		public XmlTextEx(string text, XmlDocument doc) : base(text, doc)
		{
		}

		public override String Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				// The old and new values are captured before the assignment. The new value must
				// not be null, because ToString is called on it outside the try.
				XmlNodeChangedEventArgs tempArgs = new XmlNodeChangedEventArgs(this, null, null, Value.ToString(), value.ToString(), XmlNodeChangedAction.Change);
				try
				{
					FireNodeChanging(CreateNavigator() as XPathNavigatorEx, tempArgs);
				}
				catch
				{
					return;
				}
				base.Value = value;
				FireNodeChanged(tempArgs);
			}
		}

		public virtual string OrigValue
		{
			get
			{
				string result = base.Value;
				return result;
			}
		}

		protected bool doResolve(XmlDocumentEx.ResolveModes resolveModes)
		{
			var ownerDocument = (OwnerDocument as XmlDocumentEx);
			// True only when the owner is an XmlDocumentEx and every flag in resolveModes is also
			// set in its ResolveMode.
			return ownerDocument != null && (ownerDocument.ResolveMode & resolveModes) == resolveModes;
		}

        virtual public bool IsRelative => false;

	    private event EventHandler m_BindingValueChanged;

		public event EventHandler BindingValueChanged
		{
			add
			{
				// Removing before adding keeps a handler from being registered twice. NodeChanged
				// has no such check, so a handler added to it twice runs twice.
				m_BindingValueChanged -= value;
				m_BindingValueChanged += value;
			}
			remove
			{
				m_BindingValueChanged -= value;
			}
		}

		internal void FireBindingValueChanged()
		{
            if (m_BindingValueChanged != null)
            {
                m_BindingValueChanged(this, EventArgs.Empty);
            }
        }

		private event XmlNodeChangedEventHandler m_NodeChanged;

		public event XmlNodeChangedEventHandler NodeChanged
		{
			add
			{
				m_NodeChanged += value;
			}
			remove
			{
				m_NodeChanged -= value;
			}
		}

		internal void FireNodeChanged(XmlNodeChangedEventArgs args)
		{
            if (m_NodeChanged != null)
            {
                m_NodeChanged(this, args);
            }

            FireBindingValueChanged();
        }


		private event XmlNodeChangedEventHandler m_NodeChanging;

		public event XmlNodeChangedEventHandler NodeChanging
		{
			add
			{
				m_NodeChanging -= value;
				m_NodeChanging += value;
			}
			remove
			{
				m_NodeChanging -= value;
			}
		}

		internal void FireNodeChanging(XPathNavigatorEx navi, XmlNodeChangedEventArgs args)
		{
            if (m_NodeChanging != null)
            {
                m_NodeChanging(this, args);
            }
        }

        /// <summary>
        /// Raises NodeChanged and BindingValueChanged with empty old and new values, without
        /// touching the text.
        /// </summary>
        public void FireNodeChanged()
        {
            XmlNodeChangedEventArgs args = new XmlNodeChangedEventArgs(this, null, null, "", "", XmlNodeChangedAction.Change);
            FireNodeChanged(args);
        }
	}
}
