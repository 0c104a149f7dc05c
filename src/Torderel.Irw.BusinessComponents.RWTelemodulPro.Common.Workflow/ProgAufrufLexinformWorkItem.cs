namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    using System.Diagnostics.CodeAnalysis;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Messages;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// This Worker starts the online update lexinform if there is a new version.
    /// </summary>
    [WorkItem("Torderel.Irw.BusinessComponents.Common.ProgrammAufrufe.ProgAufrufLexinformWorkItem")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "IRWACIL")]
    public class ProgAufrufLexinformWorkItem : WorkItemBase
    {
        /// <summary>
        /// Set once by the constructor from the injected service and used only by
        /// RunProgAufrufLexinform.
        /// </summary>
        private IProgAufrufLexinformService lexinformService;

        /// <summary>
        /// Initializes a new instance of the ProgAufrufLexinformWorkItem class.
        /// </summary>
        /// <param name="lexinformService">parameter.</param>
        [InjectionConstructor]
        public ProgAufrufLexinformWorkItem(
            [ServiceDependency]
            IProgAufrufLexinformService lexinformService)
        {
            this.lexinformService = lexinformService;
        }

        /// <summary>
        /// Beim Starten der Arbeitseinheit aufgerufen
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // This runs inside the start handler, so starting this unit waits until CallLexinform
            // returns.
            this.RunProgAufrufLexinform();
        }

        /// <summary>
        /// Methode RunProgAufrufLexinform startet Lexinform.
        /// </summary>
        private void RunProgAufrufLexinform()
        {
            Tracer.Information(TraceCategories.Default, "ProgAufrufLexinformWorkItem: RunProgAufrufLexinform");
            // False is the only failure signal from the service. It is traced below and otherwise
            // not acted on.
            bool booLexinformBerechtigt = this.lexinformService.CallLexinform(LexinformConstants.LexinformParam.Lexinform);

            // es wird online nachgesehen, was auf der DVD steht, deswegen keine Meldung.
            if (!booLexinformBerechtigt)
            {
                IMessageManager manager = this.RootWorkItem.Services.Get<IMessageManager>();
                if (null != manager)
                {
                    Tracer.Information(TraceCategories.Default, "ProgAufrufLexinformWorkItem: RunProgAufrufLexinform: error");
                }
            }

            // Terminate is reached on both outcomes, so each run of this unit makes exactly one
            // update call and then ends.
            this.Terminate();
        }
    }
}
