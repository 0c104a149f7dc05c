/*
 * Holds two hierarchical data sources and a category string for a category customization view.
 * Each is copied from a framework state-change notification on the user-interface thread, and
 * PropertyChanged is then raised so bound views refresh. User actions such as search, add, remove,
 * tab switches and confirmation become events published at work-item scope, and none of them are
 * handled here. The tab-change event sends one of the stored collections, so its payload depends
 * on which state notifications have already arrived.
 */
using System;

using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    /// <summary/>
    public class CustomizeCategoryController : ControllerBase
        , System.ComponentModel.INotifyPropertyChanged
    {

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Adds no cleanup of its own and leaves disposal to the base controller.
            base.Dispose(disposing);
        }

        #region Properties

        /// <summary/>
        [State("ExtendedTreeDataSource")]
        public Torderel.Framework.Collections.HierarchicalCollection DataSourceTree
        {
            get;
            set;
        }


        /// <summary/>
        [StateChanged("ExtendedTreeDataSourceTree", ThreadOption = ThreadOption.UserInterface)]
        public void OnDataSourceTreeChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");

            // The as-cast stores null instead of throwing when the new state value is absent or is
            // not a HierarchicalCollection, and listeners are still notified.
            this.DataSourceTree = se.NewValue as Torderel.Framework.Collections.HierarchicalCollection;
            // PropertyChanged
            if(PropertyChanged != null) 
            {
                // Raised only after the property is assigned, so a listener that reads
                // DataSourceTree in its handler sees the new value.
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("DataSourceTree"));
            }
        }
        /// <summary/>
        [State("ExtendedTreeDataSourceMainMenu")]
        public Torderel.Framework.Collections.HierarchicalCollection DataSourceMainMenu
        {
            get;
            set;
        }


        /// <summary/>
        [StateChanged("ExtendedTreeDataSourceMainMenu", ThreadOption = ThreadOption.UserInterface)]
        public void OnDataSourceMainMenuChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");

            this.DataSourceMainMenu = se.NewValue as Torderel.Framework.Collections.HierarchicalCollection;
            // PropertyChanged
            if(PropertyChanged != null) 
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("DataSourceMainMenu"));
            }
        }
        /// <summary/>
        [State("Category")]
        public string Category
        {
            get;
            set;
        }


        /// <summary/>
        [StateChanged("Category", ThreadOption = ThreadOption.UserInterface)]
        public void OnCategoryChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");

            // A state value that is not a string becomes a null Category, and the change
            // notification still fires.
            this.Category = se.NewValue as string;
            // PropertyChanged
            if(PropertyChanged != null) 
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Category"));
            }
        }

         #endregion

        #region BroadcastEvents

        /// <summary/>
        [EventPublication("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategorySearch", PublicationScope.WorkItem)]
        public event System.EventHandler<DataEventArgs<string>> SearchEvent;

        /// <summary/>
        public void BroadcastSearch(string text)
        {
            if(SearchEvent != null)
            {
                // The text is passed on as given, including null or empty, for subscribers to
                // interpret.
                SearchEvent(this, new DataEventArgs<string> (text));
            }
        }

        /// <summary/>
        [EventPublication("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryAdd", PublicationScope.WorkItem)]
        public event System.EventHandler<System.EventArgs> AddEvent;

        /// <summary/>
        public void BroadcastAdd()
        {
            if(AddEvent != null)
            {
                AddEvent(this, System.EventArgs.Empty);
            }
        }

        /// <summary/>
        [EventPublication("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryRemove", PublicationScope.WorkItem)]
        public event System.EventHandler<System.EventArgs> RemoveEvent;

        /// <summary/>
        public void BroadcastRemove()
        {
            if(RemoveEvent != null)
            {
                RemoveEvent(this, System.EventArgs.Empty);
            }
        }

        /// <summary/>
        [EventPublication("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryTabChanged", PublicationScope.WorkItem)]
        public event System.EventHandler<DataEventArgs<Torderel.Framework.Collections.HierarchicalCollection>> TabChangedEvent;

        /// <summary/>
        public void BroadcastTabChanged(int tabPageIndex)
        {
            // With no subscribers, the method returns before choosing or wrapping a collection.
            if(TabChangedEvent == null)
            {
                return;
            }
            // Index 0 sends the main-menu collection and index 1 sends the tree collection. Any
            // other index, such as 2 or -1, publishes nothing. Either payload can be null if its
            // state has not been received yet.
            if(tabPageIndex == 0)
            {
                TabChangedEvent(this, new DataEventArgs<Torderel.Framework.Collections.HierarchicalCollection>(this.DataSourceMainMenu));
            }
            else if(tabPageIndex == 1)
            {
                TabChangedEvent(this, new DataEventArgs<Torderel.Framework.Collections.HierarchicalCollection>(this.DataSourceTree));
            }
        }

        /// <summary/>
        [EventPublication("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryOk", PublicationScope.WorkItem)]
        public event System.EventHandler<System.EventArgs> OkEvent;

        /// <summary/>
        internal void BroadcastOk()
        {
            // Because this method is internal, only code in the same assembly can publish the
            // confirmation.
            if(OkEvent != null)
            {
                OkEvent(this, System.EventArgs.Empty);
            }
        }

        #endregion //Broadcast Events
        #region PropertyChanged handler
        
        /// <summary/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        #endregion //PropertyChanged handler
    }
}
