/*
 * Reads the workflow configuration into one ComponentInfoSetup per componentInfo entry, plus
 * shared default command status values for command bars and trees and a status adapter setup. The
 * component list belongs to each instance. The two defaults objects, the adapter setup and the
 * configured flag are static, so every instance shares them. The status defaults change only
 * through the first data constructor call with matching XML. The adapter setup is also replaced
 * with an empty one by each parameterless construction, and by the fallback whenever none is set.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.Generic;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.Utility;

    [ConfigurationSerializable(typeof(KonfigurationsManagerSetupXml), UseTokenReplacer = true)]
    public sealed class KonfigurationsManagerSetup : IConfigurationSerializable
    {
        /// <summary>
        /// Set to true by the first data constructor call whose data is a
        /// KonfigurationsManagerSetupXml, whether or not that XML held any defaults; nothing resets
        /// it, so later configurations cannot change the static defaults for the lifetime of the
        /// type.
        /// </summary>
        static bool configured = false;
        public KonfigurationsManagerSetup()
        {
            // Assigns a new empty adapter setup to the static property on each call, replacing any
            // setup read earlier from XML.
            StatusAdapterSetup = new StatusAdapterSetupXml();
        }

        /// <summary>
        /// Chains to the three-argument constructor without a token replacer. It then assigns a
        /// fresh StatusAdapterSetup only if that constructor left none.
        /// </summary>
        public KonfigurationsManagerSetup(object data)
            : this(data, null, null)
        {
            if (StatusAdapterSetup == null)
            {
                StatusAdapterSetup = new StatusAdapterSetupXml();
            }
        }

        public KonfigurationsManagerSetup(
            object data,
            ITokenReplacer tokenReplacer,
            object tokenProviderContext)
        {
            Guard.ArgumentNotNull(data, "data");
            if (data != null)
            {
                KonfigurationsManagerSetupXml xml = data as KonfigurationsManagerSetupXml;
                if (xml != null)
                {
                    if (xml.ComponentInfos != null)
                    {
                        // Each entry gets the same replacer and context, so token replacement
                        // applies to every component path; three componentInfo elements yield
                        // three setups in document order.
                        foreach (ComponentInfoSetupXml componentInfoSetupXml in xml.ComponentInfos)
                        {
                            componentInfoSetups.Add(
                                new ComponentInfoSetup(componentInfoSetupXml, tokenReplacer, tokenProviderContext));
                        }
                    }
                    if (xml.DefaultStatusCommandBarXml != null && !configured)
                    {
                        // Values are copied into the existing static object rather than replacing
                        // it, so a reference obtained earlier through DefaultStatusCommandBar sees
                        // the new values.
                        defaultStatusCommandBar.AccessDenied = xml.DefaultStatusCommandBarXml.AccessDenied;
                        defaultStatusCommandBar.CommandName = xml.DefaultStatusCommandBarXml.CommandName;
                        defaultStatusCommandBar.Executable = xml.DefaultStatusCommandBarXml.Executable;
                        defaultStatusCommandBar.IsChecked = xml.DefaultStatusCommandBarXml.IsChecked;
                        defaultStatusCommandBar.Locked = xml.DefaultStatusCommandBarXml.Locked;
                        defaultStatusCommandBar.Running = xml.DefaultStatusCommandBarXml.Running;
                        defaultStatusCommandBar.Visible = xml.DefaultStatusCommandBarXml.Visible;
                    }
                    if (xml.DefaultStatusTreeXml != null && !configured)
                    {
                        defaultStatusTree.AccessDenied = xml.DefaultStatusTreeXml.AccessDenied;
                        defaultStatusTree.CommandName = xml.DefaultStatusTreeXml.CommandName;
                        defaultStatusTree.Executable = xml.DefaultStatusTreeXml.Executable;
                        defaultStatusTree.IsChecked = xml.DefaultStatusTreeXml.IsChecked;
                        defaultStatusTree.Locked = xml.DefaultStatusTreeXml.Locked;
                        defaultStatusTree.Running = xml.DefaultStatusTreeXml.Running;
                        defaultStatusTree.Visible = xml.DefaultStatusTreeXml.Visible;
                    }

                    // The XML adapter setup is taken only when no earlier configuration has been read.
                    if (xml.StatusAdapterSetupXml != null && !configured)
                    {
                        StatusAdapterSetup = xml.StatusAdapterSetupXml;
                    }
                    
                    // Set even when the XML had none of the three default elements, so such an XML
                    // still keeps any later XML from supplying them.
                    configured = true;

                }
                // This fallback runs for non-null data of any type, including data that skipped
                // the XML branch.
                if (StatusAdapterSetup == null)
                {
                    StatusAdapterSetup = new StatusAdapterSetupXml();
                }
            }
        }

        private readonly List<ComponentInfoSetup> componentInfoSetups = new List<ComponentInfoSetup>();
        public List<ComponentInfoSetup> ComponentInfoSetups
        {
            get { return componentInfoSetups; }
        }

        /// <summary>
        /// Both defaults start with Visible true and every other flag false or empty; they keep
        /// these values until configuration changes them.
        /// </summary>
        private static readonly CommandStatusQueryResultDefaults defaultStatusCommandBar = 
            new CommandStatusQueryResultDefaults
            {
                AccessDenied = false,
                CommandName = String.Empty,
                Executable = false,
                IsChecked = false,
                Locked = false,
                Running = false,
                Visible = true
            };

        private static readonly CommandStatusQueryResultDefaults defaultStatusTree = 
            new CommandStatusQueryResultDefaults
            {
                AccessDenied = false,
                CommandName = String.Empty,
                Executable = false,
                IsChecked = false,
                Locked = false,
                Running = false,
                Visible = true
            };
        public static CommandStatusQueryResultDefaults DefaultStatusCommandBar
        {
            get
            {
                return defaultStatusCommandBar;
            }
        }
        public static CommandStatusQueryResultDefaults DefaultStatusTree
        {
            get
            {
                return defaultStatusTree;
            }
        }

        /// <summary>
        /// Static with a private setter, so only the constructors set it and every instance sees
        /// the same value.
        /// </summary>
        public static StatusAdapterSetupXml StatusAdapterSetup { get; private set; }

        #region IConfigurationSerializable Members

        object IConfigurationSerializable.GetConfigurationData()
        {
            return new ComponentInfoSetupXml();
        }
        #endregion
    }
}
