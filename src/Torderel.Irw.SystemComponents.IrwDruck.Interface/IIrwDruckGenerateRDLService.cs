/*
 * Service that turns a context and preprocess parameters into an XML document inside a service
 * result.
 */
using Torderel.Irw.Kernel;
using System.Xml;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	public interface IIrwDruckGenerateRdlService
	{
		ServiceResultValueBase<XmlDocument> Process(Context context, IrwDruckPreprocessParams param);
	}
}
