/*
 * A view that runs and closes for the job assigned to JobDefinition, and returns smart-part info
 * of the requested type.
 */
using Torderel.Framework.PresentationModel.SmartParts;
using System;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IPdfView
	{
		void Execute();
		void Close();
		ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
		IJobDefinition JobDefinition
		{
			get;
			set;
		}
	}
}
