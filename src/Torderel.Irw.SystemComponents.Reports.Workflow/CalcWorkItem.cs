/*
 * Runs the data bindings of the current job when the work item starts and publishes each result as
 * a state variable. OnRunStarted calls RunCalc after the base start. RunCalc reads the job
 * definition from shared state, invokes one service call per Binding element and stores the
 * unwrapped value under the binding's Name. Error containers are converted by the injected message
 * mapper and appended to the job's message collection, so JobDefinition and
 * ValidationMessageMapper must be set before the run.
 */
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System.Xml.XPath;
using Torderel.Framework.Messages;
using Torderel.Framework.Validation;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    [WorkItemAttribute("Torderel.Irw.SystemComponents.Reports.Interface.CalcWorkItem")]
    public class CalcWorkItem
    : WorkItemBase
    {
        /// <summary>
        /// Filled by the framework through the ServiceDependency property; RunCalc uses it whenever
        /// a result carries errors.
        /// </summary>
        private IValidationMessageMapper m_ValidationMessageMapper;
        private IJobDefinition m_JobDefinition;

        /// <summary>
        /// ValidationMessageMapper. Liefert/setzt die ValidationMessageMapper des WorkItems.
        /// </summary>
        [ServiceDependency(Type = typeof(IValidationMessageMapper))]
        public IValidationMessageMapper ValidationMessageMapper
        {
            get { return m_ValidationMessageMapper; }
            set { m_ValidationMessageMapper = value; }
        }

        /// <summary>
        /// Property JobDefinition. Die Eigenschaft ist als Statusvariable realisiert und
        /// enthaelt die Definition des aktuellen Jobs.
        /// Der verwendete Statusvariablenname ist "Torderel.Irw.SystemComponents.Reports.JobDefinition"
        /// </summary>
        [State("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
        public IJobDefinition JobDefinition
        {
            get { return m_JobDefinition; }
            set { m_JobDefinition = value; }
        }

        [InjectionConstructor]
        public CalcWorkItem() { }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // Bindings are evaluated synchronously during the start, so their state values exist
            // before anything that runs after OnRunStarted.
            RunCalc();
        }

        private void RunCalc()
        {
            Helper.TraceInfo(ReportsOPCodes.Workflow, "CalcWorkItem: RunCalc");

            // One invoker is reused for every binding; only its Binding property changes per
            // iteration.
            var engines = new InvokeServices(Services, Context);
            // Only the first Bindings element of the first DataComponents/Component is read; if
            // none exists, no state is written.
            XPathNavigator parameternav = JobDefinition.Node.CreateNavigator().SelectSingleNode("./DataComponents/Component/Bindings");
            if (parameternav != null)
            {
                foreach (XPathNavigator bindingnav in parameternav.Select("./Binding"))
                {
                    engines.Binding = bindingnav;
                    object result = engines.Invoke();
                    var sresult = result as IServiceResultValue;
                    object value = result;
                    // A result that wraps its value is unwrapped; any other result, including
                    // null, is stored as it is.
                    if(sresult != null)
                    {
                        value = sresult.Value;
                    }
                    // The Name attribute is the state key, so two bindings with the same name
                    // leave only the later value.
                    State[bindingnav.GetAttribute("Name", "")] = value;
                    var resulterrorcontainer = result as IServiceResultErrorContainer;
                    // Checked independently of the value, so one result can both set state and add
                    // messages.
                    if (resulterrorcontainer != null)
                    {
                        IMessageCollection col = m_ValidationMessageMapper.ConvertToMessageCollection(resulterrorcontainer.ErrorContainer);
                        if(col != null)
                        {
                            foreach (IMessageObject item in col)
                            {
                                JobDefinition.MessageCollection.Add(item);
                            }
                        }
                    }
                }
            }
        }
    }
}
