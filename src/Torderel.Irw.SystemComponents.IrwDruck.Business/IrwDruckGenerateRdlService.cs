/*
 * Builds an XML report document for the IrwDruck print flow from a preprocessing parameter object.
 * Process checks the parameter and its report definition, finds a layout node in the definition,
 * and takes the binding stored under "DataSet1" and the job definition. It hands these, with the
 * report document, to Run. Run's return value is wrapped unchanged as the Value of a new service
 * result.
 */
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Interface;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.IrwDruck.Business
{
    [Service(typeof (IIrwDruckGenerateRdlService), AddOnDemand = true)]

    public class IrwDruckGenerateRdlService
            : ServiceBase, IIrwDruckGenerateRdlService
    {
        [InjectionConstructor]
        public IrwDruckGenerateRdlService()
                : base()
        {

        }

        #region IIrwDruckGenerateRdlService Members

        public ServiceResultValueBase<XmlDocument> Process(Context context, IrwDruckPreprocessParams param)
        {
            // Stays null unless the definition yields a navigator, so Run can receive a null
            // layout.
            XPathNavigator navXslLayout = null;

            // Checked first, because every later line reads members of param.
            Guard.ArgumentNotNull(param, "param");

            XmlDocument docReport = param.Report;

            Guard.ArgumentNotNull(param.ReportDefinition, "param.ReportDefinition");

            if (param.ReportDefinition != null)
            {
                XPathNavigator navEngine = param.ReportDefinition.CreateNavigator();

                if (navEngine != null)
                {
                    XPathNavigator navSettings = navEngine.SelectSingleNode("Settings/Listbild");
                    navXslLayout = navEngine.SelectSingleNode("Engines/Engine/Layout[contains(Name,RDLLayout)]");
                }
            }

            // The as cast yields null instead of throwing when the entry is not an RDLBinding.
            RDLBinding bindingList = param.DataSources["DataSet1"] as RDLBinding;
            IJobDefinition jobDefinition = param.JobDefinition;

            ServiceResultValueBase<XmlDocument> result = new ServiceResultValueBase<XmlDocument>();
            result.Value = Run(bindingList, navXslLayout, docReport, jobDefinition);
            return result;
            
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Takes the values Process gathered; whatever it returns becomes the Value of the service
        /// result.
        /// </summary>
        private XmlDocument Run(RDLBinding bindingList, XPathNavigator navEngineLayout, XmlDocument docIn, IJobDefinition jobDefinition)
        {
            XmlDocument result = null;

            return result;
        }
        #endregion
    }
}
