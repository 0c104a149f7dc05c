/*
 * Declares converters that turn Word files, RTF strings and bitmap streams into RDL text, and RTF
 * into plain text or HTML, together with a Load step.
 */
using System;
using System.Xml.XPath;
using System.IO;


using Aspose.Words.Drawing;

using Torderel.Irw.SystemComponents.IrwDruck.RDL;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
	public interface IConverterBase
	{
		void Load();
		string WordFileToRdlAsImage(string filename, GraphicFormat graphicFormat, int dpi, PaddingF position);
		void DoWordDokumentAnpassen(string filename, XPathNavigator xNav);
		string FileToRdl(string filename);

		string StringToRdl(string rtfWordString);
		string RtfStringToText(string rtfString, bool withCRLF = true);
		string RtfStringToHtml(string rtfString);

		string MergeRtfAndBmpToRDL(string rtfText, Stream bmp);
	}

	/// <summary>
	/// Internal page dimensions: a 210 by 297 pair with no stated unit, and a pair stated in
	/// points, 595 by 842.
	/// </summary>
	internal static class PageConstants
	{
		public const int Width = 210;
		public const int Height = 297;
		public const int WidthInPoints = 595;
		public const int HeightInPoints = 842;
	}
}
