/*
 * Configuration object built from a FunctionStructSetupXml: each entry of its FunctionInfos
 * becomes a FunctionInfoSetup in a list exposed to callers.
 */
using System.Collections.Generic;

using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    [ConfigurationSerializable(typeof(FunctionStructSetupXml))]
    internal sealed class FunctionStructSetup : IConfigurationSerializable
    {
        readonly List<FunctionInfoSetup> functionInfoSetups = new List<FunctionInfoSetup>();

        #region Constructors (2) 

        public FunctionStructSetup()
        {

        }
        /// <summary>
        /// Standard Konstruktor
        /// </summary>
        public FunctionStructSetup(object data)
        {
            Guard.ArgumentNotNull(data, "data");

            if (data != null)
            {
                var functionStructSetupXml = data as FunctionStructSetupXml;
                if (functionStructSetupXml != null && functionStructSetupXml.FunctionInfos != null)
                {
                    foreach (var functioninfoXml in functionStructSetupXml.FunctionInfos)
                    {
                        functionInfoSetups.Add(new FunctionInfoSetup(functioninfoXml));
                    }
                }
            }

        }
        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Returns the live list rather than a copy, so callers' changes affect this object.
        /// </summary>
        public List<FunctionInfoSetup> FunctionInfoSetups
        {
            get{return functionInfoSetups;}
        }
        #endregion Properties 

        #region Methods (1) 

        #region IConfigurationSerializable Members


        object IConfigurationSerializable.GetConfigurationData()
        {
            var functionStructSetupXml = new FunctionInfoSetupXml();

            return functionStructSetupXml;
        }

        #endregion

        #endregion Methods 
    }
}
