/*
 * Holds the runtime description of one component, built either from a ComponentInfoSetup read from
 * configuration or from a name, type and path given directly. The constructor copies the setup's
 * values once. After that, most values are read-only, while name, path and workflow assembly name
 * stay settable. Function descriptions are collected in a list that callers fill through Add and
 * read through FunctionInfos; the class itself never inspects them.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.PresentationModel.ObjectExplorer;

    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;


    using System.Resources;

    /// <summary>
    /// Enthält die Informationen zu einer Komponente
    /// </summary>
    public sealed class ComponentInfo : IComponentInfo, IKeyedObject
    {
        /// <summary>
        /// The same list instance is returned by FunctionInfos, so a caller adding to that list
        /// changes this component's functions just as Add does.
        /// </summary>
        private readonly List<IFunctionInfo> functionInfos = new List<IFunctionInfo>();

        public ComponentInfo(ComponentInfoSetup componentInfoSetup)
        {
            Guard.ArgumentNotNull(componentInfoSetup, "componentInfoSetup");
            // The default key is set first and replaced only when the setup carries a non-empty
            // key, so both a null and an empty setup value fall back to it.
            ResourceDataHandlerKey = "Torderel.Irw.Basis.AppFrame";
            this.Id = componentInfoSetup.Id;
            this.ComponentName = componentInfoSetup.ComponentName;
            this.ComponentType = componentInfoSetup.ComponentType;
            this.BusinessCategory = componentInfoSetup.BusinessCategory;
            this.ComponentPath = componentInfoSetup.ComponentPath;
            this.WorkflowAssemlyName = componentInfoSetup.WorkflowAssemlyName;
            this.Derivate = componentInfoSetup.Derivate;
            this.CustomizeMode = componentInfoSetup.CustomizeMode;
            this.CustomizeDerivate = componentInfoSetup.CustomizeDerivate;
            this.DynamicKey = componentInfoSetup.DynamicKey;
            if (!string.IsNullOrEmpty(componentInfoSetup.ResourceDataHandlerKey))
            {
                ResourceDataHandlerKey = componentInfoSetup.ResourceDataHandlerKey;
            }
        }


        /// <summary>
        /// This overload leaves Id, BusinessCategory, Derivate, CustomizeDerivate, DynamicKey and
        /// WorkflowAssemlyName at null and CustomizeMode at the enum's default value; only the
        /// resource key gets the same default as the setup-based constructor.
        /// </summary>
        public ComponentInfo(
            string componentName,
            string componentType,
            string componentPath)
        {
            ResourceDataHandlerKey = "Torderel.Irw.Basis.AppFrame";
            ComponentName = componentName;
            ComponentType = componentType;
            ComponentPath = componentPath;
        }

        #region class properties

        public List<IFunctionInfo> FunctionInfos
        {
            get
            {
                return functionInfos;
            }
        }

        public string Id { get; private set; }

        public string ComponentType { get; private set; }

        public string BusinessCategory { get; private set; }

        public string ResourceDataHandlerKey { get; private set; }

        public string Derivate { get; private set; }

        public string CustomizeDerivate { get; private set; }

        public CustomizeMode CustomizeMode { get; private set; }

        public string DynamicKey { get; private set; }


        #endregion


        #region calss methods

        /// <summary>
        /// fügt die functionInfo zur Komponente
        /// </summary>
        /// <param name="functionInfo"></param>
        public void Add(FunctionInfo functionInfo)
        {
            // There is no null or duplicate check, so the same object added twice appears twice in
            // FunctionInfos.
            functionInfos.Add(functionInfo);
        }

        #endregion


        #region IKeyedObject Members

        public string Key
        {
            get
            {
                // Every instance returns an empty string here, whatever its Id.
                return string.Empty;
            }
        }

        #endregion

        #region IComponentInfo Members

        public string ComponentName { get; set; }
        public string ComponentPath { get; set; }

        public string WorkflowAssemlyName { get; set; }


        #endregion
    }
}
