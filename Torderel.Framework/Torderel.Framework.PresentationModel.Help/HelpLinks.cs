using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;

namespace Torderel.Framework.PresentationModel.Help
{
    /// <summary>
    /// What a compiled HTML help file shows (the names of <see cref="HelpNavigator"/>).
    /// </summary>
    public enum ContextHelpCommand
    {
        /// <summary>A topic.</summary>
        Topic,

        /// <summary>The table of contents.</summary>
        TableOfContents,

        /// <summary>The index.</summary>
        Index,

        /// <summary>The search page.</summary>
        Find,

        /// <summary>The index entry of a keyword.</summary>
        KeywordIndex,

        /// <summary>A topic by its number.</summary>
        TopicId,
    }

    /// <summary>
    /// The common part of the help links: key, presentation, parameters and value.
    /// </summary>
    public abstract class HelpLinkBase : IHelpLink
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        protected HelpLinkBase(string key)
        {
            this.Key = key;
            this.CustomParameters = new Dictionary<string, object>();
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string PresentationRef { get; set; }

        /// <inheritdoc />
        public string BasePresentationRef { get; set; }

        /// <inheritdoc />
        public Type HelpLinkType
        {
            get { return this.GetType(); }
        }

        /// <inheritdoc />
        public IDictionary<string, object> CustomParameters { get; private set; }

        /// <inheritdoc />
        public string Value { get; set; }

        /// <inheritdoc />
        public abstract void Execute(HelpObjectInfo helpObjectInfo);

        /// <summary>Gets a parameter as text, or an empty text.</summary>
        protected string Parameter(string name)
        {
            object value;
            return this.CustomParameters.TryGetValue(name, out value) && value != null ? value.ToString() : string.Empty;
        }

        /// <summary>Starts a program or opens a document or address with the shell.</summary>
        protected static void Start(string fileName, string arguments)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                Process.Start(new ProcessStartInfo(fileName, arguments ?? string.Empty) { UseShellExecute = true });
            }
        }
    }

    /// <summary>
    /// A link to a topic of a compiled HTML help file ("helpNamespace"), or to an address when there is no help file.
    /// </summary>
    [TypeCatalogEntry("Torderel.Framework.PresentationModel.Help.HelpLinkHtmlHelp")]
    public class HelpLinkHtmlHelp : HelpLinkBase
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpLinkHtmlHelp(string key)
            : base(key)
        {
        }

        /// <inheritdoc />
        public override void Execute(HelpObjectInfo helpObjectInfo)
        {
            var parent = helpObjectInfo == null ? null : helpObjectInfo.HelpObject as Control;
            string helpNamespace = this.Parameter("helpNamespace");
            string topic = string.IsNullOrEmpty(this.Parameter("helpKey")) ? this.Value : this.Parameter("helpKey");
            if (!string.IsNullOrEmpty(helpNamespace))
            {
                HelpNavigator navigator;
                if (!Enum.TryParse(this.Parameter("helpCommand"), out navigator))
                {
                    navigator = HelpNavigator.Topic;
                }

                System.Windows.Forms.Help.ShowHelp(parent, helpNamespace, navigator, topic);
            }
            else if (!string.IsNullOrEmpty(topic))
            {
                System.Windows.Forms.Help.ShowHelp(parent, topic);
            }
        }
    }

    /// <summary>
    /// A link to an internet address ("url").
    /// </summary>
    [TypeCatalogEntry("Torderel.Framework.PresentationModel.Help.HelpLinkUrl")]
    public class HelpLinkUrl : HelpLinkBase
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpLinkUrl(string key)
            : base(key)
        {
        }

        /// <inheritdoc />
        public override void Execute(HelpObjectInfo helpObjectInfo)
        {
            Start(string.IsNullOrEmpty(this.Parameter("url")) ? this.Value : this.Parameter("url"), null);
        }
    }

    /// <summary>
    /// A link that starts a program ("directory", "file", "parameters").
    /// </summary>
    [TypeCatalogEntry("Torderel.Framework.PresentationModel.Help.HelpLinkExternProgram")]
    public class HelpLinkExternProgram : HelpLinkBase
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpLinkExternProgram(string key)
            : base(key)
        {
        }

        /// <inheritdoc />
        public override void Execute(HelpObjectInfo helpObjectInfo)
        {
            string file = this.Parameter("file");
            string directory = this.Parameter("directory");
            Start(string.IsNullOrEmpty(directory) || string.IsNullOrEmpty(file) ? file : Path.Combine(directory, file), this.Parameter("parameters"));
        }
    }

    /// <summary>
    /// A link to a document of the legal information service, opened with the shell ("parameters": its address).
    /// </summary>
    [TypeCatalogEntry("Torderel.Framework.PresentationModel.Help.HelpLinkLexInform")]
    public class HelpLinkLexInform : HelpLinkBase
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpLinkLexInform(string key)
            : base(key)
        {
        }

        /// <inheritdoc />
        public override void Execute(HelpObjectInfo helpObjectInfo)
        {
            Start(string.IsNullOrEmpty(this.Parameter("parameters")) ? this.Value : this.Parameter("parameters"), null);
        }
    }

    /// <summary>
    /// A link that runs an action of the application ("actionRef": the action key).
    /// </summary>
    [TypeCatalogEntry("Torderel.Framework.PresentationModel.Help.HelpLinkAction")]
    public class HelpLinkAction : HelpLinkBase
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpLinkAction(string key)
            : base(key)
        {
        }

        /// <summary>Gets or sets the action manager that runs the action (set by the help manager).</summary>
        public IActionManager ActionManager { get; set; }

        /// <inheritdoc />
        public override void Execute(HelpObjectInfo helpObjectInfo)
        {
            string actionKey = string.IsNullOrEmpty(this.Parameter("actionRef")) ? this.Value : this.Parameter("actionRef");
            IAction action = this.ActionManager == null || string.IsNullOrEmpty(actionKey) ? null : this.ActionManager.GetAction(actionKey);
            if (action == null)
            {
                throw new InvalidOperationException("The help link " + this.Key + " names no known action ('" + actionKey + "').");
            }

            action.Execute();
        }
    }
}
