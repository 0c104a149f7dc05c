/*
 * Holds one entry's display text, name, sub type and list of standard RdlBaustein items. ToString
 * returns the display text, so a list or combo box that holds these objects shows that text.
 */
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
 
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV
{
	internal class BausteinDetailsStandardHelper
	{
		public BausteinDetailsStandardHelper(string displayText, string name, string subTyp, List<RdlBaustein> standardBausteine)
		{
			this.DisplayText = displayText;
			this.Name = name;
			this.SubTyp = subTyp;
			this.StandardBausteine = standardBausteine;
		}
 
		public string DisplayText { get; set; }
 
		public string Name { get; set; }
 
		public List<RdlBaustein> StandardBausteine { get; set; }
 
		public string SubTyp { get; set; }
 
		public override string ToString()
		{
			return DisplayText;
		}
	}
}
