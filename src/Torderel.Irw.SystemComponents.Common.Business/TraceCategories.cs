namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Trace categories are used to hierachie the trace message, e.g. for the central logging.
    /// Use Tracer.Error/Debug/Warning(TraceCategories.Default, ...) to trace errors/debugs
    /// or warnings.
    /// 
    /// Example:
    /// <br/>
    /// try<br/>
    /// {<br/>
    /// &nbsp;&nbsp;...<br/>
    /// }<br/>
    /// catch(Exception ex)<br/>
    /// {<br/>
    /// &nbsp;&nbsp;Torderel.TraceWrapper.Tracer.Error(TraceCategories.Default, ex);<br/>
    /// &nbsp;&nbsp;throw;	<br/>
    /// }<br/>
    /// </summary>
    internal class TraceCategories {
        /// <summary>
        /// Default
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
    
        /// <summary>
        /// VirtualReader
        /// </summary>
        public static string VirtualReader = Default + ".VirtualReader";
    }
}
