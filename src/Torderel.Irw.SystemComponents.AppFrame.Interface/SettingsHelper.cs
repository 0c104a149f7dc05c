using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using JetBrains.Annotations;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
  /// <summary>
  /// set of static helper methods. Used to compress settings for ExtendedGrid.
  /// 
  /// But maybe they can be useful by somebody else one day..
  /// </summary>
  public static class SettingsHelper
  {
    #region ZipXmlSettingsData

    /// <summary>
    /// Prefix only. Any grid root name followed by a version suffix matches.
    /// </summary>
    private const string XmlDataToMatch = "<extendedGridSettings";
    /// <summary>
    /// A marker stored in place of the XML once the data is zipped. UnzipXmlSettingsData looks for
    /// exactly this string.
    /// </summary>
    private const string XmlZipInfo = "<ZIP />";

    /// <summary>
    /// Specialized zip method to compress settings for extended grids
    /// </summary>
    /// <param name="xmlData">xml to compress. For grids, must start with name of root xml returned by ExtendedGrid.GetGridSettings(), e.g.
    /// started with constant 'SettingsHelper.XmlDataToMatch'</param>
    /// <param name="zippedData">zipped data</param>
    /// <returns>True if successful. Sets generic zip-info in xmlData-parameter</returns>
    [ContractAnnotation("xmlData:null => halt", true)]
    public static bool ZipXmlSettingsData(ref string xmlData, out byte[] zippedData)
    {
      // Null input throws here. Empty input fails the prefix check and returns false.
      Guard.ArgumentNotNull(xmlData, "xmlData");

      // find out whether to zip; for grids, it must start with name of root xml returned by ExtendedGrid.GetGridSettings()
      // e.g. // '<extendedGridSettings6.1.02.37>'
      // in this case, only grid-version is checked, but not grid-name
      if (!xmlData.StartsWith(XmlDataToMatch))
      {
        // Data that is not grid XML is left unchanged in xmlData and is not compressed.
        zippedData = null;
        return false;
      }

      // data must be compressed
      using (MemoryStream finalStream = new MemoryStream())
      {
        // The writer and deflate stream must be disposed before ToArray. Disposing flushes the
        // last compressed block, and without it the bytes are truncated.
        using (DeflateStream compress = new DeflateStream(finalStream, CompressionMode.Compress))
        {
          // With Encoding.UTF8 the writer emits a byte order mark. The reader on unzip consumes
          // it, so the round-trip text matches.
          using (StreamWriter sw = new StreamWriter(compress, Encoding.UTF8))
          {
            sw.Write(xmlData);
          }
        }
        zippedData = finalStream.ToArray();
      }
      // The caller now holds only the marker. The real content is in zippedData, and both must be
      // stored together.
      xmlData = XmlZipInfo;
      return true;
    }

    #endregion

    #region UnzipXmlSettingsData

    /// <summary>
    /// Specialized unzip method for unzipping settings.
    /// </summary>
    /// <param name="xmlData">unzipped xml string</param>
    /// <param name="zippedData">zipped data</param>
    /// <returns>true if unzipping was necessary and successful</returns>
    [ContractAnnotation("xmlData:notnull => xmlData:notnull; xmlData:null, zippedData:notnull => xmlData:notnull", true)]
    public static bool UnzipXmlSettingsData(ref string xmlData, byte[] zippedData)
    {
      // Only null or the marker triggers unzipping. Any other text is taken to be already plain
      // XML and is returned unchanged.
      if (xmlData != null
        && xmlData != XmlZipInfo)
        return false;

      // Without bytes, xmlData stays as it was, which may be null or the marker.
      if (zippedData == null)
        return false;

      // data must be decompressed
      using (MemoryStream ms = new MemoryStream(zippedData))
      {
        // Corrupt bytes cause the decompression to throw. They are not caught here.
        using (DeflateStream decompress = new DeflateStream(ms, CompressionMode.Decompress))
        {
          using (StreamReader reader = new StreamReader(decompress, Encoding.UTF8))
          {
            xmlData = reader.ReadToEnd();
          }
        }
      }
      return true;
    }


  }
  #endregion

  /// <summary>
  /// gridAbsicht
  /// und aktueller gridModus, Daten können sich bei datenabhängiger Einstellung ändern
  /// </summary>
  public class GridModeSave
  {
    /// <summary>
    /// "absolut" eingestellter Grid Modus im Grid selbst, Settings
    /// </summary>
    public GridMode GridMode { get; set; }
    /// <summary>
    /// HeaderClickAction, komplett zwischenspeichern, bzw. im ExtendedGrid
    /// </summary>
    public GridHeaderClickAction HeaderClickAction { get; set; }
    /// <summary>
    /// FunktionsProvider für SimpleSearch, muss auch erhalten bleiben
    /// </summary>
    public ISimpleSearchProvider SimpleSearchProvider { get; set; }

  }
}
