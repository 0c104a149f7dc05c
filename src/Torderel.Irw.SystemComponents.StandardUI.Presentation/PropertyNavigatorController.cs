/*
 * Holds the selected property-navigator page: a page dictionary and a page key, each tied to a
 * named shared state entry, give the current page. It also raises a global PropertySelected event.
 * Set PageDictionary and PageKey before reading PageItem or PresentationDictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.StandardUI;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    public class PropertyNavigatorController : ControllerBase
    {
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertySelected",Scope =PublicationScope.Global)]
        public event EventHandler<PropertyNavigatorSelectedPropertyEventArgs> PropertySelected;

        public void OnPropertySelected(string presentationKey)
        {
            // Raises the event only when a handler is attached. The arguments carry the current
            // pageKey with the given presentationKey.
            if (PropertySelected != null)
            {
                PropertySelected(this,new PropertyNavigatorSelectedPropertyEventArgs(this.pageKey, presentationKey));
            }
        }

        public Dictionary<string, PropertyChoiceItem> PresentationDictionary 
        { 
            get 
            { 
                // The lookup throws KeyNotFoundException when pageKey is not a key of the
                // dictionary, and fails when either state value is null.
                return this.pageDictionary[this.pageKey].PropertyPresentationDictionary; 
            }
        }
        public PropertyNavigatorPageItem PageItem
        {
            get
            {
                return this.pageDictionary[this.pageKey];
            }
        }

        
        private Dictionary<string, PropertyNavigatorPageItem> pageDictionary;
		[State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigatorPageDictionary")]
        public Dictionary<string, PropertyNavigatorPageItem> PageDictionary { get { return this.pageDictionary; } set { this.pageDictionary = value; } }
        
        /// <summary>
        /// Picks the entry in pageDictionary that PageItem and PresentationDictionary return.
        /// </summary>
        private String pageKey;
		[State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigatorPageKey")]
        public String PageKey { get { return this.pageKey; } set { this.pageKey = value; } }
    }
}
