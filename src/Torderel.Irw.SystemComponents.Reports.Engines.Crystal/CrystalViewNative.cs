namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
    /// <summary>
    /// The relations of the Win32 GetWindow call that the Crystal view walks to reach its inner
    /// preview control.
    /// </summary>
    internal enum GWCmd
    {
        /// <summary>
        /// The window that is lowest in the Z order among its siblings.
        /// </summary>
        GW_HWNDLAST = 1,

        /// <summary>
        /// The child window at the top of the Z order.
        /// </summary>
        GW_CHILD = 5
    }

    /// <summary>
    /// The paper orientation of a print document (the print service's paper format values:
    /// 1 portrait, 2 landscape as in MD.ORIENTATION_LANDSCAPE).
    /// </summary>
    internal enum ReportOrientation
    {
        /// <summary>
        /// Portrait.
        /// </summary>
        Portrait = 1
    }
}
