/*
 * Drives one scroll bar of a Windows Forms control through the User32 scroll-bar calls. Here those
 * calls are methods of this class, which keep each bar's state in a static table keyed by window
 * handle and bar. Property setters and WndProc go through Update, which merges the changes into
 * m_ScrollInfo, clamps the position and writes them through SetScrollInfo. The getters re-read the
 * table through FillInfo first. WndProc turns WM_HSCROLL and WM_VSCROLL commands for this bar into
 * a new position and raises Scroll. DoScroll builds such a message and hands it to the owner's
 * window procedure, and subclasses choose the bar through Bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public abstract class ScrollHandler
    {

        /// <summary>
        /// Laid out like the User32 SCROLLINFO, so Marshal.SizeOf gives the size stored in cbSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
        protected struct SCROLLINFO
        {
            public UInt32 cbSize;
            public UInt32 fMask;
            public Int32 nMin;
            public Int32 nMax;
            public UInt32 nPage;
            public Int32 nPos;
            public Int32 nTrackPos;
            public override string ToString()
            {
                return String.Format("Min:{0} Max:{1} nPage:{2} nPos:{3} Track:{4} ", nMin, nMax, nPage, nPos, nTrackPos);
            }
        }

        protected const UInt32 WS_HSCROLL = 0x00100000;
        protected const UInt32 WS_VSCROLL = 0x00200000;

        protected const UInt16 WM_HSCROLL = 0x0114;
        protected const UInt16 WM_VSCROLL = 0x0115;

        protected const UInt16 SB_HORZ = 0;
        protected const UInt16 SB_VERT = 1;
        protected const UInt16 SB_CTL = 2;
        protected const UInt16 SB_BOTH = 3;

        protected const UInt16 SB_LINEUP = 0;
        protected const UInt16 SB_LINELEFT = 0;
        protected const UInt16 SB_LINEDOWN = 1;
        protected const UInt16 SB_LINERIGHT = 1;
        protected const UInt16 SB_PAGEUP = 2;
        protected const UInt16 SB_PAGELEFT = 2;
        protected const UInt16 SB_PAGEDOWN = 3;
        protected const UInt16 SB_PAGERIGHT = 3;
        protected const UInt16 SB_THUMBPOSITION = 4;
        protected const UInt16 SB_THUMBTRACK = 5;
        protected const UInt16 SB_TOP = 6;
        protected const UInt16 SB_LEFT = 6;
        protected const UInt16 SB_BOTTOM = 7;
        protected const UInt16 SB_RIGHT = 7;
        protected const UInt16 SB_ENDSCROLL = 8;

        protected const UInt32 SIF_RANGE = 0x1;
        protected const UInt32 SIF_PAGE = 0x2;
        protected const UInt32 SIF_POS = 0x4;
        protected const UInt32 SIF_DISABLENOSCROLL = 0x8;
        protected const UInt32 SIF_TRACKPOS = 0x10;
        /// <summary>
        /// SIF_RANGE, SIF_PAGE, SIF_POS and SIF_TRACKPOS together: 1 + 2 + 4 + 16.
        /// </summary>
        protected const UInt32 SIF_ALL = 23;

        protected Control m_Owner = null;
        /// <summary>
        /// Local copy of this bar's state. FillInfo overwrites it from the table, and Update edits
        /// it before writing it back.
        /// </summary>
        protected SCROLLINFO m_ScrollInfo = new SCROLLINFO();
        /// <summary>
        /// Only tracks what was last set, since ShowScrollBar changes nothing on screen.
        /// </summary>
        private bool m_Visible = false;

        protected bool m_ShowAlways = false;
        /// <summary>
        /// A negative value means "not set", so SmallChange derives its value from LargeChange.
        /// </summary>
        protected int m_SmallChange = -1;

        /// <summary>
        /// The scroll bar state of the windows, by window and bar: User32's scroll functions keep their signatures
        /// and keep the state here, so they also work where there is no User32 (Mono).
        /// </summary>
        private static readonly Dictionary<long, SCROLLINFO> s_ScrollInfos = new Dictionary<long, SCROLLINFO>();

        protected static bool GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO lpsi)
        {
            SCROLLINFO stored;
            // The key is the handle shifted up two bits, with the bar (0 to 3) in the low bits, so
            // each window has one entry per bar. For example, handle 0x10 with SB_VERT gives key
            // 0x41. With no entry, lpsi stays as it was and false is returned.
            if (!s_ScrollInfos.TryGetValue(((long)hWnd << 2) | (uint)fnBar, out stored))
            {
                return false;
            }

            // The caller's cbSize and fMask are kept. Every other field comes from the table.
            stored.cbSize = lpsi.cbSize;
            stored.fMask = lpsi.fMask;
            lpsi = stored;
            return true;
        }

        protected static int SetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO lpsi, bool fRedraw)
        {
            SCROLLINFO info;
            // A missing entry leaves info all zeros, so the first write starts from a range of 0
            // to 0 and a page of 0.
            s_ScrollInfos.TryGetValue(((long)hWnd << 2) | (uint)fnBar, out info);
            // Only the groups named in fMask are taken over. SIF_DISABLENOSCROLL and SIF_TRACKPOS
            // change nothing here.
            if ((lpsi.fMask & SIF_RANGE) != 0)
            {
                info.nMin = lpsi.nMin;
                info.nMax = lpsi.nMax;
            }

            if ((lpsi.fMask & SIF_PAGE) != 0)
            {
                info.nPage = lpsi.nPage;
            }

            if ((lpsi.fMask & SIF_POS) != 0)
            {
                info.nPos = lpsi.nPos;
            }

            // As User32 does, the position stays within the range less one page.
            info.nPos = Math.Max(info.nMin, Math.Min(info.nPos, info.nMax - Math.Max(0, (int)info.nPage - 1)));
            // Example for the clamp above: a range of 0 to 100 with page 10 gives a highest
            // position of 100 - 9 = 91, so 95 is stored as 91. With page 0 the position can reach
            // 100. The track position is set to the same value, so in this table it always equals
            // the position.
            info.nTrackPos = info.nPos;
            s_ScrollInfos[((long)hWnd << 2) | (uint)fnBar] = info;
            // Returns the stored, clamped position. The fRedraw flag has no effect.
            return info.nPos;
        }

        protected static int ShowScrollBar(IntPtr hWnd, int wBar, bool bShow)
        {
            // Shows and hides nothing. It returns 1 when the handle belongs to a control, and 0
            // otherwise.
            return Control.FromHandle(hWnd) == null ? 0 : 1;
        }

        /// <summary>Hands the message to the window procedure of the control of the window.</summary>
        protected static int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return 0;
            }

            // Control.WndProc is protected, so it is reached by reflection, and the invoke runs
            // the control's most-derived override. The Message is passed by reference, so the
            // result is read back out of the argument array after the call.
            Message message = Message.Create(hWnd, Msg, (IntPtr)wParam, (IntPtr)lParam);
            object[] arguments = { message };
            typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, arguments);
            return (int)((Message)arguments[0]).Result;
        }

        public ScrollHandler(Control owner)
        {
            m_Owner = owner;
            // cbSize is set once here. GetScrollInfo keeps it, and FillInfo only changes fMask.
            m_ScrollInfo.cbSize = (UInt32)Marshal.SizeOf(typeof(SCROLLINFO));
            // Reading m_Owner.Handle makes Windows Forms create the owner's window if it has none
            // yet.
            FillInfo();
        }

        /// <summary>
        /// Add Style for horizontal-  and vertical-scrolling to createparams
        /// </summary>
        /// <param name="createparams"></param>
        public static CreateParams PrepareCreateParams(CreateParams createparams)
        {
            // ORs both scroll styles into the existing style, so the window gets both bars.
            createparams.Style = createparams.Style | (int)(ScrollHandler.WS_VSCROLL | ScrollHandler.WS_HSCROLL);
            return createparams;
        }
        /// <summary>
        /// Adds Style for a single (either horizontal or vertical) scrolling to createparams
        /// </summary>
        /// <param name="createparams"></param>
        public CreateParams Prepare(CreateParams createparams)
        {
            createparams.Style = createparams.Style | (int)(Bar == SB_VERT ? WS_VSCROLL : WS_HSCROLL);
            return createparams;
        }

        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                if (m_Visible != value)
                {
                    m_Visible = value;
                    // Called only when the value actually changes.
                    ShowScrollBar(m_Owner.Handle, Bar, m_Visible);
                }
            }
        }

        public int TrackPos
        {
            get
            {
                // Always equals Value here, since every write through SetScrollInfo sets the track
                // position to the position.
                FillInfo();
                return m_ScrollInfo.nTrackPos;
            }
        }

        public int Value
        {
            get
            {
                FillInfo();
                return m_ScrollInfo.nPos;
            }
            set
            {
                // Goes through Update, so the position is clamped to the range and then to the
                // maximum less one page.
                Update(value, null, null, null);
            }
        }

        public bool ShowAlways
        {
            get
            {
                return m_ShowAlways;
            }
            set
            {
                m_ShowAlways = value;
                // When ShowAlways is true, SIF_DISABLENOSCROLL makes the mask non-empty, so the
                // state is written again. When it is false and nothing else changes, nothing is
                // written.
                Update(null, null, null, null);
            }
        }

        public int Minimum
        {
            get
            {
                FillInfo();
                return m_ScrollInfo.nMin;
            }
            set
            {
                // Changing the range can move the position, since Update and the table clamp it to
                // the new bounds.
                Update(null, value, null, null);
            }
        }

        public int Maximum
        {
            get
            {
                FillInfo();
                return m_ScrollInfo.nMax;
            }
            set
            {
                Update(null, null, value, null);
            }
        }

        /// <summary>
        /// Gets/Sets the SmallChange property.
        /// If SmallChange is not specified (custom-set), the default small change is determined automatically as follows:
        /// if (large change >= 10) SmallChange = LargeChange / 10
        /// else SmallChange = 1
        /// </summary>
        public int SmallChange
        {
            get
            {
                // Example: LargeChange 25 gives 2, and LargeChange 5 gives 1. Once a value has
                // been set, that value is used.
                if (m_SmallChange < 0)
                {
                    if (LargeChange >= 10)
                        return LargeChange / 10;
                    else
                        return 1;
                }
                else
                    return m_SmallChange;
            }
            set
            {
                // 0 is accepted and kept as a set value, so it also replaces the derived default.
                if (value < 0)
                    throw new ArgumentException("SmallChange must be non-negative");
                m_SmallChange = value;
            }
        }

        public int LargeChange
        {
            get
            {
                FillInfo();
                // The large change is the page size nPage.
                return (int)m_ScrollInfo.nPage;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentException("LargeChange must be non-negative");
                Update(null, null, null, value);
            }
        }

        public event ScrollEventHandler Scroll;

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (Scroll != null)
                Scroll(this, e);
        }

        public void WndProc(ref Message m)
        {
            if (m.Msg == WM_VSCROLL && Bar == SB_VERT
              || m.Msg == WM_HSCROLL && Bar == SB_HORZ)
            {
                FillInfo();
                // The command is the low word of WParam, so a WParam of 0x00000003 gives
                // SB_PAGEDOWN.
                UInt32 command = (UInt32)(m.WParam.ToInt64() & 0xffff);
                ScrollEventType type;
                // The old value is the track position, which equals the stored position here.
                int oldvalue = m_ScrollInfo.nTrackPos;
                int newvalue = Value;
                // Example with a range of 0 to 100, page 10 and position 50: SB_PAGEDOWN asks for
                // 60, and SB_LINEDOWN with the default small change of 10 / 10 = 1 asks for 51.
                // SB_BOTTOM asks for 100, which the table stores as 91.
                switch (command)
                {
                    case SB_LINEDOWN:
                        type = ScrollEventType.SmallIncrement;
                        newvalue = Value + SmallChange;
                        break;
                    case SB_LINEUP:
                        type = ScrollEventType.SmallDecrement;
                        newvalue = Value - SmallChange;
                        break;
                    case SB_PAGEDOWN:
                        type = ScrollEventType.LargeIncrement;
                        newvalue = Value + (int)m_ScrollInfo.nPage;
                        break;
                    case SB_PAGEUP:
                        type = ScrollEventType.LargeDecrement;
                        newvalue = Value - (int)m_ScrollInfo.nPage;
                        break;
                    case SB_TOP:
                        type = ScrollEventType.First;
                        newvalue = m_ScrollInfo.nMin;
                        break;
                    case SB_BOTTOM:
                        type = ScrollEventType.Last;
                        newvalue = m_ScrollInfo.nMax;
                        break;
                    case SB_ENDSCROLL:
                        // Keeps newvalue at the current position, so the Update below changes
                        // nothing but the event is still raised.
                        type = ScrollEventType.EndScroll;
                        break;
                    case SB_THUMBTRACK:
                        // Both thumb commands take the stored track position, which is the current
                        // position.
                        type = ScrollEventType.ThumbTrack;
                        newvalue = m_ScrollInfo.nTrackPos;
                        break;
                    case SB_THUMBPOSITION:
                        type = ScrollEventType.ThumbPosition;
                        newvalue = m_ScrollInfo.nTrackPos;
                        break;
                    default:
                        // Any other command throws here, before Update or Scroll.
                        throw new ArgumentException("Unknown command " + command);
                }
                // The event carries newvalue as requested. The stored position may have been
                // clamped by Update and by the table.
                Update(newvalue, null, null, null);
                ScrollEventArgs e = new ScrollEventArgs(type, oldvalue, newvalue, ScrollOrientation);
                OnScroll(e);
            }
        }

        protected void FillInfo()
        {
            // Update takes the same lock and calls this method. Monitor locks are reentrant, so
            // the nesting does not block.
            lock (this)
            {
                // fill the struct:
                m_ScrollInfo.fMask = SIF_ALL;
                // With no table entry for this bar, m_ScrollInfo keeps its previous fields.
                GetScrollInfo(m_Owner.Handle, Bar, ref m_ScrollInfo);
            }
        }

        /// <summary>
        /// SB_HORZ or SB_VERT, given by the subclass. It picks the table entry, the message and the
        /// window style.
        /// </summary>
        protected abstract int Bar { get; }

        protected ScrollOrientation ScrollOrientation
        { get { return (Bar == SB_VERT) ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll; } }

        public void Update(int? value, int? minimum, int? maximum, int? largechange)
        {
            lock (this)
            {
                FillInfo();
                // The mask is rebuilt here. The range and page flags are set only for changed
                // values, and the position flag is set whenever a value is given or the position
                // is pulled back into range.
                m_ScrollInfo.fMask = m_ShowAlways ? SIF_DISABLENOSCROLL : 0;
                if (minimum.HasValue && m_ScrollInfo.nMin != minimum.Value)
                {
                    m_ScrollInfo.nMin = minimum.Value;
                    m_ScrollInfo.fMask |= SIF_RANGE;
                }
                if (maximum.HasValue && m_ScrollInfo.nMax != maximum.Value)
                {
                    m_ScrollInfo.nMax = maximum.Value;
                    m_ScrollInfo.fMask |= SIF_RANGE;
                }
                if (largechange.HasValue && (int)m_ScrollInfo.nPage != largechange.Value)
                {
                    m_ScrollInfo.nPage = (UInt32)largechange.Value;
                    m_ScrollInfo.fMask |= SIF_PAGE;
                }
                if (value.HasValue)
                {
                    m_ScrollInfo.nPos = value.Value;
                    m_ScrollInfo.fMask |= SIF_POS;
                }
                // Clamps to the range only. The table then caps the position at the maximum less
                // one page, so with page 10 a position of 100 becomes 91.
                if (m_ScrollInfo.nPos < m_ScrollInfo.nMin)
                {
                    m_ScrollInfo.nPos = m_ScrollInfo.nMin;
                    m_ScrollInfo.fMask |= SIF_POS;
                }
                if (m_ScrollInfo.nPos > m_ScrollInfo.nMax)
                {
                    m_ScrollInfo.nPos = m_ScrollInfo.nMax;
                    m_ScrollInfo.fMask |= SIF_POS;
                }
                SetScrollInfo(true);
            }
        }

        public void SetScrollInfo(bool fRedraw)
        {
            // An empty mask skips the write, but FillInfo still reloads the stored state.
            if (m_ScrollInfo.fMask != 0)
            {
                SetScrollInfo(m_Owner.Handle, Bar, ref m_ScrollInfo, fRedraw);
            }
            FillInfo();
        }

        /// <summary>
        /// Sends the scroll command matching 'set' synchronously to the owner.
        /// </summary>
        public void DoScroll(ScrollEventType set)
        {
            UInt32 command = 0;
            switch (set)
            {
                case ScrollEventType.First:
                    command = SB_TOP; break;
                case ScrollEventType.LargeDecrement:
                    command = (Bar == SB_VERT) ? SB_PAGEUP : SB_PAGELEFT; break;
                case ScrollEventType.LargeIncrement:
                    command = (Bar == SB_VERT) ? SB_PAGEDOWN : SB_PAGERIGHT; break;
                case ScrollEventType.Last:
                    command = SB_BOTTOM; break;
                case ScrollEventType.SmallDecrement:
                    command = (Bar == SB_VERT) ? SB_LINEUP : SB_LINELEFT; break;
                case ScrollEventType.SmallIncrement:
                    command = (Bar == SB_VERT) ? SB_LINEDOWN : SB_LINERIGHT; break;
            }
            UInt32 msg = (Bar == SB_VERT) ? WM_VSCROLL : WM_HSCROLL;
            // The owner's window procedure handles the message at once, before DoScroll returns.
            // If the handle belongs to no control, nothing happens.
            SendMessage(m_Owner.Handle, (ushort)msg, (ushort)command, 0);
        }

        public override string ToString()
        {
            return (Bar == SB_VERT ? "V: " : "H: ") + m_ScrollInfo;
        }

        public static uint MakeLong(int low, int high)
        {
            // Puts high in the upper 16 bits and low in the lower 16 bits: MakeLong(5, 2) is
            // 0x20005, which is 131077.
            return (uint)((high << 16) + low);
        }

    }
}
