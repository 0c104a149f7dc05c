/*
 * Preprocessing service: context and parameters in, an XML document inside a service result out.
 */
using Torderel.Irw.Kernel;
using System.Xml;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	public interface IIrwDruckPreprocessService
	{
		ServiceResultValueBase<XmlDocument> Process(Context context, IrwDruckPreprocessParams param);
	}
}
