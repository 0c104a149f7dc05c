/*
 * Splits a list on a boolean sort column. One grouped query returns, for each distinct column
 * value, that value as ValueFrom and ValueTo together with its row count. TightenUpList then
 * merges these rows into the portions of a PortionListHandler. BuildPortions does this once under
 * a lock, after which the inherited members serve rows. The overrides here supply the per-portion
 * statements and the boolean ordering (null before false before true) used for bounds checks and
 * neighbouring portion values.
 */
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    ///     holt alle ohne Instanzierung(Cachen/Speichern) der einzelnen Datenobjekte die Rows einer Liste
    ///     von der Datenbank, Datenobjectliste muss ITemporalDataversionized implementieren, listet alle Datenobjecte einer
    ///     Datenbank auf
    /// </summary>
    ///  
    /// <typeparam name="TList"></typeparam>
    internal class BooleanPortionizer<TList> : PortionizerBase<TList>, IPortionizer, ITemporalDataVersionized
        where TList : IBaseList
    {
        /// <summary>
        /// Serializes BuildPortions so concurrent callers do not build the portion list twice. The
        /// null check inside the lock turns later calls into no-ops.
        /// </summary>
        private readonly object lockBuildPortions = new object();

        /// <summary>
        ///     Erzeugt einen neuen Datenobjektlister
        /// </summary>
        /// <param name="context"></param>
        /// <param name="services"></param>
        /// <param name="virtualReaderSetup"></param>
        /// <param name="statementProvider"></param>
        /// <param name="listParam"></param>
        /// <param name="cancelManager"></param>
        /// <param name="sortFieldIndex"></param>
        public BooleanPortionizer(Context context,
            StandardServices services, VirtualReaderSetup virtualReaderSetup,
            IPortionsStatementProvider statementProvider, ListParam listParam, ICancelManager cancelManager,
            int sortFieldIndex)
            : base(context, services, statementProvider, virtualReaderSetup, listParam, cancelManager,
                sortFieldIndex)
        {
            // Construction only records traces; no database access happens until BuildPortions.
            Tracer.Information(TraceCategories.VirtualReader, "BooleanPortionizer called");

            using (var traceScope = new TraceScope(
                DataAccessDependentOPCodes.Portionizer,
                "BooleanPortionizer started", null))
            {
                traceScope.Done();
            }
        }

        public virtual void BuildPortions()
        {
            lock (lockBuildPortions)
            {
                using (var traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer,
                    "BooleanPortionizer.BuildPortions"))
                {
                    if (portionList == null)
                    {
                        base.BuildPortions();

                        IExtendedSelectStatement portionSt = BuildPortionsStatement();

                        ReadParam readParams;
                        // The built statement may be changed by the read, and its rows come back
                        // as a data object list of portions.
                        readParams = new ReadParam
                                         {
                                             SqlInfo = {Statement = portionSt, OriginalStatementMustnotbeChanged = false},
                                             ListInfo = {ListType = ListType.DataObjectList}
                                         };

                        IPortionizedReaderPortionList baseList =
                            DataAccessService.Read<IPortionizedReaderPortionList>(context, readParams, CancelManager);

                        // Small neighbouring portions are merged before the handler takes them.
                        // With PortionSize 100, false with 30 rows and true with 40 rows become
                        // one portion from false to true with 70 rows. With 80 and 40 rows they
                        // stay separate.
                        portionList = new PortionListHandler<TList>(context,
                            TightenUpList(baseList, SortedField.SortOrder), virtualReaderSetup.PortionInfo,
                            listParam, CancelManager);
                        traceScope.SetIntVal0(portionList.CountAllRows);
                        traceScope.ExtraTrace("CountAllRows");

                        // Handlers added before the build could not subscribe yet. They are
                        // attached now and told that the count went from 0 to the total.
                        if (countChangedDelegate != null)
                        {
                            portionList.AddCountChangedEventHandler(OnPortionListCountChanged);
                            OnPortionListCountChanged(this,
                                new VirtualListCountChangedEventArgs(0, portionList.CountAllRows,
                                    VirtualListCountChangedAction.CountChanged));
                        }
                    }
                    traceScope.Done();
                }
            }
        }

        #region Portionize-Statement-Functions

        private IExtendedSelectStatement BuildPortionsStatement()
        {
            //Basis von der die Portionierung fuer aktuelle Liste durchgefuehrt wird

            IExtendedSelectStatement portionizerStatement =
                statementProvider.GetStatementForSortFields<TList>(SortedField, true);

            //1.) Das letzte Sort-Feld und die Gruppierung anpassen
            //Loge beim letzten Feld ist, auf die Sortierung bezogen, ein SELECT ohne ORDER BY;

            var portionSourceSelectedField = portionizerStatement.SelectFields.GetItemByOutputName(SortedField.Field.OutputName) ?? SortedField.Field;
            portionizerStatement.SelectFields.Clear();

            portionizerStatement.SelectFields.Add(portionSourceSelectedField);

            portionizerStatement.SortFields.Clear();

            //2.) ValueFrom und ValueTo Spalte an das Ende anhaengen, statt der InnerJoins ein weiteres Select ueber inner Query wo diese drei Werte das Ergebnis liefern 
            //die Select-Spalten uebernehmen und nur den Value-Wert selectieren
            var fromStatement = portionizerStatement.AsTable("T1104010722");
            var fromStatementFieldElement = fromStatement.CreateField(SortedField.Field.OutputName, string.Empty);

            // Outer query: the column twice (as ValueFrom and ValueTo) plus a CountRows count,
            // grouped by the column and ordered in the sort direction. Each result row thus
            // describes one portion with equal bounds, such as false, false, 30 and true, true,
            // 40.
            var portionStatement = StatementService.CreateExtendedSelectStatement();
            portionStatement.Distinct = true;
            portionStatement.From = fromStatement;
            portionStatement.SelectFields.Add(fromStatement.CreateField(SortedField.Field.OutputName, "ValueFrom"));
            portionStatement.SelectFields.Add(fromStatement.CreateField(SortedField.Field.OutputName, "ValueTo"));
            portionStatement.SelectFields.AddCountAllAggregat("CountRows");

            //3.)die Sortierung und Gruppierung auf die Source-Felder anwenden
            portionStatement.SortFields.Add(fromStatementFieldElement.AsSortField(SortedField.SortOrder));
            portionStatement.GroupFields.Add(fromStatementFieldElement);

            //ValueInfo debuft am schlechtesten, deshalb werden die 3 Felder ausgegeben und verwendet
            return portionStatement;
        }

        public override IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion)
        {
            // Builds three portion-restricted statements: two from identical calls for the
            // portions statement and one from the sort-field statement. The provider returned
            // bundles all three.
            IExtendedSelectStatement portionStatement =
                GetStatementOfPortion(statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, true),
                    portion);

            IExtendedSelectStatement sortFieldPortionStatement =
                GetStatementOfPortion(statementProvider.GetStatementForSortFields<TList>(null, true), portion);

            IExtendedSelectStatement capabilityPortionStatement =
               GetStatementOfPortion(statementProvider.GetStatementForPortions<TList>(PortionizerType.Statement, true), portion);

            return new StandardPortionsStatementProvider(portionStatement, sortFieldPortionStatement, capabilityPortionStatement);
        }

        #endregion

        #region IPortionizer Members

        public override object GetPrevPortionValue(object value)
        {
            object prevValue = null;
            // Only true has a predecessor, which is false. False, null and non-boolean values give
            // null.
            if (value is bool && (bool) value)
            {
                prevValue = false;
            }
            return prevValue;
        }

        public override object GetNextPortionValue(object value)
        {
            object nextValue = null;
            // Only false has a successor, which is true. Everything else gives null.
            if (value is bool && !(bool) value)
            {
                nextValue = true;
            }
            return nextValue;
        }

        public override int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom)
        {
            //portionValue wird in alle faellen aus irgedeiner Portion entnommen
            int result = 0;

            // Orders null before false before true and returns -1, 0 or 1. Row true against
            // portion false gives 1, row null against portion false gives -1, and both null give
            // 0. Non-null values must be bools, or the casts throw.
            if (rowValue != null)
            {
                if (portionValue != null)
                {
                    bool rowValueBool = (bool) rowValue;
                    bool portionValueBool = (bool) portionValue;

                    if (rowValueBool == portionValueBool)
                    {
                        //beide sind gleich
                        result = 0;
                    }
                    else
                    {
                        //sind sie nicht gleich muss false < true sein, es wird vorausgesetzt das sortiert nach ascending
                        result = rowValueBool ? 1 : -1;
                    }
                }
                else
                {
                    result = 1;
                }
            }
            else
            {
                if (portionValue != null)
                {
                    result = -1;
                }
            }

            return result;
        }

        #endregion

        #region List Functions

        public TMo GetAt<TMo>(int index) where TMo : IBaseObject
        {
            // Typed form of the inherited GetAt. The cast throws when the row is not a TMo.
            return (TMo)GetAt(index);
        }

        #endregion
    }
}
