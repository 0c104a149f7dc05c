/*
 * Bundles a caption and an untyped enumerable of objects with optional column hints for export:
 * either property descriptors or a template grid, depending on the constructor, with the other
 * left null. Loading can also be deferred through two delegates that take a parameter object, the
 * first returning the objects. BusinessObjects is the only data property with a public setter, so
 * it can be replaced after construction.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Goal.Interface
{
    public class BusinessObjectsInfo
    {
        /// <summary>
        /// Descriptor form: TemplateGrid is explicitly cleared.
        /// </summary>
        public BusinessObjectsInfo(string caption, IEnumerable businessObjects, IEnumerable<PropertyDescriptor> propertyDescriptors)
        {
            Caption = caption;
            BusinessObjects = businessObjects;
            PropertyDescriptors = propertyDescriptors;
            TemplateGrid = null;
        }

        /// <summary>
        /// Template form: PropertyDescriptors is not assigned and keeps its default null.
        /// </summary>
        public BusinessObjectsInfo(string caption, IEnumerable businessObjects, ExtendedGrid templateGrid)
        {
            Caption = caption;
            BusinessObjects = businessObjects;
            TemplateGrid = templateGrid;
        }

        /// <summary>
        /// Plain form: neither descriptors nor a template grid are set.
        /// </summary>
        public BusinessObjectsInfo(string caption, IEnumerable businessObjects)
        {
            Caption = caption;
            BusinessObjects = businessObjects;
            PropertyDescriptors = null;
            TemplateGrid = null;
        }

        public ExtendedGrid TemplateGrid { get; private set; }
        public string Caption { get; private set; }
        public IEnumerable BusinessObjects { get; set; }
        public IEnumerable<PropertyDescriptor> PropertyDescriptors { get; private set; }

        /// <summary>
        /// Übergabeparameter an den DataOnDemand-Provider
        /// </summary>
        public object DataOnDemandParams { get; set; }
        /// <summary>
        /// Callback-Methode zum Laden der Daten
        /// </summary>
        public GetDataOnDemandDelegate GetDataOnDemand { get; set; }
        public GetDataOnDemandFinishedDelegate GetDataOnDemandFinished { get; set; }

        /// <summary>
        /// Returns an untyped IEnumerable, the same type that BusinessObjects holds.
        /// </summary>
        public delegate IEnumerable GetDataOnDemandDelegate(object dataOnDemandParams);

        public delegate void GetDataOnDemandFinishedDelegate(object dataOnDemandParams);
    }
}
