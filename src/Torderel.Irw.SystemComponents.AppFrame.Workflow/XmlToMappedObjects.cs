namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

    /// <summary>
    /// The MetadataService builds dataset style <see cref="DataObjectSet"/> objects out of
    /// XSD schemas.
    /// </summary>
    [Service(typeof(IXmlToMappedObjects), AddOnDemand = true)]
    public class XmlToMappedObjects : IXmlToMappedObjects
    {
        private readonly ISpecificImplementationManager specificImplementationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlToMappedObjects"/> class. 
        /// </summary>
        [InjectionConstructor]
        public XmlToMappedObjects([ServiceDependency]ISpecificImplementationManager specificImplementationManager)
        {
            this.specificImplementationManager = specificImplementationManager;
        }
        /// <summary>
        /// Gets the metadata from a schema.
        /// </summary>
        /// <param name="dbInfo"><see cref="DatabaseInfo"/>, that is used to get the apropriate
        ///    <see cref="IMetaDataSpecificService"/> where information about the
        ///    dataobject layer is stored.</param>
        /// <param name="fileName">Name of the schema file.</param>
        /// <param name="prefix">A optional prefix that will be added to typenames.</param>
        /// <param name="setName">If specified, is used as name for <see cref="DataObjectSet"/>,
        ///    otherwise the dataset name found in the schema is used.</param>
        /// <param name="under2Camel">If <code>true</code> names are converted from undercores to camel case.</param>
        /// <returns>A set containing lists of metadata.</returns>
        public DataObjectSet Get(DatabaseInfo dbInfo,
                                 string fileName,
                                 string prefix,
                                 string setName,
                                 bool under2Camel)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo must not be null");
            if (prefix == null)
            {
                prefix = "";
            }
            // Selects the database-specific metadata service by the component name in dbInfo. Its
            // DataObjectsContext is shared by the set and every list.
            var metaDataService = specificImplementationManager.GetInstance(
                new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName,
                                                     typeof(IMetaDataSpecificService)))
                                  as IMetaDataSpecificService;

            var objSet = new DataObjectSet(metaDataService.DataObjectsContext);
            var dataSet = new DataSet();
            // The locale applies to the culture-sensitive operations of the DataSet, such as
            // sorting and comparisons.
            dataSet.Locale = CultureInfo.CurrentCulture;
            // A file containing a DTD is rejected with an XmlException instead of being processed.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
            using (var reader = XmlReader.Create(fileName, readerSettings))
            {
                // Reads the file's schema and data into tables. Table and set names come from the
                // file.
                dataSet.ReadXml(reader);
            }
            // An explicit setName is used as given, without capitalizing or camel casing.
            if (setName == null)
            {
                if (under2Camel)
                {
                    setName = Under2Camel(dataSet.DataSetName);
                }
                else
                {
                    setName = Capitalize(dataSet.DataSetName);
                }
            }
            // Attach prefix
            prefix += setName;
            // Enumerate datatables
            foreach (DataTable dataTable in dataSet.Tables)
            {
                // A table that fails to convert is traced and skipped, so the returned set may
                // hold fewer lists than the file has tables.
                try
                {
                    string name;
                    if (under2Camel)
                    {
                        name = Under2Camel(dataTable.TableName);
                    }
                    else
                    {
                        name = Capitalize(dataTable.TableName);
                    }
                    var fullName = prefix + name;
                    var strList = new DataObjectList(fullName, metaDataService.DataObjectsContext, dataTable);
                    objSet.DataObjectLists.Add(strList);
                }
                catch (System.Exception ex)
                {
                    RealTimeTraceHelpers.DumpException(ex);
                    Trace.WriteLine(ex.Message);
                }
            }
            return objSet;
        }

        /// <summary>
        /// Lowercases all, then uppercases the first character. Example: "ADRESSE" becomes
        /// "Adresse". The name must have at least one character.
        /// </summary>
        private static string Capitalize(string s)
        {
            var dest = s.ToLower().ToCharArray();
            dest[0] = char.ToUpper(dest[0]);
            return new string(dest);
        }

        /// <summary>
        /// Drops underscores and uppercases the first character of each segment. Example:
        /// "ORDER_ITEM" becomes "OrderItem", and "a_b_c" becomes "ABC".
        /// </summary>
        private static string Under2Camel(string s)
        {
            s = s.ToLower();
            var sb = new StringBuilder();
            var fromPos = 0;
            var destPos = 0;
            var next = s.IndexOf('_');
            while (next > -1)
            {
                // A leading underscore gives an empty segment, which is skipped.
                if (next > 0)
                {
                    // The third argument of Append is a count, so next is the segment length
                    // relative to fromPos.
                    sb.Append(s, fromPos, next);
                    sb[destPos] = char.ToUpper(sb[destPos]);
                }
                fromPos += next + 1;
                // destPos tracks where the current segment starts in the output, which is shorter
                // than the input by the underscores removed.
                destPos += next;
                // Converts the absolute index to a length from fromPos. When no underscore
                // remains, the result is negative and ends the loop.
                next = s.IndexOf('_', fromPos) - fromPos;
            }
            // Appends the last segment after the final underscore, or the whole string if it has
            // none.
            next = s.Length - fromPos;
            sb.Append(s, fromPos, next);
            sb[destPos] = char.ToUpper(sb[destPos]);
            return sb.ToString();
        }
    }
}
