using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using System.Collections.Generic;
using System.Linq;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Controller that triggers events for template wizard auto config steps
    /// </summary>
    public class TemplateWizardAutoConfigSmartPartController : ControllerBase
    {        
       /// <summary>
        /// A list of all available steps in the wizard.
        /// </summary>
        [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.TemplateWizard.TemplateWizardAutoConfigSteps")]
        public List<ITemplateWizardAutoConfig> TemplateWizardSteps
        {
            get;
            set;
        }

        #region Events
        /// <summary>
        /// Informs about a new template wizard to add.
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.TemplateWizardStepsChanged", PublicationScope.Module)]
        public event EventHandler<DataEventArgs<System.Collections.Specialized.StringCollection>> TemplateWizardStepsChanged;

        /// <summary>
        /// Informs about changed checks state in a checkable TemplateWizardAutoConfig control
        /// and sets params in AutoConfigData node in the state TemplateWizardNavigator
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.AutoStepCheckedChanged", PublicationScope.Module)]
        public event EventHandler<DataEventArgs<AutoConfigStep>> AutoStepCheckedChanged;

        /// <summary>
        /// Informs about that all checkable TemplateWizardAutoConfig controls are validated
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.AutoConfigValidated")]
        public event EventHandler AutoConfigValidated;
        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the names into a new StringCollection for each call; nothing is published when
        /// there are no subscribers. An empty sequence still publishes an empty collection, and a
        /// null one throws, but only when someone is subscribed.
        /// </summary>
        internal void AddSteps(IEnumerable<string> iEnumerable)
        {
            // The handler is read into a local so the null check and the invocation use the same
            // subscriber list.
            EventHandler<DataEventArgs<System.Collections.Specialized.StringCollection>> handler = TemplateWizardStepsChanged;

            if (handler != null)
            {
                var collection = new System.Collections.Specialized.StringCollection();
                collection.AddRange(iEnumerable.ToArray());

                handler(this, new DataEventArgs<System.Collections.Specialized.StringCollection>(collection));
            }
        }

        /// <summary>
        /// Bundles the step and option state into one AutoConfigStep for subscribers; the keys are
        /// passed through without checking, so null or duplicate keys reach listeners as given.
        /// </summary>
        internal void NotifyAutoStepCheckedChanged(string stepKey, string optionKey, bool stepChecked, bool optionChecked)
        {
            EventHandler<DataEventArgs<AutoConfigStep>> handler = AutoStepCheckedChanged;

            if (handler != null)
            {
                var autoStep = new AutoConfigStep
                {
                    StepKey = stepKey,
                    OptionKey = optionKey,
                    StepChecked = stepChecked,
                    OptionChecked = optionChecked
                };

                handler(this, new DataEventArgs<AutoConfigStep>(autoStep));
            }
        }

        /// <summary>
        /// Raised with empty arguments; subscribers learn only that the validation has finished,
        /// not its result.
        /// </summary>
        internal void NotifyAutoConfigValidated()
        {
            EventHandler handler = AutoConfigValidated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
