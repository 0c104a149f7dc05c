/*
 * Keeps one shared set of layout values for property panels, created with defaults on the first
 * Get and replaceable through Load from XML; Save turns an instance back into XML with
 * XmlSerializer. Scale converts pixel values designed for 96 DPI to the current screen DPI and
 * font scaling.
 */
using System;
using Torderel.Irw.SystemComponents.Reports.Interface;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    /// <summary>
    /// Names the assembly in which XmlSerializer looks for pregenerated serialization code for this
    /// type.
    /// </summary>
    [XmlSerializerAssembly(AssemblyName = "Torderel.Irw.SystemComponents.Reports.Presentation")]
    public class UIStdSettings
    {
        /// <summary>
        /// Shared instance returned by Get; null until Get or a successful Load sets it.
        /// </summary>
        static UIStdSettings m_UIStdSettings = null;

        private UIStdSettings()
        {
            GroupboxPadding = new Padding(5);
            GroupboxMargin = new Padding(0);
            LabelTopMargin = new Padding(5, 5, 5, 0);
            LabelLeftMargin = new Padding(5, 0, 0, 0);
            ControlMargin = new Padding(5, 5, 5, 2);
            PropertyFlowDirection = FlowDirection.TopDown;
            LabelPositionTop = true;
            GroupFlowDirection = FlowDirection.TopDown;
            WrapContents = true;
            GroupType = GroupType.LeftExplorer;
            // Only the widths are scaled; the heights 10 and 10000 stay in raw pixels, and
            // WrapInnerContents is not set, so it keeps its default false.
            MinSize = new Size(Scale(219), 10);
            MaxSize = new Size(Scale(219), 10000);
        }

        /// <summary>
        /// Reads the screen's horizontal DPI from a screen device context, divides it by 96,
        /// multiplies by the font-height factor and truncates; e.g. 144 DPI with factor 1 turns 219
        /// into 328 (328.5 cut down).
        /// </summary>
        public static int Scale(int val)
        {
            IntPtr display = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDC(IntPtr.Zero);
            double dpiScale = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(display, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.LOGPIXELSX) / 96d;
            // The screen DC is released before the arithmetic, so each call acquires and frees its
            // own.
            Torderel.Framework.Interop.WinApi.Graphics.Gdi.ReleaseDC(IntPtr.Zero, display);
            dpiScale = dpiScale * FactorFontHeight;
            double value = dpiScale * val;
            return (int)value;
        }

        static double FactorFontHeight
        {
            get
            {
                // Falls back to 1 when no font scaling is needed, so only the DPI then affects the
                // result.
                return Torderel.Framework.Windows.Controls.FontScaling.ScalingNeeded
                ? Torderel.Framework.Windows.Controls.FontScaling.FactorFontHeight
                : 1;
            }
        }

        public static Size Scale(Size val)
        {
            IntPtr display = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDC(IntPtr.Zero);
            double dpiScale = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(display, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.LOGPIXELSX) / 96d;
            Torderel.Framework.Interop.WinApi.Graphics.Gdi.ReleaseDC(IntPtr.Zero, display);
            // Same computation as Scale(int), applied separately to width and height, each
            // truncated.
            return new Size((int)(dpiScale * FactorFontHeight * val.Width), (int)(dpiScale * FactorFontHeight * val.Height));
        }

        public static UIStdSettings Get()
        {
            if (m_UIStdSettings == null)
            {
                m_UIStdSettings = new UIStdSettings();
            }

            return m_UIStdSettings;
        }

        /// <summary>
        /// Non-empty XML replaces the shared instance with the deserialized one; empty XML or any
        /// deserialization error keeps the current instance, or creates the defaults when there is
        /// none.
        /// </summary>
        public static void Load(string xml)
        {
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(UIStdSettings));
                    using (StringReader stw = new StringReader(xml))
                    {
                        m_UIStdSettings = ser.Deserialize(stw) as UIStdSettings;
                    }
                }
                else
                {
                    Get();
                }
            }
            catch
            {
                Get();
            }
        }

        /// <summary>
        /// Serializes this instance, which need not be the shared one.
        /// </summary>
        public string Save()
        {
            XmlSerializer ser = new XmlSerializer(typeof(UIStdSettings));
            using (StringWriter stw = new StringWriter())
            {
                ser.Serialize(stw, this);
                return stw.ToString();
            }
        }

        public Padding GroupboxPadding { get; set; }
        public Padding GroupboxMargin { get; set; }
        public Padding ControlMargin { get; set; }
        public Padding LabelTopMargin { get; set; }
        public Padding LabelLeftMargin { get; set; }
        public FlowDirection PropertyFlowDirection { get; set; }
        public bool LabelPositionTop { get; set; }
        public FlowDirection GroupFlowDirection { get; set; }
        public bool WrapContents { get; set; }
        public bool WrapInnerContents { get; set; }
        public GroupType GroupType { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }

    }
}
