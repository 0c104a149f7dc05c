/*
 * An RTF view that runs for its JobDefinition, passes text back through the ref meldung, and
 * returns smart-part info.
 */
using Torderel.Framework.PresentationModel.SmartParts;
using System;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IRtfView
	{
		void Execute(ref string meldung);
		ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
		IJobDefinition JobDefinition
		{
			get;
			set;
		}
	}
}
