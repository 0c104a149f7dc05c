/*
 * Declares a COM-visible, IUnknown-based interface of four methods keyed by an integer job id:
 * StartJob and EndJob take only the id, while Format and Variable return strings.
 */
using System;



using System.Runtime.InteropServices;


namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalInterface
{
    ///<summary>Methoden von Crystal</summary>
    [Guid("47E6A850-6899-4113-B754-07A645101057")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICrystalInterface
    {
        string Format(int jobid, object value, object deid);
        string Variable(int jobid, string guid, string str);
        void StartJob(int jobid);

        void EndJob(int jobid);
    }
}
