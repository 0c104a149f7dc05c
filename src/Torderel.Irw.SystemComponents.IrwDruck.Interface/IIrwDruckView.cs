using System.Drawing.Imaging;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
  public delegate bool BeforePrintDelegate();
  public delegate void BeforePrintNowDelegate();
  public delegate void FinishedPrintNowDelegate();



  #region interface IIrwDruckView

  /// <summary>
  /// Page view: whole pages are added as object, and GetPage returns each page as a Metafile,
  /// counting from 0.
  /// </summary>
  public interface IIrwDruckView
  {
    #region Adds any page [public]

    /// <summary>
    /// Nimmt ganze Seite entgegen
    /// </summary>
    /// <param name="page">Seite</param>
    void Add(object page);

    #endregion

    #region Get Metafile of page [public][]

    /// <summary>
    /// Gibt einzelne Seiten als Metafile zurück
    /// </summary>
    /// <param name="nr">0 = erste Seite</param>
    /// <returns>Einzelnes MF</returns>
    Metafile GetPage(int nr);

    #endregion


    #region Properties [public]
    MarginsF PrintMargin { get; set; }
    #endregion

    #region Prepares the pages for displaying and printing [public]
    void Prepare4Pages();
    #endregion
  }

  #endregion



  #region interface IIrwDruckWorkitem

  /// <summary>
  /// IrwDruckWorkitemFinder searches the work item tree for this interface.
  /// </summary>
  public interface IIrwDruckWorkitem
  {
    #region Get Metafile of page [public][]

    /// <summary>
    /// Gibt einzelne Seiten als Metafile zurück
    /// </summary>
    /// <param name="nr">0 = erste Seite</param>
    /// <returns>Einzelnes MF</returns>
    Metafile GetPage(int nr);

    #endregion
  }
  #endregion
}
