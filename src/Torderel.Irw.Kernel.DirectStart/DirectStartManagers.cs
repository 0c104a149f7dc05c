using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using Torderel.Framework.DirectStart;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.Kernel.ProgramLink;

namespace Torderel.Irw.Kernel.DirectStart
{
    /// <summary>
    /// A server class of this program that clients can start directly: one entry of the program's
    /// "directStartConfiguration" section. It is active when configured and started externally when COM started the
    /// program to serve it (embedding or automation).
    /// </summary>
    public class DirectStartHandler : IDirectStartHandler
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// Initializes a new instance for the server class with the ProgID and class id.
        /// </summary>
        public DirectStartHandler(string serverProgId, Guid serverClassId)
        {
            this.parameters["serverProgId"] = serverProgId;
            this.parameters["serverClassId"] = serverClassId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        /// <inheritdoc/>
        public bool IsActive
        {
            get { return true; }
        }

        /// <inheritdoc/>
        public bool StartedExternally
        {
            get { return ProgramLinkClassFactory.TheStartMode == ProgramLinkClassFactory.StartMode.RunEmbedded; }
        }

        /// <inheritdoc/>
        public IDictionary<string, object> Parameters
        {
            get { return this.parameters; }
        }
    }

    /// <summary>
    /// The server side of direct starts: a handler per server class of the program's "directStartConfiguration"
    /// section (none when the program has no such section), keyed by its application profile.
    /// </summary>
    [Service(typeof(IDirectStartServerManager))]
    public class DirectStartServerManager : IDirectStartServerManager
    {
        private readonly Dictionary<string, IDirectStartHandler> handlers = new Dictionary<string, IDirectStartHandler>();

        /// <summary>
        /// Initializes a new instance from the program's configuration.
        /// </summary>
        public DirectStartServerManager()
        {
            var section = ConfigurationManager.GetSection("directStartConfiguration") as DirectStartSection;
            if (section != null)
            {
                foreach (DirectStartConfigurationElement element in section.DirectStartCollection)
                {
                    this.handlers[element.AppProfileAttrib] = new DirectStartHandler(element.ProgIdAttrib, element.ClsidAttrib);
                }
            }
        }

        /// <inheritdoc/>
        public IDictionary<string, IDirectStartHandler> DirectStartHandlers
        {
            get { return this.handlers; }
        }
    }

    /// <summary>
    /// The client side of direct starts: starts the target program (its ProgID or class id) through the program
    /// link and hands it the classifier parts as start values (each part key is the data id, the value a string,
    /// a number or a short). The links are kept by target until the target closes.
    /// </summary>
    [Service(typeof(IDirectStartClientManager))]
    public class DirectStartClientManager : IDirectStartClientManager
    {
        private readonly Dictionary<string, LinkedProgram> linkedPrograms = new Dictionary<string, LinkedProgram>();

        /// <inheritdoc/>
        public void StartDirectStartCandidate(string targetId, DirectStartClassifier classifier)
        {
            if (string.IsNullOrEmpty(targetId))
            {
                throw new ArgumentException("The target of a direct start is missing.", "targetId");
            }

            var dataProvider = new ProgramLink.DataProvider();
            if (classifier != null)
            {
                foreach (KeyValuePair<string, object> part in classifier.ClassifierParts)
                {
                    int id = int.Parse(part.Key, CultureInfo.InvariantCulture);
                    if (part.Value is short)
                    {
                        dataProvider.SetOBSHORT(id, (short)part.Value);
                    }
                    else if (part.Value is int)
                    {
                        dataProvider.SetOBLONG(id, (int)part.Value);
                    }
                    else
                    {
                        dataProvider.SetOBBSTR(id, Convert.ToString(part.Value, CultureInfo.InvariantCulture));
                    }
                }
            }

            var program = new LinkedProgram(dataProvider, (sender, e) => this.linkedPrograms.Remove(targetId));
            Guid classId;
            if (Guid.TryParse(targetId, out classId))
            {
                program.Clsid = classId;
            }
            else
            {
                program.Progid = targetId;
            }

            program.CreateConnection();
            this.linkedPrograms[targetId] = program;
        }
    }
}
