/*
 * An XML attribute that hands its binding behaviour to its first child text node. Prepare asks an
 * unresolved XmlTextExUnknown child to replace itself with a concrete bound text node, but only
 * while the owner document's resolve mode includes BindingXPath. After that, IsRelative, the three
 * events and FireNodeChanged are forwarded to whatever node is then the first child. Handlers
 * should therefore be attached after Prepare: before it the child is an XmlTextExUnknown, which
 * does not implement IXmlTextExtender, so subscriptions are dropped.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// Attribut, dass Bindings in seinem Wert erkennt
    /// </summary>
    public class XmlAttributeEx : XmlAttribute, IXmlNodePrepare, IXmlTextExtender
    {
        /// <summary>
        /// Set by the first Prepare that passes the mode check and never reset, so the child is
        /// prepared at most once per attribute, even if Prepare is called again later.
        /// </summary>
        private bool m_PreparationDone;

        public XmlAttributeEx(string prefix, string localName, string namespaceURI, XmlDocument doc)
            : base(prefix, localName, namespaceURI, doc)
        {
        }

        /// <summary>
        /// Wert dieses Attributs
        /// </summary>
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// false, wenn der  Wert dieses  Bindings im VariableModus per XPath mit Pfadpräfix =
        ///	&gt;= XmlDocumentEx.VarPrefix aufgelöst wird.
        /// Ansonten true, d.h. es gibt die Bindings ausgewertet zurück. In diesem Falle werden keine Events an einen OnChanging-Delegaten geschickt
        /// </summary>
        public bool IsRelative
        {
            get
            {
                // Only XmlTextEx children report relativity; an unprepared XmlTextExUnknown child
                // or a missing child yields false.
                XmlTextEx ext = this.ChildNodes[0] as XmlTextEx;
                if (ext != null)
                    return ext.IsRelative;
                return false;
            }
        }
        #region IXmlNodePrepare Member

        public XmlNode Prepare()
        {
            XmlDocumentEx doc = this.OwnerDocument as XmlDocumentEx;
            // If the owner is not an XmlDocumentEx the mode check is skipped and preparation goes
            // ahead.
            if ((doc != null) && ((doc.ResolveMode & XmlDocumentEx.ResolveModes.BindingXPath) != XmlDocumentEx.ResolveModes.BindingXPath))
            {
                return this;
            }
            if (!this.m_PreparationDone)
            {
                // The flag is raised before the child is prepared, so a re-entrant call during the
                // child's replacement returns at once.
                this.m_PreparationDone = true;
                XmlNode firstChild = this.ChildNodes[0];
                if (firstChild != null)
                {
                    XmlTextExUnknown unknown = firstChild as XmlTextExUnknown;
                    if (unknown != null)
                    {
                        // The child replaces itself inside this attribute's child list; its return
                        // value is not needed because later members re-read ChildNodes[0].
                        unknown.Prepare();
                    }
                }
            }

            return this;
        }
        #endregion


        #region IXmlTextExtender Member

        public event EventHandler BindingValueChanged
        {
            add
            {
                IXmlTextExtender ext = GetTextExtender();
                if (ext != null)
                    ext.BindingValueChanged += value;
            }
            remove
            {
                IXmlTextExtender ext = GetTextExtender();
                if (ext != null)
                    ext.BindingValueChanged -= value;
            }
        }

        public event XmlNodeChangedEventHandler NodeChanged
        {
            add
            {
                IXmlTextExtender ext = GetTextExtender();
                if (ext != null)
                    ext.NodeChanged += value;
            }
            remove
            {
                IXmlTextExtender ext = GetTextExtender();
                if (ext != null)
                    ext.NodeChanged -= value;
            }
        }
        public event XmlNodeChangedEventHandler NodeChanging
        {
            add
            {
                IXmlTextExtender ext = GetTextExtender();
                if (ext != null)
                    ext.NodeChanging += value;
            }
            remove
            {
                IXmlTextExtender ext = GetTextExtender();
                if (ext != null)
                    ext.NodeChanging -= value;
            }
        }
        /// <summary>
        /// Resolved anew on every call, so add and remove reach the same target only if the first
        /// child was not replaced in between; null when the child is absent or does not implement
        /// IXmlTextExtender.
        /// </summary>
        IXmlTextExtender GetTextExtender()
        {
            IXmlTextExtender ext = this.ChildNodes[0] as IXmlTextExtender;
            return ext;
        }
        /// <summary>
        /// Does nothing when no extender child exists.
        /// </summary>
        public void FireNodeChanged()
        {
            IXmlTextExtender ext = GetTextExtender();
            if (ext != null)
                ext.FireNodeChanged();
        }
        #endregion
    }
}
