/*
 * Supplies the action parameter for a menu command. For each action key it creates one
 * WorkItemBaseActionParam carrying the key and an open mode, and returns that same object on every
 * later request. The cache is a static dictionary, so providers with the same key share one
 * parameter across instances. The open mode kept is the one from whichever provider read the value
 * first.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.Utility;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    using Framework.Licensing;
    using Framework.ServiceModel;

    /// <summary>
    /// Hilfsklasse um das CommandActionData-Objekt des Menüitems in einer
    /// Windows.CommandRunning.CommandBarActionDescriptor-Beschreibung
    /// dem CommandRunner anzubieten
    /// </summary>
    public class MenuCommandBarActionParameterProvider :
        IActionParameterProvider
    {
        /// <summary>
        /// Keeps the enum's default value when the one-argument constructor is used.
        /// </summary>
        private readonly Torderel.Irw.Kernel.WorkItemOpenMode openMode;
        /// <summary>
        /// No entry is ever removed, so each parameter lives as long as the type.
        /// </summary>
        private static readonly Dictionary<string, WorkItemBaseActionParam>
            Dictionary = new Dictionary<string, WorkItemBaseActionParam>();

        public MenuCommandBarActionParameterProvider(string actionKey)
        {
            this.actionKey = actionKey;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MenuCommandBarActionParameterProvider(string actionKey, Torderel.Irw.Kernel.WorkItemOpenMode workItemOpenMode)
        {
            this.actionKey = actionKey;
            this.openMode = workItemOpenMode;
        }

        private readonly string actionKey = String.Empty;
        /// <summary>
        /// Liefert je Action-Schlüssel einen einmal angelegten und danach
        /// wiederverwendeten Parameter.
        /// </summary>
        public object ParameterValue
        {
            get
            {
                // Example: two providers for the same key with different open modes; the first
                // read creates the parameter with its own mode, and the second gets that object,
                // so its own mode is never used. A null action key makes this lookup throw
                // ArgumentNullException.
                if (Dictionary.ContainsKey(this.actionKey))
                    return Dictionary[this.actionKey];

                // Every parameter created here gets null as its second argument and an empty
                // string as its third.
                WorkItemBaseActionParam actionParam = new WorkItemBaseActionParam(this.actionKey, null,
                                                                                  string.Empty,
                                                                                  openMode);
                Dictionary.Add(this.actionKey, actionParam);
                return actionParam;
            }
        }
    }
}
