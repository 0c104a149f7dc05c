/*
 * Resolves report variables requested by the native Crystal bridge against per-run job data.
 * StartReport initialises the native side with the shared proxy and records the run's job
 * definition and State under its runtime guid. Variable later looks up that record by guid and
 * evaluates either a State\ or Binding\ path, walking members by reflection and indexers, or hands
 * other text to the job's variable replacement. ListBinding resolves a named binding from the job
 * definition XML to a list object held in State. EndReport drops the record, so later Variable
 * calls for that guid return an empty string.
 */
using System;
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalInterface;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.StateModel;
using Torderel.Framework.Dataelements;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalInterface
{
    #region "CrystalProxy"

    /// <summary>
    /// Obtained only through Create; the private constructor keeps every caller on the one
    /// instance, so all runs share myHashJobIds.
    /// </summary>
    internal class CrystalProxy : ICrystalInterface
    {
        private CrystalProxy()
        {
        }

        #region "Merker"

        /// <summary>
        /// Per-run record pairing the job definition with the State that variable paths are
        /// resolved against.
        /// </summary>
        private class JobMerker
        {
            public IJobDefinition JobDefinition { get; set; }
            public State State { get; set; }
        }

        #endregion

        private static CrystalProxy instanz;

        /// <summary>
        /// Keyed by the runtime guid string given to StartReport; an empty guid in Variable falls
        /// back to the entry keyed by Guid.Empty's string form.
        /// </summary>
        private Dictionary<String, JobMerker> myHashJobIds = new Dictionary<String, JobMerker>();

        #region "Create"

        /// <summary>
        /// Builds the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static CrystalProxy Create()
        {
            if (CrystalProxy.instanz == null)
            {
                CrystalProxy.instanz = new CrystalProxy();
            }
            return CrystalProxy.instanz;
        }

        #endregion

        #region "ICrystalInterface"

        /// <summary>
        /// The native bridge is initialised before the run is recorded, with job number 1 and the
        /// static instance rather than this; both are the same object when it came from Create. Any
        /// entry under the empty Guid key is dropped first, so a start under any guid discards an
        /// earlier empty-guid fallback. Add throws ArgumentException if runtimeguid is still
        /// registered from a run that was not ended.
        /// </summary>
        public void StartReport(String runtimeguid, IJobDefinition jobDefinition, State state)
        {
            U2LNet.InitFromNET(1, instanz);

            JobMerker entry = new JobMerker() { JobDefinition = jobDefinition, State = state };

            if (myHashJobIds.ContainsKey(Guid.Empty.ToString()))
            {
                myHashJobIds.Remove(Guid.Empty.ToString());
            }

            myHashJobIds.Add(runtimeguid, entry);
        }

        /// <summary>
        /// Removing an unknown guid does nothing, so a repeated call has no effect.
        /// </summary>
        public void EndReport(string runtimeguid)
        {
            myHashJobIds.Remove( runtimeguid );
        }

        public void StartJob(int jobid)
        {
            // not used so far  ....
        }

        public void EndJob(int jobid)
        {
            // not used so far .....
        }
        
        /// <summary>
        /// Returns the fixed notice string for every input; jobid, value and deid are not read.
        /// </summary>
        public String Format(int jobid , object value , object deid)
        {
            try
            {
                return "Format Obsolete not supported";
            }
            catch (Exception ex)
            {
                Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, ex);
            }
            return "";
        }

        /// <summary>
        /// Returns the string form of the resolved value, or an empty string when the run is
        /// unknown, the path yields null or any step throws. A non-empty guid missing from the
        /// dictionary throws KeyNotFoundException, which the outer catch traces and turns into an
        /// empty result.
        /// </summary>
        public string Variable(int jobid, string guid, string varstr)
        {
            JobMerker jobMerker;

            try
            {
                jobMerker = null;

                if (guid == "")
                {
                    if (myHashJobIds.ContainsKey(Guid.Empty.ToString()) && myHashJobIds[Guid.Empty.ToString()] != null)
                    {
                        jobMerker = myHashJobIds[Guid.Empty.ToString()];
                    }
                    else
                    {
                        Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, "no GUID in Variable - value: " + varstr);
                        return "";
                    }
                }
                else
                    jobMerker = myHashJobIds[guid];

                // The prefix check is case-sensitive and includes the backslash, so Remove drops
                // exactly 6 or 8 characters, the lengths of State\ and Binding\.
                bool state = varstr.StartsWith(@"State\");
                bool binding = varstr.StartsWith(@"Binding\");
                object value = null;

                if (state || binding)
                {
                    string structure = varstr.Remove(0, state ? 6 : 8);

                    // Example: State\Order\Lines[2]\Name splits into Order, Lines[2] and Name;
                    // empty segments from doubled backslashes are dropped.
                    string[] memberNames = structure.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < memberNames.Length; ++i)
                    {
                        int indexer = -1;
                        bool numericIndexer = true;
                        String indexString = "";
                        string member = memberNames[i];
                        // Only a bracket after the first character counts as an indexer; the text
                        // up to the first ']' becomes indexString and is cut off the member, so
                        // Lines[2] reads Lines and then index 2.
                        int idxStart = member.IndexOf('[');
                        if (idxStart > 0)
                        {
                            int idxEnd = member.IndexOf(']');
                            indexString = member.Substring(idxStart + 1, (idxEnd - idxStart) - 1);
                            // TryParse writes indexer even on failure (0 for non-numeric text), so
                            // any bracketed member reaches the indexing block below, while
                            // numericIndexer records whether the text was a number.
                            numericIndexer = int.TryParse(indexString, out indexer);
                            member = member.Remove(idxStart);
                        }
                        // The first segment is read from State directly, or for Binding paths
                        // through ListBinding with the segment as binding name; later segments are
                        // public properties of the previous value, found by reflection on its
                        // runtime type.
                        if (i == 0)
                        {
                            if (state)
                            {
                                value = jobMerker.State[member];
                            }
                            else
                            {
                                value = ListBinding.GetList(member, jobMerker.State);
                            }
                        }
                        else
                        {
                            System.Reflection.PropertyInfo pi = value.GetType().GetProperty(member);
                            // A missing property ends the walk with null, so the result is logged
                            // as not found instead of throwing.
                            if (pi == null)
                            {
                                value = null;
                                break;
                            }
                            value = pi.GetValue(value, null);
                        }

                        // An IList takes the numeric index; otherwise an IDictionary is looked up
                        // by int key when the text parsed and by string key when it did not,
                        // giving null for an absent key. A value that is neither is kept
                        // unchanged.
                        if (indexer >= 0)
                        {
                            System.Collections.IList list = value as System.Collections.IList;
                            if (list != null)
                            {
                                value = list[indexer];
                            }
                            else
                            {
                                try
                                {
                                    System.Collections.IDictionary dict = value as System.Collections.IDictionary;
                                    object key;
                                    if (numericIndexer)
                                    {
                                        key = indexer;
                                    }
                                    else
                                    {
                                        key = indexString;
                                    }
                                    if (dict != null)
                                    {
                                        if (dict.Contains(key))
                                        {
                                            value = dict[key];
                                        }
                                        else
                                        {
                                            value = null;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    value = null;
                                }
                            }
                        }
                        // Stopping on null keeps the next reflection step from calling GetType on
                        // null, so a broken path resolves to nothing.
                        if (value == null)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Text without a State\ or Binding\ prefix is wrapped in braces and passed to
                    // the job definition's Variablen.Replace, whose result becomes the value.
                    value = jobMerker.JobDefinition.Variablen.Replace("{" + varstr + "}");
                }
                if (value != null)
                {
                    return value.ToString();
                }
                else
                {
                    Kernel.Helper.TraceInfo(ReportsOPCodes.EnginesCommon, "Fuer folgenden Variableneintrag im Report wurde kein Object gefunden: " + varstr);
                }
            }
            catch (Exception ex)
            {
                Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, ex);
            }
            return "";
        }

        #endregion

        public static class ListBinding
        {
            /// <summary>
            /// Takes the first Binding under the job definition's Bindings node whose Name matches
            /// repTableName ignoring case and resolves to a non-null object; a match yielding null
            /// lets the search go on. Returns null without tracing when State is null or holds no
            /// IJobDefinition under the fixed key.
            /// </summary>
            public static Object GetList(string repTableName, State State)
            {
                State State1 = (State)State;

                if (State1 != null)
                {
                    Torderel.Framework.Data.DataObjects.DataObjectList daObjList = null;
                    IJobDefinition jobDefinition = State1["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition;
                    if( jobDefinition == null )
                    {
                        return null;
                    }
                    System.Xml.XPath.XPathNodeIterator bindings = jobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");

                    foreach (System.Xml.XPath.XPathNavigator bind in bindings)
                    {
                        // A Source such as State:Orders keeps the part after the colon; text with
                        // no colon is used whole, and with more than one colon only the first part
                        // is kept.
                        string[] src = bind.GetAttribute("Source", "").Split(new char[] { ':' });
                        string source = "";
                        String name = bind.GetAttribute("Name", "");

                        if (String.Compare(name, repTableName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (src.Length == 2)
                            {
                                // first entry is State or not used so far
                                source = src[1];
                            }
                            else
                            {
                                source = src[0];
                            }
                            object o = null;
                            int idxStart = source.IndexOf('[');
                            // A bracketed Source such as Orders[1] or Orders[Open] names a State
                            // entry before the bracket and an index inside it; the kind of object
                            // found there picks the lookup below.
                            if (idxStart > 0)
                            {
                                string s = source.Remove(idxStart);
                                int idxEnd = source.IndexOf(']');
                                string index = source.Substring(idxStart + 1, (idxEnd - idxStart) - 1);
                                Torderel.Framework.Data.DataObjects.DataObjectSet dataObjectSet = State1[s] as Torderel.Framework.Data.DataObjects.DataObjectSet;
                                if( dataObjectSet != null )
                                {
                                    bool num = true;
                                    // The index counts as numeric only when every character passes
                                    // char.IsNumber; it then selects a list by position, otherwise
                                    // by name.
                                    for (int x = 0; x < index.Length; x++)
                                    {
                                        num = char.IsNumber(index, x);
                                        if (!num)
                                        {
                                            break;
                                        }
                                    }
                                    if (num)
                                    {
                                        int i = Convert.ToInt32(index);
                                        daObjList = dataObjectSet.DataObjectLists[i] as Torderel.Framework.Data.DataObjects.DataObjectList;
                                    }
                                    else
                                        daObjList = dataObjectSet.DataObjectLists[index] as Torderel.Framework.Data.DataObjects.DataObjectList;
                                    o = daObjList;
                                }
                                else
                                {
                                    // A DataSet yields the chosen table's DefaultView, picked by
                                    // position when the index parses as an int and by table name
                                    // otherwise.
                                    System.Data.DataSet ds = State1[s] as System.Data.DataSet;
                                    if (ds != null)
                                    {
                                        int indexnum;
                                        if (int.TryParse(index, out indexnum))
                                        {
                                            o = ds.Tables[indexnum].DefaultView;
                                        }
                                        else
                                        {
                                            o = ds.Tables[index].DefaultView;
                                        }
                                    }
                                    else
                                    {
                                        // Any other entry is indexed as an IList by position; a
                                        // non-numeric index gives null.
                                        System.Collections.IList il = State1[s] as System.Collections.IList;
                                        bool num = true;
                                        for (int x = 0; x < index.Length; x++)
                                        {
                                            num = char.IsNumber(index, x);
                                            if (!num)
                                            {
                                                break;
                                            }
                                        }
                                        if (num)
                                        {
                                            int i = Convert.ToInt32(index);
                                            o = il[i];
                                        }
                                        else
                                        {
                                            o = null;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                o = State1[source];
                                if (o == null)
                                {
                                    Kernel.Helper.TraceInfo(ReportsOPCodes.EnginesCommon, "State " + source + " ist null oder nicht vorhanden");
                                }
                            }
                            // A result of the framework's DataObjectList type gets the standard
                            // list extensions attached when the job's Variablen hold an IContext
                            // under Context.
                            daObjList = o as Torderel.Framework.Data.DataObjects.DataObjectList;
                            if (daObjList != null)
                            {
                                Torderel.Framework.Data.ICustomProperties ICP = (Torderel.Framework.Data.ICustomProperties)daObjList;
                                if( ICP != null )
                                {
                                    Torderel.Irw.Kernel.IContext context = jobDefinition.Variablen["Context"] as Torderel.Irw.Kernel.IContext;
                                    if( context != null )
                                    {
                                        Torderel.Irw.Kernel.StandardListManager.AttachStandardListExtensions(ICP, context);
                                    }
                                }
                                o = daObjList;
                            }
                            if (o != null)
                            {
                                return o;
                            }
                        }
                    }

                    // Reached when no binding matched or every match resolved to null.
                    Kernel.Helper.TraceInfo(ReportsOPCodes.EnginesCommon, "Kein Binding in XML-Datei für " + repTableName + " gefunden");
                }
                return null;
            }
        }
    }

    #endregion
}
