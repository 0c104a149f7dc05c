/*
 * A minimal IWorkspace that hosts smart parts as docked child controls of a padded, auto-sizing
 * panel. Show resolves a part to its Control, adds it to Controls and to the smartParts list, and
 * raises SmartPartActivated. Close raises SmartPartClosing, removes the control unless a handler
 * cancels, then raises SmartPartClosed. It raises SmartPartDeactivated whether or not the close
 * was cancelled. Activate, Hide and ApplySmartPartInfo do nothing, and ActiveSmartPart is always
 * null. Show and Close ignore parts that are not ISmartPart or don't resolve to a Control.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage
{
   public class StartPageWorkspace : Panel, IWorkspace, IKeyedObject
   {
      /// <summary>
      /// Holds the resolved Control rather than the object passed to Show. Show adds without a
      /// duplicate check, so showing the same part twice lists it twice.
      /// </summary>
      private List<Object> smartParts = new List<Object>();

      public StartPageWorkspace()
      {
         this.AutoSize = true;
         this.Dock = DockStyle.Fill;
         this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         // Insets every shown part by 20 px left and right, 14 px at the top and 18 px at the
         // bottom.
         this.Padding = new Padding(20, 14, 20, 18);
      }


      #region IWorkspace Members

      public void Activate(object smartPart)
      {
         // Noop
      }

      public Object ActiveSmartPart
      {
         get
         {
            // No active part is tracked, so this is null even while parts are shown.
            return null;
         }
      }

      public void ApplySmartPartInfo(Object smartPart, ISmartPartInfo smartPartInfo)
      {
         // Noop
      }

      public void Close(Object smartPart)
      {
         Control target = SmartPartAsControl(smartPart);

         if (target == null) return;

         // The event arguments carry the resolved control, not the object the caller passed in.
         WorkspaceCancelEventArgs args = new WorkspaceCancelEventArgs(target);
         if (this.SmartPartClosing != null)
         {
            this.SmartPartClosing(this, args);
         }

         if (!args.Cancel)
         {
            this.Controls.Remove(target);
            // The list is touched only if it contains the control, so closing a part that was
            // never shown leaves it unchanged.
            if (smartParts.Contains(target))
            {
               smartParts.Remove(target);
            }
            if (this.SmartPartClosed != null)
            {
               this.SmartPartClosed(this, new WorkspaceEventArgs(target));
            }
         }
         // Runs after both the cancelled and the completed path, so listeners such as
         // StartPagePanel clear their heading even when the close was vetoed.
         FireSmartPartDeactivated(target);
      }

      public void Hide(Object smartPart)
      {
         // Noop
      }

      public void Show(Object smartPart)
      {
         Control target = SmartPartAsControl(smartPart);

         if (target == null) return;

         this.Controls.Add(target);
         this.smartParts.Add(target);
         // Every part docks Fill, so several shown parts share the same client area.
         target.Dock = DockStyle.Fill;

         FireSmartPartActivated(target);
      }

      public void Show(Object smartPart, ISmartPartInfo smartPartInfo)
      {
         // The passed info is ignored; titles reach the heading only through the part's own
         // ISmartPartInfoProvider.
         this.Show(smartPart);
      }

      public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

      public event EventHandler<WorkspaceEventArgs> SmartPartClosed;

      public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

      public event EventHandler<WorkspaceEventArgs> SmartPartDeactivated;

      public ReadOnlyCollection<Object> SmartParts
      {
         get
         {
            // A fresh read-only wrapper over the live list on each call: it reflects later Show
            // and Close calls but cannot modify them.
            return new ReadOnlyCollection<Object>(smartParts);
         }
      }

      #endregion


      #region IKeyedObject Members

      /// <summary>
      /// Plain auto-property; StartPagePanel sets it to the same value as Name.
      /// </summary>
      public string Key
      {
         get;
         set;
      }

      #endregion


      #region Helper

      private static Control SmartPartAsControl(Object smartPart)
      {
         if (!(smartPart is ISmartPart)) return null;

         // An adapter part yields its PlatformObject, which must itself be a Control; otherwise
         // the result is null and the caller returns early.
         Object target = ((ISmartPart)smartPart).IsAdapter ? ((ISmartPart)smartPart).PlatformObject : smartPart;

         return target as Control;
      }

      private void FireSmartPartDeactivated(object smartPart)
      {
         if (SmartPartDeactivated != null)
         {
            this.SmartPartDeactivated(this, new WorkspaceEventArgs(smartPart));
         }
      }

      private void FireSmartPartActivated(object smartPart)
      {
         if (SmartPartActivated != null)
         {
            this.SmartPartActivated(this, new WorkspaceEventArgs(smartPart));
         }
      }

      #endregion
   }
}
