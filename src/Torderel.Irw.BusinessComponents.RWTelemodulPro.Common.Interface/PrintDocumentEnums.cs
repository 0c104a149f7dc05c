namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Page orientation of a print document, with the values of the printer settings
    /// (DEVMODE: 1 portrait, 2 landscape).
    /// </summary>
    public enum Orientation : short
    {
        Hochformat = 1,
        Querformat = 2
    }

    /// <summary>
    /// Target format of an export through the print service (ExportStruct.nExportType).
    /// </summary>
    public enum ExportTypes
    {
        psEXPORT_TYPE_ORIGINAL = 0,
        psEXPORT_TYPE_PDF = 1,
        psEXPORT_TYPE_TIFF = 2
    }
}
