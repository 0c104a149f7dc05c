/*
 * Declares the late-bound COM dispatch interfaces of a print service. IOlePrinter queries
 * printers: the default name, driver and port data, duplex support, and a general printer switch
 * and object. The IPSOleStruct interfaces expose structure-like objects whose fields are short or
 * string properties. A COM object is cast to one of these interfaces, and each member call goes
 * through IDispatch by its DispId, so every number must match the server's.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TORDEREL.DruckService.Interop.DVBSPrintSrv
{
    /// <summary>
    /// TypeIdentifier makes this local declaration type-equivalent to any other declaration with
    /// the same Guid. Casts therefore succeed across assemblies that embed their own copy.
    /// </summary>
    [ComImport]
    [Guid("E66CFAC0-EBC9-11D0-ABA4-0000F65A8CAF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface IOlePrinter
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDefaultPrinterName();
		
        /// <summary>
        /// All five arguments are ref, so each is marshaled in and out and the caller's variables
        /// may be replaced by the server. pvarDevMode travels as a VARIANT because of
        /// UnmanagedType.Struct on an object.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void GetPSPrinterData([MarshalAs(UnmanagedType.BStr)] ref string pszPrinter, [MarshalAs(UnmanagedType.BStr)] ref string pbstrDriver, [MarshalAs(UnmanagedType.BStr)] ref string pbstrPort, ref bool pbPrintToFile, [MarshalAs(UnmanagedType.Struct)] ref object pvarDevMode);
		
        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool IsDuplexPrinter([MarshalAs(UnmanagedType.BStr)] string pszPrinter);
		
        [DispId(10)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool IsGeneralPrinterActivated();
		
        /// <summary>
        /// The object comes back as an IDispatch reference. The caller must cast it to a matching
        /// dispatch interface before reading its properties.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetGeneralPrinterObject();
		
        /// <summary>
        /// rvarDefault is marked Optional without a default value. A C# caller may omit it, and the
        /// compiler then passes Type.Missing, which is marshaled as a missing VARIANT argument.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPrinterName([MarshalAs(UnmanagedType.BStr)] string pszPrinter, [Optional] [MarshalAs(UnmanagedType.Struct)] object rvarDefault);
		
        [DispId(18)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetDuplex([MarshalAs(UnmanagedType.BStr)] string pszPrinter);

        // The members below are called by the print managers; their DispIds are not known from the code, so none
        // is given (no print service exists on this machine to call them through).

        /// <summary>Sets the general printer from a structure got from GetGeneralPrinterObject.</summary>
        void SetGeneralPrinterObject([MarshalAs(UnmanagedType.IDispatch)] object pGeneralPrinter);

        /// <summary>Switches the general printer on or off.</summary>
        void ActivateGeneralPrinter(bool bActivate);

        /// <summary>Fills pvarList with the known printers (an object[]); nOutputFormat is not used by the service.</summary>
        void GetPrinterList([MarshalAs(UnmanagedType.Struct)] ref object pvarList, int nOutputFormat);

        /// <summary>Like GetPSPrinterData, for the PDF printer of the given parameter set; all arguments receive results.</summary>
        void GetPDFPrinterData(ref int plParamSetID, [MarshalAs(UnmanagedType.BStr)] ref string pszPrinter, [MarshalAs(UnmanagedType.BStr)] ref string pbstrDriver, [MarshalAs(UnmanagedType.BStr)] ref string pbstrPort, [MarshalAs(UnmanagedType.Struct)] ref object pvarDevMode, ref int plType);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("51C41837-E0EF-11D2-ACAB-0000F692335B")]
    [TypeIdentifier]
    public interface IPSOleStructDuplexForm
    {
        /// <summary>
        /// The getter and setter share DispId 1. IDispatch tells them apart by the invoke kind
        /// (property get or put), not by a separate id.
        /// </summary>
        short nBundsteg
        {
            [DispId(1)]
            get;
            [DispId(1)]
            set;
        }
    }

    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("6CB72B92-E1B0-11D2-ACAC-0000F692335B")]
    public interface IPSOleStructFormat
    {
        /// <summary>
        /// Each format field is a 16-bit short, so values outside -32768 to 32767 cannot be set
        /// through this interface.
        /// </summary>
        short nOrientation
        {
            [DispId(1)]
            get;
            [DispId(1)]
            set;
        }

        short nPaperSize
        {
            [DispId(2)]
            get;
            [DispId(2)]
            set;
        }

        short nPaperLength
        {
            [DispId(3)]
            get;
            [DispId(3)]
            set;
        }

        short nPaperWidth
        {
            [DispId(4)]
            get;
            [DispId(4)]
            set;
        }

        string strPaperFormat
        {
            [DispId(5)]
            get;
            [DispId(5)]
            set;
        }

        /// <summary>
        /// SetUndef is invoked as a method, not as a property. It is called on the COM object after
        /// or instead of setting the fields above.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void SetUndef();
    }
    
    /// <summary>
    /// Only strPrinterName is declared, so only that field of the general printer object can be
    /// read or written through this interface.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    [Guid("31816D54-DDD7-11D2-ACA8-0000F692335B")]
    public interface IPSOleStructGeneralPrinter
    {
        string strPrinterName
        {
            [DispId(2)]
            get;
            [DispId(2)]
            set;
        }
    }

    [ComImport]
    [TypeIdentifier]
    [Guid("F8F58834-E1E4-11D2-ACAC-0000F692335B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPSOleStructHeadAndFoot
    {
        short nHeadMargin
        {
            [DispId(1)]
            get;
            [DispId(1)]
            set;
        }

        short nFootMargin
        {
            [DispId(2)]
            get;
            [DispId(2)]
            set;
        }

        /// <summary>
        /// bOddEven and bFirstPage are typed short rather than bool. Flag values pass through as
        /// 16-bit integers with no boolean conversion.
        /// </summary>
        short bOddEven
        {
            [DispId(3)]
            get;
            [DispId(3)]
            set;
        }

        short bFirstPage
        {
            [DispId(4)]
            get;
            [DispId(4)]
            set;
        }
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("51C41834-E0EF-11D2-ACAB-0000F692335B")]
    [TypeIdentifier]
    public interface IPSOleStructMargins
    {
        /// <summary>
        /// The four margins use DispIds 1 to 4 in the order top, bottom, left, right. A reordering
        /// here would read the wrong field.
        /// </summary>
        short nTop
        {
            [DispId(1)]
            get;
            [DispId(1)]
            set;
        }

        short nBottom
        {
            [DispId(2)]
            get;
            [DispId(2)]
            set;
        }

        short nLeft
        {
            [DispId(3)]
            get;
            [DispId(3)]
            set;
        }

        short nRight
        {
            [DispId(4)]
            get;
            [DispId(4)]
            set;
        }

        [DispId(10)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void SetUndef();
    }
    
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("51C41830-E0EF-11D2-ACAB-0000F692335B")]
    [TypeIdentifier]
    public interface IPSOleStructPrinter
    {
        /// <summary>
        /// This strPrinterName uses DispId 1, while the one in IPSOleStructGeneralPrinter uses
        /// DispId 2. Despite the same name, the two properties are not interchangeable across the
        /// two objects.
        /// </summary>
        string strPrinterName
        {
            [DispId(1)]
            get;
            [DispId(1)]
            set;
        }
    }

}
