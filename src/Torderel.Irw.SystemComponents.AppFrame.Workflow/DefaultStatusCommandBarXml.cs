/*
 * XML-serializable default status of a command bar entry, stored as attributes on a
 * defaultStatusCommandBar root element.
 */
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	[XmlSerializerAssemblyAttribute]
	[XmlRoot("defaultStatusCommandBar")]
	[System.Serializable]
	public sealed class DefaultStatusCommandBarXml
	{
		#region Properties (7)

		[XmlAttribute("accessDenied")]
        public bool AccessDenied { get; set; }


        [XmlAttribute("commandName")]
        public string CommandName { get; set; }


        [XmlAttribute("executable")]
        public bool Executable { get; set; }


        [XmlAttribute("isChecked")]
        public bool IsChecked { get; set; }


        [XmlAttribute("locked")]
        public bool Locked { get; set; }


        [XmlAttribute("running")]
        public bool Running { get; set; }


        [XmlAttribute("visible")]
        public bool Visible { get; set; }

		#endregion Properties 


		#region Constructors (1) 

		/// <summary>
		/// XmlSerializer calls this constructor before reading attributes, so missing attributes
		/// keep these defaults: all flags false and an empty command name, except Visible, which is
		/// true.
		/// </summary>
		public DefaultStatusCommandBarXml()
		{
			AccessDenied = false;
			CommandName = string.Empty;
			Executable = false;
			IsChecked = false;
			Locked = false;
			Running = false;
			Visible = true;
        }

        #endregion Constructors 
    }
}
