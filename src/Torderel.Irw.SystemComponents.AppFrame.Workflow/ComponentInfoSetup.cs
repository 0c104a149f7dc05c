/*
 * Mutable configuration record for one component, filled from a ComponentInfoSetupXml object. The
 * parameterless constructor sets every other string to empty and generates a unique workflow
 * assembly name. The data constructors run it first and then overwrite each value from the XML, so
 * attributes missing in the XML end up null rather than empty. Only the component path goes
 * through the optional token replacer, and ComponentInfo later copies these values.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Utility;
    using System.Globalization;
    using System.Resources;

    [ConfigurationSerializable(typeof(ComponentInfoSetupXml), UseTokenReplacer = true)]
    public sealed class ComponentInfoSetup : IConfigurationSerializable
    {
        public ComponentInfoSetup()
        {
            this.Id = string.Empty;
            this.ComponentName = string.Empty;
            this.ComponentType = string.Empty;
            this.BusinessCategory = string.Empty;
            this.ComponentPath = string.Empty;
            this.ResourceDataHandlerKey = string.Empty;
            this.Derivate = string.Empty;
            this.CustomizeMode = Workflow.CustomizeMode.None;
            this.CustomizeDerivate = string.Empty;
            this.DynamicKey = string.Empty;
            // Example: the result reads ComponentInfoSetup_ followed by a new Guid in its
            // 36-character default form, so every default differs; the data constructors overwrite
            // it with the XML value even when that is null.
            this.WorkflowAssemlyName = string.Format(
                CultureInfo.InvariantCulture,
                "{0}_{1}",
                this.GetType().Name,
                Guid.NewGuid());

        }

        /// <summary>
        /// With no replacer, the chained constructor already stores ComponentPath as written, and
        /// the body below assigns the same XML values once more, so the result equals that of the
        /// chained call.
        /// </summary>
        public ComponentInfoSetup(object data)
            : this(data, null, null)
        {
            Guard.ArgumentNotNull(data, "data");
            if (data != null)
            {
                ComponentInfoSetupXml xml = data as ComponentInfoSetupXml;
                if (xml != null)
                {
                    this.Id = xml.Id;
                    this.ComponentName = xml.ComponentName;
                    this.ComponentType = xml.ComponentType;
                    this.BusinessCategory = xml.BusinessCategory;
                    this.ComponentPath = xml.ComponentPath;
                    this.WorkflowAssemlyName = xml.WorkflowAssemlyName;
                    this.ResourceDataHandlerKey = xml.ResourceDataHandlerRef;
                    this.Derivate = xml.Derivate;
                    this.CustomizeMode = xml.CustomizeMode;
                    this.CustomizeDerivate = xml.CustomizeDerivate;
                    this.DynamicKey = xml.DynamicKey;

                }
            }

        }

        public ComponentInfoSetup(object data, ITokenReplacer tokenReplacer, object tokenProviderContext)
            : this()
        {
            Guard.ArgumentNotNull(data, "data");
            if (data != null)
            {
                // Data of any other type is ignored without error, leaving every default from the
                // parameterless constructor in place.
                ComponentInfoSetupXml xml = data as ComponentInfoSetupXml;
                if (xml != null)
                {
                    this.Id = xml.Id;
                    this.ComponentName = xml.ComponentName;
                    this.ComponentType = xml.ComponentType;
                    this.BusinessCategory = xml.BusinessCategory;
                    this.WorkflowAssemlyName = xml.WorkflowAssemlyName;
                    // The XML attribute is named resourceDataHandlerRef while this property is
                    // ResourceDataHandlerKey; an absent attribute yields null here, which
                    // ComponentInfo treats like empty and replaces with its default key.
                    this.ResourceDataHandlerKey = xml.ResourceDataHandlerRef;
                    this.Derivate = xml.Derivate;
                    this.CustomizeMode = xml.CustomizeMode;
                    this.CustomizeDerivate = xml.CustomizeDerivate;
                    this.DynamicKey = xml.DynamicKey;

                    // Only ComponentPath is token-replaced; every other value, including
                    // WorkflowAssemlyName, is taken literally.
                    if (tokenReplacer != null)
                    {
                        this.ComponentPath = tokenReplacer.ReplaceTokens(xml.ComponentPath, tokenProviderContext);
                    }
                    else
                    {
                        ComponentPath = xml.ComponentPath;
                    }

                }
            }

        }

        #region properties
        public string Id { get; set; }

        public string ComponentName { get; set; }

        public string ComponentType { get; set; }

        public string BusinessCategory { get; set; }

        public string ComponentPath { get; set; }

        public string WorkflowAssemlyName { get; set; }

        public string ResourceDataHandlerKey { get; set; }

        public string Derivate { get; set; }

        public CustomizeMode CustomizeMode { get; set; }

        public string CustomizeDerivate { get; set; }

        public string DynamicKey { get; set; }


        #endregion
        #region IConfigurationSerializable Members

        object IConfigurationSerializable.GetConfigurationData()
        {
            // Returns a new empty XML object, not one filled from this instance's values.
            return new ComponentInfoSetupXml();
        }
        #endregion
    }
}
