using System;
using System.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    ///   Serice für die Erstellung von mapbaren ObjektListen aus einem DataTable.
    /// </summary>
    [Service(typeof(IDataTableToListService), AddOnDemand = true)]
    public class DataTableToListService : IDataTableToListService
    {
        #region Methods (2)

        // Public Methods (2) 

        /// <summary>
        ///   Erstellt eine mapbare Objektliste und befüllt sie mit Daten aus dem DataTable. Diese Methode bietet keinen
        ///   DataContext.
        /// </summary>
        /// <typeparam name = "T">Objektliste, die erstellt werden soll.</typeparam>
        /// <param name = "table">Datentabelle</param>
        /// <returns>ObjektList vom Type [T]</returns>
        public T TableToList<T>(DataTable table) where T : IBaseList
        {
            // With no context, the type-name check below is skipped, so a catalog-created list
            // gets no constructor arguments.
            return TableToList<T>(null, table);
        }

        /// <summary>
        ///   Erstellt eine mapbare Objektliste und befüllt sie mit Daten aus dem DataTable.
        /// </summary>
        /// <typeparam name = "T">Objektliste, die erstellt werden soll.</typeparam>
        /// <param name = "context">Datacontext, null ist möglich</param>
        /// <param name = "table">Datentabelle</param>
        /// <returns>ObjektList vom Type [T]</returns>
        public T TableToList<T>(IDataObjectsContext context, DataTable table) where T : IBaseList
        {
            Guard.ArgumentNotNull(table, "table");

            object[] param = null;

            // This is the namespace-qualified type name. The case-insensitive substring tests
            // below can hit anywhere in the namespace or the type name.
            string compareString = typeof(T).ToString();

            if (context != null)
            {
                // Only these list types get the context passed as their single constructor
                // argument when they are created through the catalog.
                if (compareString.IndexOf("ReportPackageList", 0, StringComparison.CurrentCultureIgnoreCase) > 0 ||
                    compareString.IndexOf("PrintImageList", 0, StringComparison.CurrentCultureIgnoreCase) > 0 ||
                    compareString.IndexOf("ReportObjekte", 0, StringComparison.CurrentCultureIgnoreCase) > 0
                    || compareString.IndexOf("EBI", 0, StringComparison.CurrentCultureIgnoreCase) > 0
                    )
                {
                    param = new object[] { context };
                }
            }

            // The factory is tried first. The type catalog is used only when the factory returns
            // null.
            var list = MappedDataObjectListFactory.Create<T>(context);

            // object.Equals compiles for a generic T that has no class constraint.
            if (object.Equals(list, null))
            {
                // Needs ExtendedTypeCatalogService to be injected beforehand. A null from the
                // catalog passes through to the exception below.
                list = (T)ExtendedTypeCatalogService.CreateInstance(typeof(T), param);

            }

            // Filling needs IExtendedMappedDataObjectList. A list that lacks it throws, just as a
            // list that was never created does.
            var data = list as IExtendedMappedDataObjectList;
            if (data != null)
                data.FillMappedFromDataTable(table);
            else
            {
                throw new InvalidOperationException(typeof(T) + " was not found in the TypeCatalog");
            }
            return list;
        }
        #endregion Methods

        #region Properties (1)

        /// <summary>
        /// ExtendedTypeCatalogService wird over ServiceDependency aufgelöst
        /// </summary>
        [ServiceDependency]
        public IExtendedTypeCatalogService ExtendedTypeCatalogService
        {
            get;
            set;
        }

        #endregion Properties
    }
}
