/*
 * Wraps the user32 caret functions in static helpers that throw Win32Exception on failure.
 * Creating, destroying, positioning and visibility go through Mono's WinForms driver by reflection
 * when that driver type loads. Because Windows keeps one caret per thread, a caret must be created
 * before showing, hiding or moving it does anything, and the Mono path keeps the last created
 * window in shared static state. The Caret class keeps one window's desired visibility, size and
 * location, creates the native caret lazily, recreates it when the size changes and destroys it on
 * dispose. A separate helper asks GDI for per-character caret positions of a string.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Only some members try OnMono first; CreateCaretBitmap, CreateCaretGrey, GetCaretPos, the
    /// parameterless HideCaret and ShowCaret, and GetCaretPostions go straight to native code.
    /// </summary>
    internal class CaretApi
    {
        #region Caret

        /// <summary>Mono's WinForms driver, which keeps the caret where there is no user32 (null on Windows).</summary>
        private static readonly Type MonoDriver = Type.GetType("System.Windows.Forms.XplatUI, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");

        /// <summary>The window of the caret created last through Mono's driver.</summary>
        private static IntPtr monoCaretWindow;

        /// <summary>Under Mono, calls the driver's caret function of that name and returns true.</summary>
        private static bool OnMono(string name, params object[] args)
        {
            // A null driver means the type could not be loaded, so the caller falls back to its
            // user32 call.
            if (MonoDriver == null)
            {
                return false;
            }

            // The method is looked up as static and non-public on every call, and args are passed
            // in order, so their count and types must match the driver's signature.
            MonoDriver.GetMethod(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, args);
            return true;
        }

        [DllImport("user32.dll", SetLastError = true, EntryPoint = "DestroyCaret")]
        static extern int DestroyCaretApi();

        #region CreateCaret

        [DllImport("user32.dll", SetLastError = true, EntryPoint = "CreateCaret")]
        static extern int CreateCaretApi(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);

        public static void CreateCaretBitmap(IntPtr winHandle, IntPtr hBitmap)
        {
            // User32 ignores width and height when a real bitmap handle is given, so the bitmap's
            // own dimensions size the caret.
            int bSuccess = CreateCaretApi(winHandle, hBitmap, 0, 0);

            if (bSuccess == 0)
            {
                // The import sets SetLastError, so GetLastWin32Error reports why user32 returned
                // zero.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

        }

        public static void CreateCaretSolid(IntPtr winHandle, int width, int height)
        {
            if (OnMono("CreateCaret", winHandle, width, height))
            {
                // Remembered so DestroyCaret and SetCaretPos, which take no window, can pass it to
                // the driver.
                monoCaretWindow = winHandle;
                return;
            }

            // A zero bitmap handle asks for a solid block of width by height pixels.
            int bSuccess = CreateCaretApi(winHandle, IntPtr.Zero, width, height);

            if (bSuccess == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

        }

        public static void CreateCaretGrey(IntPtr winHandle, int width, int height)
        {
            // A bitmap value of 1 asks user32 for a gray caret instead of a solid one.
            int bSuccess = CreateCaretApi(winHandle, (IntPtr)1, width, height);

            if (bSuccess == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

        }

        #endregion CreateCaret

        #region DestroyCaret

        public static void DestroyCaret()
        {
            // Uses the window stored by CreateCaretSolid; the field is not cleared afterwards.
            if (OnMono("DestroyCaret", monoCaretWindow))
            {
                return;
            }

            int bSuccess = DestroyCaretApi();

            if (bSuccess == 0)
            {

                throw new Win32Exception(Marshal.GetLastWin32Error());

            }

        }

        #endregion DestroyCaret

        #region GetCaretPos

        [DllImport("user32.dll", SetLastError = true, EntryPoint = "GetCaretPos")]
        static extern int GetCaretPosApi(out Point lpPoint);

        public static Point GetCaretPos()
        {
            Point p = new Point();

            // The out parameter overwrites p; the point is in client coordinates of the caret's
            // window.
            int bSuccess = GetCaretPosApi(out p);

            if (bSuccess == 0)
            {

                throw new Win32Exception(Marshal.GetLastWin32Error());

            }

            return p;

        }

        #endregion GetCaretPos

        #region HideCaret

        [DllImport("user32.dll", SetLastError = true, EntryPoint = "HideCaret")]
        static extern int HideCaretApi(IntPtr hWnd);

        public static void HideCaret()
        {

            // With a zero handle, user32 searches the current task for the window that owns the
            // caret.
            int bSuccess = HideCaretApi(IntPtr.Zero);

            if (bSuccess == 0)
            {

                throw new Win32Exception(Marshal.GetLastWin32Error());

            }

        }

        public static void HideCaret(IntPtr winHandle)
        {
            // The driver's CaretVisible takes the window and a flag; false hides.
            if (OnMono("CaretVisible", winHandle, false))
            {
                return;
            }

            int bSuccess = HideCaretApi(winHandle);

            if (bSuccess == 0)
            {

                throw new Win32Exception(Marshal.GetLastWin32Error());

            }
        }
        #endregion HideCaret

        #region SetCaretPos

        [DllImport("user32.dll", SetLastError = true, EntryPoint = "SetCaretPos")]
        static extern int SetCaretPosApi(int X, int Y);

        public static void SetCaretPos(int X, int Y)
        {
            // Packs the coordinates so both overloads share the Mono branch and the change check.
            SetCaretPos(new Point(X, Y));
        }

        public static void SetCaretPos(Point p)
        {
            if (OnMono("SetCaretPos", monoCaretWindow, p.X, p.Y))
            {
                return;
            }

            // The current position is read first and its result ignored; SetCaretPosApi runs only
            // when the target differs, so setting (10, 4) twice makes no second native call.
            Point ptOld;
            GetCaretPosApi(out ptOld);
            if (ptOld != p)
            {
                int bSuccess = SetCaretPosApi(p.X, p.Y);
                if (bSuccess == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
        }

        #endregion SetCaretPos

        #region ShowCaret

        [DllImport("user32.dll", SetLastError = true, EntryPoint = "ShowCaret")]

        static extern int ShowCaretApi(IntPtr hWnd);

        public static void ShowCaret()
        {

            // As in HideCaret(), a zero handle makes user32 find the caret's owner window itself.
            int bSuccess = ShowCaretApi(IntPtr.Zero);

            if (bSuccess == 0)
            {

                throw new Win32Exception(Marshal.GetLastWin32Error());

            }

        }

        public static void ShowCaret(IntPtr winHandle)
        {
            // True shows the caret through the same driver call that HideCaret uses with false.
            if (OnMono("CaretVisible", winHandle, true))
            {
                return;
            }

            int bSuccess = ShowCaretApi(winHandle);

            if (bSuccess == 0)
            {

                throw new Win32Exception(Marshal.GetLastWin32Error());

            }

        }
        #endregion ShowCaret


        #region GetCaretPostions
        /// <summary>
        /// Selects the font into the device context and has GetCharacterPlacement fill one caret
        /// position per UTF-16 char of str, returning that array; "abc" yields three ints.
        /// </summary>
        public static int[] GetCaretPostions(Graphics gr, Font font, string str)
        {
            // While the HDC is held, gr cannot be used for drawing until ReleaseHdc.
            IntPtr hDC = gr.GetHdc();

            IntPtr hFont = font.ToHfont();
            IntPtr oldFont = SelectObject(hDC, hFont);

            int nLen = str.Length;
            int[] arrOrder = new int[nLen];
            int[] arrDx = new int[nLen];
            int[] arrCaretPos = new int[nLen];
            byte[] arrClasses = new byte[nLen];
            short[] arrGlyphs = new short[nLen];

            // Pinned so GDI can write through the raw addresses stored in GCP_RESULTS without the
            // garbage collector moving the arrays; every handle is freed in finally.
            GCHandle hOrder = GCHandle.Alloc(arrOrder, GCHandleType.Pinned);
            GCHandle hDx = GCHandle.Alloc(arrDx, GCHandleType.Pinned);
            GCHandle hCaretPos = GCHandle.Alloc(arrCaretPos, GCHandleType.Pinned);
            GCHandle hClasses = GCHandle.Alloc(arrClasses, GCHandleType.Pinned);
            GCHandle hGlyphs = GCHandle.Alloc(arrGlyphs, GCHandleType.Pinned);
            try
            {
                GCP_RESULTS results = new GCP_RESULTS();
                results.StructSize = Marshal.SizeOf(typeof(GCP_RESULTS));
                results.OutString = new string('\0', nLen + 2);        //2 for null termination
                results.Order = hOrder.AddrOfPinnedObject();
                results.Dx = hDx.AddrOfPinnedObject();
                results.CaretPos = hCaretPos.AddrOfPinnedObject();
                results.Class = hClasses.AddrOfPinnedObject();
                results.Glyphs = hGlyphs.AddrOfPinnedObject();
                // Tells GDI that each output buffer holds nLen entries.
                results.GlyphCount = nLen;
                results.MaxFit = 0;

                // Only glyph shaping is requested; no reordering, kerning or justification.
                GCPFlags flags = GCPFlags.GCP_GLYPHSHAPE;
                uint dwRet = GetCharacterPlacement(hDC, str, nLen, 0, ref results, (uint)flags);
                // Zero is the failure value; otherwise the packed width and height returned are
                // not used.
                if (dwRet == 0)
                {
                    throw new Exception(
                        string.Format(@"GeCharacterPlacement Error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                hOrder.Free();
                hDx.Free();
                hCaretPos.Free();
                hClasses.Free();
                hGlyphs.Free();
            }

            SelectObject(hDC, oldFont);
            DeleteObject(hFont);
            gr.ReleaseHdc();

            return arrCaretPos;
        }

        /// <summary>
        /// Sequential layout matches the native GCP_RESULTS; StructSize must hold its marshaled
        /// size, as set before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct GCP_RESULTS
        {
            public int StructSize;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string OutString;
            public IntPtr Order;
            public IntPtr Dx;
            public IntPtr CaretPos;
            public IntPtr Class;
            public IntPtr Glyphs;
            public int GlyphCount;
            public int MaxFit;
        }

        /// <summary>
        /// Windows GCP_ flag values; only GCP_GLYPHSHAPE is passed here.
        /// </summary>
        [Flags]
        public enum GCPFlags : uint
        {
            GCP_DBCS = 0x0001,
            GCP_REORDER = 0x0002,
            GCP_USEKERNING = 0x0008,
            GCP_GLYPHSHAPE = 0x0010,

            GCP_LIGATE = 0x0020,
            GCP_DIACRITIC = 0x0100,
            GCP_KASHIDA = 0x0400,
            GCP_ERROR = 0x8000,
            GCP_JUSTIFY = 0x00010000,

            GCP_CLASSIN = 0x00080000,
            GCP_MAXEXTENT = 0x00100000,
            GCP_JUSTIFYIN = 0x00200000,
            GCP_DISPLAYZWG = 0x00400000,
            GCP_SYMSWAPOFF = 0x00800000,
            GCP_NUMERICOVERRIDE = 0x01000000,
            GCP_NEUTRALOVERRIDE = 0x02000000,
            GCP_NUMERICSLATIN = 0x04000000,
            GCP_NUMERICSLOCAL = 0x08000000,

        }

        /// <summary>
        /// Bound to the wide-char entry so the string marshals as UTF-16 and nCount counts chars.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetCharacterPlacementW")]
        private static extern uint GetCharacterPlacement(
            IntPtr hdc,                           // DC with font selected
            [MarshalAs(UnmanagedType.LPWStr)]     // for Unicode functions
            string lpString,                // string to process
            int nCount,                     // number of characters in string
            int nMaxExtent,                 // maximum extent for output
            ref GCP_RESULTS lpResults,      // output buffer
            uint dwFlags                    // process control flags
        );

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        #endregion // GetCaretPostions

        #endregion Caret
    }

    public partial class Caret : IDisposable
    {
        #region Constructor
        /// <summary>
        /// Only stores the window; no native caret exists until Visible becomes true or Size
        /// changes.
        /// </summary>
        public Caret(IWin32Window win)
        {
            m_Win = win;
        }
        #endregion Constructor

        #region Properties

        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                // Assigning the current value does nothing and does not call OnVisibleChanged.
                if (m_Visible != value)
                {
                    m_Visible = value;
                    if (value)
                    {
                        // Creation comes first because show and position need an existing caret;
                        // CreateCaret builds the caret only once, so later calls just show it and
                        // move it.
                        CreateCaret();
                        CaretApi.ShowCaret(m_Win.Handle);
                        CaretApi.SetCaretPos(m_Location);

                    }
                    else
                    {
                        // Hiding keeps the caret created, so showing it again reuses it at its
                        // current size.
                        if (m_bCreated)
                            CaretApi.HideCaret(m_Win.Handle);
                    }

                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        public System.Drawing.Size Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                // Changing from 1x16 to 2x16 destroys the old caret and creates a 2x16 one at
                // m_Location, shown again only if Visible; assigning the same size does nothing.
                if (m_Size != value)
                {
                    m_Size = value;

                    // Recreate the caret with the new size.
                    Recreate();
                }
            }
        }

        public System.Drawing.Point Location
        {
            get
            {
                return m_Location;
            }

            set
            {
                if (value != m_Location)
                {
                    m_Location = value;
                    try
                    {
                        // Before creation only the field changes; CreateCaret applies it later.
                        if (m_bCreated)
                        {
                            CaretApi.SetCaretPos(m_Location);
                        }
                    }
                    catch (Exception)
                    {
                        // I don't know why, but caret position somtimes cannot be setup (GetLastError has "1400 - Kein gültiges Fensterhandle")
                    }
                }
            }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Guarded by m_bCreated so repeated Visible toggles do not create a second caret; the flag
        /// is set only after both calls succeed, so a throw leaves it false.
        /// </summary>
        private void CreateCaret()
        {
            if (!m_bCreated)
            {
                CaretApi.CreateCaretSolid(m_Win.Handle, m_Size.Width, m_Size.Height);
                CaretApi.SetCaretPos(m_Location);
                m_bCreated = true;
            }
        }

        private void Recreate()
        {
            try
            {
                // Destroy the current (zero width?) caret, and create a fresh one
                // with the correct width.
                Destroy();
                CreateCaret();
                // A newly created caret starts hidden, so it is shown only when Visible is true;
                // errors are swallowed, leaving m_bCreated false if creation failed.
                if (m_Visible)
                    CaretApi.ShowCaret(m_Win.Handle);
            }
            catch (Exception)
            {
            }
        }

        private void Destroy()
        {
            try
            {
                if (m_bCreated)
                {
                    CaretApi.HideCaret(m_Win.Handle);
                    CaretApi.DestroyCaret();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared even when a call throws, so the next CreateCaret builds a new caret.
                m_bCreated = false;
            }
        }
        #endregion Private Methods

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                Destroy();
            }
            catch (Exception)
            {
            }

            m_Win = null;
            m_bCreated = false;
        }
        #endregion IDisposable Members

        #region variables
        private IWin32Window m_Win;
        /// <summary>
        /// True only between a successful CreateCaret and Destroy; it gates every native call that
        /// needs an existing caret.
        /// </summary>
        private bool m_bCreated;

        // desired properties
        private bool m_Visible;
        /// <summary>
        /// Stays 0 by 0 until set; user32 then uses the system window border width for zero
        /// dimensions.
        /// </summary>
        private Size m_Size;
        /// <summary>
        /// Kept while no caret exists so a later creation restores it.
        /// </summary>
        private Point m_Location;
        
        #endregion variables
    }
}
