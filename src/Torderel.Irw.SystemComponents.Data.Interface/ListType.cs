namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Types of list the DataObjectList/SmartList classes instantiate.
    /// </summary>
    public enum ListType
    {
        /// <summary>
        /// UI-Control does not work with lists - nothing defined at all.
        /// </summary>
        Undefined,

        /// <summary>
        /// Trivial DataObjectList
        /// </summary>
        DataObjectList,

        /// <summary>
        /// Trivial SmartList
        /// </summary>
        SmartList,

        /// <summary>
        /// DataObjectList computing data on demand
        /// </summary>
        VirtualDataObjectList,

        /// <summary>
        /// SmartList computing data on demand
        /// </summary>
        VirtualSmartList,

        /// <summary>
        /// The list type the caller asks for (IBaseList) decides
        /// </summary>
        BaseList
    }
}
