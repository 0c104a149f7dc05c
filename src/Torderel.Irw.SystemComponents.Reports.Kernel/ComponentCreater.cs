/*
 * Builds runtime objects from `<Component>` XML elements and copies XML attribute values onto
 * object properties. `Create` reads the element's `Name` and `Type`, then takes one of three
 * paths: it fetches a registered service through the type catalog, adds a new smart part, or looks
 * up a child work item and runs it. When it runs a child work item, state is copied from the
 * parent to the child before `Run` and back to the parent afterwards. `ComponentIsEqual` compares
 * the component elements of two report nodes. `AssignStdProperties` turns each attribute into a
 * typed value through `LoadValue` and sets the matching property.
 */
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;

using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    public class ComponentCreater
    {
        /// <summary>
        /// Looks for a direct `Component` child and returns null when there is none. The component
        /// is resolved against the given work item itself, never its top-level parent.
        /// </summary>
        public static object Create( XPathNavigator componentparentnode, UIWorkItem uiworkItem)
        {
            XPathNavigator node = componentparentnode.SelectSingleNode("./Component");
            if (node == null)
                return null;
            else
                return ComponentCreater.Create(node, uiworkItem, false);
        }

        /// <summary>
        /// Passes a null workspace key, so a created work item inherits its parent's default
        /// workspace key.
        /// </summary>
        public static object Create( XPathNavigator componentnode, WorkItem parentworkitem, bool toplevelparent )
        {
          return ComponentCreater.Create( componentnode, parentworkitem, toplevelparent, null );
        }

        /// <summary>
        /// erstellt aus dem XPathNavigator ein Component-Objekt
        /// </summary>
        public static object Create(XPathNavigator componentnode, WorkItem parentworkitem, bool toplevelparent, string workspacekey)
        {
            // Accepts either the `Component` element itself or its parent node.
            if (componentnode.Name != "Component")
            {
                componentnode = componentnode.SelectSingleNode("Component");
            }
            string name = componentnode.GetAttribute("Name", "");
            Guard.ArgumentNotNullOrEmptyString(name, "no Component-Name available");
            string type = componentnode.GetAttribute("Type", "");
            WorkItemBase parentworkitembase = parentworkitem as WorkItemBase;
            IPrintWorkItem printworkitem = parentworkitem as IPrintWorkItem;

            object component = null;
            // The comparison ignores case. A missing `Type` attribute reads as an empty string and
            // falls to the default, which is the service path.
            switch (type.ToLower())
            {
                case "service":
                default:
                    {
                        // Name is used twice: as the catalog key for the concrete type, and as the
                        // name of the interface on that type that serves as the service key. For
                        // example, name `IFoo` resolves a type implementing `IFoo`, and then the
                        // service registered under `IFoo` is returned.
                        ITypeCatalog catalog = parentworkitem.Services.Get<ITypeCatalog>();
                        Guard.ArgumentNotNull(catalog, "can't get TypeCatalog");
                        Type realtype = catalog.GetRegisteredType(name);
                        Guard.ArgumentNotNull(realtype, "did't get realtype");
                        Type servicetype = realtype.GetInterface(name);
                        Guard.ArgumentNotNull(servicetype, "did't get interfacetype");
                        component = parentworkitem.Services.Get(servicetype);
                        break;
                    }
                case "smartpart":
                    {
                        ISmartPartManager mgr = parentworkitem.Services.Get<ISmartPartManager>();
                        if (mgr != null)
                            component = mgr.AddNewSmartPart(Guid.NewGuid().ToString(), name, parentworkitem as UIWorkItem);
                        break;
                    }
                case "workitem":
                    IWorkItemManager wm = parentworkitem.Services.Get<IWorkItemManager>();
                    WorkItem wi;
                    // Chooses whether the child is looked up under the top-level work item or
                    // directly under the parent.
                    if (toplevelparent)
                    {
                        wi = WorkItemBase.GetTopLevelWorkItem(parentworkitem);
                    }
                    else
                    {
                        wi = parentworkitem;
                    }
                    WorkItemBase wib = (WorkItemBase)wm.GetWorkItem(wi, name);
                    if (wib != null)
                    {
                        if (parentworkitembase != null)
                            wib.DefaultWorkspaceKey = (string.IsNullOrEmpty(workspacekey) ? parentworkitembase.DefaultWorkspaceKey : workspacekey);
                        if (parentworkitembase != null)
                            wib.Context = parentworkitembase.Context;

                        if (printworkitem != null)
                        {
                            // `JobDefinition` is looked up by reflection, so child types without
                            // that property are skipped silently.
                            PropertyInfo prop = wib.GetType().GetProperty("JobDefinition");
                            if (prop != null)
                                prop.SetValue(wib, printworkitem.JobDefinition, null);
                        }

                        // Parent state is copied in before `Run` so the child can read it.
                        // Afterwards the child's state is copied back, overwriting parent entries
                        // that have the same keys.
                        foreach (string statekey in parentworkitem.State)
                            wib.State[statekey] = parentworkitem.State[statekey];
                        wib.Run();

                        if (wib.State != null)
                        {
                            foreach (string resultkey in wib.State)
                                parentworkitem.State[resultkey] = wib.State[resultkey];
                        }
                    }
                    //es wird in jedem fall die instance des workitems zurückgegeben selbst wenn es null ist
                    component = wib;
                    break;
            }
            return component;
        }


        /// <summary>
        /// Returns true only when both nodes have a `Component` child with non-empty `Name` and
        /// `Type` that match ignoring case. Any null node, missing child or empty attribute gives
        /// false.
        /// </summary>
        public static bool ComponentIsEqual(XPathNavigator naviCurrentReport, XPathNavigator naviLastReport)
        {
            string componentname = "";
            string componentnamelast = "";
            string componenttyp = "";
            string componenttyplast = "";
            if (naviCurrentReport == null || naviLastReport == null)
                return false;
            XPathNavigator componentnode = naviCurrentReport.SelectSingleNode("./Component");
            XPathNavigator componentnodelast = naviLastReport.SelectSingleNode("./Component");
            if (componentnode == null || componentnodelast == null)
                return false;

            componentname = componentnode.GetAttribute("Name", "");
            componenttyp = componentnode.GetAttribute("Type", "");
            componentnamelast = componentnodelast.GetAttribute("Name", "");
            componenttyplast = componentnodelast.GetAttribute("Type", "");
            if (componentname.Length > 0 && componenttyp.Length > 0 && componentnamelast.Length > 0 && componenttyplast.Length > 0 && componentname.ToLower() == componentnamelast.ToLower() && componenttyp.ToLower() == componenttyplast.ToLower())
                return true;
            else
                return false;
        }

        public static void AssignStdProperties( object instance, XPathNavigator navi )
        {
          // Each attribute is matched by name to a property of the instance. Attributes without a
          // matching property give a null descriptor and are ignored by `AssignProperty`.
          foreach( XPathNavigatorEx item in navi.Select( "./@*" ) )
          {
            var descriptor = System.ComponentModel.TypeDescriptor.GetProperties( instance )[ item.Name ];
            ComponentCreater.AssignProperty( instance, item, descriptor );
          }
        }

        public static void AssignProperty( object instance, XPathNavigatorEx attr, PropertyDescriptor prop )
        {
          if( prop != null )
          {
            TypeConverter converter = prop.Converter;
            // Properties marked for content serialization are not set from an attribute; they are
            // only traced.
            bool found = prop.Attributes.Contains( System.ComponentModel.DesignerSerializationVisibilityAttribute.Content );
            if( found )
            {
              Helper.TraceInfo( ReportsOPCodes.Common, attr.Name + " has no Property" );
              return;
            }
            if( LoadValue( attr, converter, prop.PropertyType, out object value ) )
              prop.SetValue( instance, value );
          }
        }

        /// <summary>
        /// Tries these sources in order until one yields a non-null value: the converter from the
        /// string, the converter from Base64-decoded bytes, `ValueAs` for the target type, and
        /// finally Base64 binary deserialization when the type is serializable.
        /// </summary>
        static bool LoadValue( XPathNavigator attr, TypeConverter converter, Type outtype, out object value )
        {
          value = null;
          if( converter != null )
          {
            if( converter.CanConvertFrom( typeof( string ) ) )
              value = converter.ConvertFromInvariantString( attr.Value );
            else if( converter.CanConvertFrom( typeof( byte[] ) ) )
            {
              var buffer = System.Convert.FromBase64String( attr.Value );
              value = converter.ConvertFrom( buffer );
            }
          }
          if( value == null )
            try
            {
              // Any exception from `ValueAs` is swallowed so the next fallback can still run.
              value = attr.ValueAs( outtype );
            }
            catch
            {
            }
          if( value == null && outtype.IsSerializable )
          {
            var buffer = System.Convert.FromBase64String( attr.Value );
            var formatter = new BinaryFormatter();
            formatter.Binder = new Torderel.Irw.SystemComponents.Reports.Presentation.UIElementCreator.ExpectedTypeBinder( outtype );
            var stream = new MemoryStream( buffer );
            value = formatter.Deserialize( stream );
          }
          
          // False means every step gave null, and the caller leaves the property unchanged.
          return value != null;
        }

    }
}
