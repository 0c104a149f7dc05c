/*
 * Chooses and assembles the virtual-list reader for a list type from a portionizer and optional
 * top and bottom readers. GetReader tries three portionizers in order: one named by special
 * settings, then one chosen from the statement's sort field through table metadata (first by DEId,
 * then by the field's system type), and finally a fixed-size portionizer. For forward reads
 * without a special portionizer, it first enlarges the shared PortionInfo to portions of 5000
 * rows. Top and bottom readers are added only for backward reads when no special portionizer was
 * found and CanUseTopReader allows it.
 */
namespace Torderel.Irw.SystemComponents.Common.Business {
    using System;
    using System.Globalization;
    using System.Linq;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
    using Torderel.Irw.SystemComponents.Data;
    using Torderel.Irw.SystemComponents.Data.Interface;
    using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

    internal class PortionizerChooser {
        private readonly StandardServices services;
        /// <summary>
        /// Shared setup whose PortionInfo GetReader may rewrite, so the change persists for later
        /// calls and for every portionizer that receives it.
        /// </summary>
        private readonly VirtualReaderSetup virtualReaderSetup;

        public PortionizerChooser(StandardServices services, VirtualReaderSetup virtualReaderSetup) {
            using (var scope = new TraceScope(DataAccessDependentOPCodes.PortionizerChooser, "Ctor")) {
                this.services = services;
                this.virtualReaderSetup = virtualReaderSetup;
                scope.Done();
            }
        }

        public IExtendedVirtualList<TMo> GetReader<TList, TMo>(
            Context orgContext,
            IPortionsStatementProvider statementProvider,
            object specialSettings,
            ListParam listParam,
            ICancelManager cancelManager)
            where TList : class, IBaseList
            where TMo : IBaseObject {
            using (var scope = new TraceScope(DataAccessDependentOPCodes.PortionizerChooser, "GetReader")) {
                scope.TraceType<TList>("TList");
                scope.TraceType<TMo>("TMo");
                scope.TraceValue("orgContext", orgContext);
                scope.TraceValue("statementProvider", statementProvider);
                scope.TraceValue("specialSettings", specialSettings);
                scope.TraceValue("listParam", listParam);

                // All portionizers and readers created below receive this clone rather than
                // orgContext.
                var context = (Context)orgContext.Clone();

                // The provider and its portions statement are both passed to Guard.ArgumentNotNull
                // before any portionizer is chosen.
                CheckStatementProvider<TList>(statementProvider);

                // Top and bottom readers are built only if this stays false.
                var listParamForward = listParam.ReadForward;

                IPortionizer portionizer = this.GetSpecialPortionizer<TList>(context, statementProvider, specialSettings, listParam);
                if (portionizer != null) {
                    // A special portionizer forces forward reading and skips the resizing below,
                    // so it receives PortionInfo as configured.
                    listParamForward = true;
                }
                else {
                    // nur falls nicht b‰ckwarts => portionCount und portionSize anpassen
                    if (listParam.ReadForward && this.virtualReaderSetup.PortionInfo.PortionSize < 5000) {
                        // portionCount muss angepasst werden,
                        // das Gesamttotal muss erhalten bleiben
                        int total = this.virtualReaderSetup.PortionInfo.PortionSize * this.virtualReaderSetup.PortionInfo.PortionCount;

                        // _portionCount = total / 5000
                        this.virtualReaderSetup.PortionInfo.PortionCount = (short)(total / 5000);

                        // floor !
                        if (this.virtualReaderSetup.PortionInfo.PortionCount < 1)
                            this.virtualReaderSetup.PortionInfo.PortionCount = 1;

                        // Example: size 1000 and count 12 give a total of 12000, hence count 2 and
                        // size 5000, covering 10000 rows; size 1000 and count 3 give count 0,
                        // raised to 1, now covering 5000. Because PortionInfo is shared, later
                        // calls see size 5000 and skip this step.
                        this.virtualReaderSetup.PortionInfo.PortionSize = 5000;

                        // das Gesamttotal ist jetzt (etwas) gr¸ﬂer,
                        // Rest abschneiden, wenn portionCount abgerundet wird
                        // Ende portionsize < 5000
                    }
                }

                // Falls back to the first sort field, index 0, when no special portionizer was
                // found.
                if (portionizer == null) {
                    portionizer = this.GetPortionizerBySortFields<TList>(context, statementProvider, listParam, cancelManager, 0);
                }

                if (portionizer == null) {
                    // Used when the statement has no sort field, when metadata for it is missing,
                    // or when neither DEId nor system type maps to a portionizer.
                    portionizer = new FixedSizePortionizer<TList>(context, this.services, statementProvider, this.virtualReaderSetup.PortionInfo, listParam, cancelManager);
                }

                IToppedListReader topReader = null;
                IToppedListReader bottomReader = null;

                // Forward reads never get top or bottom readers.
                if (listParam.ReadForward) {
                    listParamForward = true;
                }

                // Reached only for a backward read with no special portionizer.
                if (!listParamForward && this.CanUseTopReader<TList>(context.DatabaseInfo, statementProvider)) {
                    // A TimeoutException from either constructor is dropped; any reader not yet
                    // assigned stays null, and the list is built without it.
                    try {
                        topReader = new ToppedListReader<TList>(context, this.services, statementProvider, ToppedReaderType.TopReader, this.virtualReaderSetup.ToppedListReader, listParam, cancelManager);
                        bottomReader = new ToppedListReader<TList>(context, this.services, statementProvider, ToppedReaderType.BottomReader, this.virtualReaderSetup.ToppedListReader, listParam, cancelManager);
                    }
                    catch (TimeoutException) {
                    }
                }

                scope.Done();

                return new VirtualReaderWithTopReader<TList, TMo>(portionizer, topReader, bottomReader);
            }
        }

        /// <summary>
        /// Returns null when the statement has no sort field at sortFieldIndex, when table or field
        /// metadata for it is missing, or when neither its DEId nor its system type maps to a
        /// portionizer; callers then fall back further.
        /// </summary>
        internal IPortionizer GetPortionizerBySortFields<TList>(
            Context context,
            IPortionsStatementProvider statementProvider,
            ListParam listParam,
            ICancelManager cancelManager,
            int sortFieldIndex)
            where TList : IBaseList {
            using (var scope = new TraceScope(DataAccessDependentOPCodes.PortionizerChooser, "GetPortionizerBySortFields")) {
                scope.TraceType<TList>("TList");
                scope.TraceValue("context", context);
                scope.TraceValue("statementProvider", statementProvider);
                scope.TraceValue("listParam", listParam);
                scope.TraceValue("sortFieldIndex", sortFieldIndex);

                // den Statementprovider fragen, vielleicht ist schon portionierungspezifisch was m√∂glich.
                var statement = statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, false);

                IPortionizer portionizer = null;

                if (statement.SortFields.Count > sortFieldIndex) {
                    // Metadata is looked up per database, and the sort field is matched to its
                    // column by output name.
                    var tableData = this.services.MetadataSpecificService(context.DatabaseInfo).Table<TList>();

                    if (tableData != null) {
                        var sortField = statement.SortFields[sortFieldIndex];
                        scope.ExtraTrace("Try to find portionizer for " + sortField.Field.OutputName);
                        var fldData = tableData[sortField.Field.OutputName];

                        if (fldData != null) {
                            // A portionizer chosen by DEId takes precedence over the system-type
                            // mapping below.
                            portionizer = this.GetPortionizerByDeId<TList>(context, statementProvider, listParam, cancelManager, sortFieldIndex, fldData);
                        }
                        else {
                            scope.ExtraTrace("Found no FieldData for sortfield");
                        }

                        if (portionizer == null && fldData != null) {
                            scope.ExtraTrace("Found no portionizer by de-id. Try by SystemType " + fldData.SystemType);
                            // Example: a DateTime sort field gets month portions, int and short
                            // share NumericPortionizer, and decimal gets UmsatzPortionizer; any
                            // other type, such as long, leaves the result null.
                            if (fldData.SystemType == typeof(DateTime)) {
                                portionizer = new DateTimePortionizer<TList>(context, this.services, this.virtualReaderSetup, statementProvider, listParam, cancelManager, sortFieldIndex, DateTimePortionizerPortionType.Month);
                            }
                            else if (fldData.SystemType == typeof(string)) {
                                portionizer = new StringPortionizer<TList>(context, this.services, this.virtualReaderSetup, statementProvider, listParam, cancelManager, sortFieldIndex);
                            }
                            else if (fldData.SystemType == typeof(int)) {
                                portionizer = new NumericPortionizer<TList>(context, this.services, this.virtualReaderSetup, statementProvider, cancelManager, listParam, sortFieldIndex);
                            }
                            else if (fldData.SystemType == typeof(short)) {
                                portionizer = new NumericPortionizer<TList>(context, this.services, this.virtualReaderSetup, statementProvider, cancelManager, listParam, sortFieldIndex);
                            }
                            else if (fldData.SystemType == typeof(decimal)) {
                                portionizer = new UmsatzPortionizer<TList>(context, this.services, statementProvider, this.virtualReaderSetup, listParam, cancelManager, sortFieldIndex);
                            }
                            else if (fldData.SystemType == typeof(bool)) {
                                portionizer = new BooleanPortionizer<TList>(context, this.services, this.virtualReaderSetup, statementProvider, listParam, cancelManager, sortFieldIndex);
                            }
                        }
                    }
                    else {
                        scope.ExtraTrace("Found no tabledata for " + typeof(TList));
                    }
                }
                else {
                    // Logs the requested index against the number of available sort fields before
                    // returning null.
                    scope.SetIntVal0(sortFieldIndex);
                    scope.SetIntVal1(statement.SortFields.Count);
                    scope.ExtraTrace("Too less sortfields (sortFieldIndex, sortFieldCount)");
                }

                scope.Done();
                return portionizer;
            }
        }

        /// <summary>
        /// Maps known DEId values to specialised portionizers; unmatched values return null so that
        /// the caller can try the system type.
        /// </summary>
        private IPortionizer GetPortionizerByDeId<T>(
            Context context,
            IPortionsStatementProvider statementProvider,
            ListParam listParam,
            ICancelManager cancelManager,
            int sortFieldIndex,
            IFieldData fldData)
            where T : IBaseList {
            using (var scope = new TraceScope(DataAccessDependentOPCodes.PortionizerChooser, "GetPortionizerByDeId")) {
                scope.TraceType<T>("T");
                scope.TraceValue("context", context);
                scope.TraceValue("statementProvider", statementProvider);
                scope.TraceValue("listParam", listParam);
                scope.TraceValue("sortFieldIndex", sortFieldIndex);
                scope.TraceValue("fldData", fldData);

                IPortionizer portionizer = null;

                if (fldData != null) {
                    switch (fldData.DEId) {
                        case 262: // Konto
                            portionizer = new AccountPortionizer<T>(context, this.services, this.virtualReaderSetup, statementProvider, listParam, cancelManager, sortFieldIndex);
                            break;
                        case 10001:
                            portionizer = new StapelIdPortionizer<T>(context, this.services, this.virtualReaderSetup, statementProvider, listParam, cancelManager, sortFieldIndex);
                            break;
                        case 2565: // UmsatzVal
                        case 856: // Umsatz
                            portionizer = new UmsatzPortionizer<T>(context, this.services, statementProvider, this.virtualReaderSetup, listParam, cancelManager, sortFieldIndex);
                            break;
                        case 2328:
                            // Example: DEId 2328 on an int field returns null here, and the
                            // caller's system-type mapping then picks NumericPortionizer for int.
                            if (fldData.SystemType == typeof(short)) {
                                portionizer = new NumericPortionizer<T>(context, this.services, this.virtualReaderSetup, statementProvider, cancelManager, listParam, sortFieldIndex, 1);
                            }

                            break;
                        case 1008:
                            portionizer = new NumericPortionizer<T>(context, this.services, this.virtualReaderSetup, statementProvider, cancelManager, listParam, sortFieldIndex, 1);
                            break;
                        case 712:
                        case 10023:
                            portionizer = new IncreasingNumericPortionizer<T>(context, this.services, this.virtualReaderSetup, statementProvider, listParam, cancelManager, sortFieldIndex);
                            break;
                    }
                }

                scope.Done();
                return portionizer;
            }
        }

        /// <summary>
        /// specialSettings must be null or a string; any other object makes the cast throw
        /// InvalidCastException.
        /// </summary>
        internal IPortionizer GetSpecialPortionizer<T>(Context context, IPortionsStatementProvider statementProvider, object specialSettings, ListParam listParam)
            where T : class, IBaseList {
            using (var scope = new TraceScope(DataAccessDependentOPCodes.PortionizerChooser, "GetSpecialPortionizer")) {
                scope.TraceType<T>("T");
                scope.TraceValue("context", context);
                scope.TraceValue("statementProvider", statementProvider);
                scope.TraceValue("specialSettings", specialSettings);
                scope.TraceValue("listParam", listParam);

                IPortionizer portionizer = null;

                var datastring = (string)specialSettings;  // none => retval null
                if (datastring != null) {
                    // parser datastring in items aufsplitten (';')
                    var items = datastring.Split(';');
                    // Only the form prefix;number with the one known prefix is recognised;
                    // anything else yields null. Example: that prefix followed by ;42 passes 42,
                    // parsed with the invariant culture, while a non-numeric second part makes
                    // int.Parse throw FormatException.
                    if (items.Length == 2) {
                        var prefix = items[0];

                        if (prefix == "KontoblattBewegungSpecialBelegdatumSortierung") {
                            // Unlike the other portionizers, this one gets no cancel manager.
                            portionizer = new SpecialKontoblattBelegdatumPortionizer<T>(context, this.services, int.Parse(items[1], NumberFormatInfo.InvariantInfo), this.virtualReaderSetup.PortionInfo, statementProvider, listParam);
                        }
                    }
                }

                scope.Done();
                return portionizer;
            }
        }

        private static void CheckStatementProvider<TList>(IPortionsStatementProvider statementProvider)
            where TList : IBaseList {
            Guard.ArgumentNotNull(statementProvider, "statementProvider");
            Guard.ArgumentNotNull(statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, false), "statementProvider.Statement");
        }

        /// <summary>
        /// True only when Top is positive and either the provider can build a topped statement or
        /// every non-technical key field of the list type appears among the statement's sort
        /// fields.
        /// </summary>
        private bool CanUseTopReader<TList>(IDatabaseInfo dbInfo, IPortionsStatementProvider statementProvider)
            where TList : IBaseList {
            using (var scope = new TraceScope(DataAccessDependentOPCodes.PortionizerChooser, "CanUseTopReader")) {
                scope.TraceType<TList>("TList");
                scope.TraceValue("dbInfo", dbInfo);
                scope.TraceValue("statementProvider", statementProvider);

                var retval = false;

                if (this.virtualReaderSetup.ToppedListReader.Top > 0) {
                    retval = statementProvider.CanBuildStatementForPortions(PortionizerType.Topped);
                    if (!retval) {
                        // Without key fields the result stays false.
                        var keyFieldNames = MappedObjectListHelper.GetKeyFields<TList>(this.services.MetadataSpecificService(dbInfo));
                        if (keyFieldNames.Count > 0) {
                            var stmt = statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, false);
                            // Example: for key fields A and B where only A is technical, B alone
                            // must be a sort field; if all key fields are technical, All over the
                            // empty sequence yields true.
                            retval = keyFieldNames.Cast<string>().Where(keyField => !DataAccessConstants.IsTechnicalDatabaseField(keyField)).All(keyField => stmt.SortFields.Contains(keyField));
                        }
                    }
                }

                scope.Done(retval);
                return retval;
            }
        }
    }
}
