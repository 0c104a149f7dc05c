/*
 * Provides a WinForms diagnostics panel whose checkboxes install Windows message hooks on the
 * current thread and set the flags that decide what those hooks trace. The nested MessageHook
 * registers three hooks. The pre-call and post-call window-procedure hooks pair up around three
 * chosen message numbers: a TraceScope opens before the call and closes after it, keyed by window
 * handle and message in a static dictionary. The get-message hook can highlight windows, and it
 * can dispatch the chosen messages itself inside a scope. The hook callbacks read the parent
 * control's flags on every call, so a checkbox change takes effect on the next message. The
 * remaining checkboxes write their state straight into global NativeHelpers switches.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Win32;

    public class MsgTracing : UserControl
    {
        /// <summary>
        /// Owns the three native hook handles and their callbacks; created by InstallHooks,
        /// unhooked by Stop, and torn down by Dispose.
        /// </summary>
        internal class MessageHook : IDisposable
        {
            internal const int RdwUpdatenow = 0x100;
            internal const int RdwInvalidate = 0x1;
            internal const int RdwAllchildren = 0x80;

            /// <summary>
            /// Dictionary key for one window/message pair. The default struct equality compares
            /// both fields, so a pre-call and its post-call for the same window and message find
            /// the same entry.
            /// </summary>
            internal struct MsgKey
            {

                private readonly IntPtr hwnd;

                private readonly int message;

                public MsgKey(IntPtr hwnd, int message)
                {
                    this.hwnd = hwnd;
                    this.message = message;
                }
            }
            /// <summary>
            /// Used below both as the capacity of window-text buffers and as the message number
            /// written back after GetHookProc dispatches a message.
            /// </summary>
            internal const int RdwFrame = 0x400;
            /// <summary>
            /// Static, so every MessageHook instance shares it. An entry lives from a pre-call
            /// until the matching post-call removes it, and only while TraceWndProc is on at both
            /// points.
            /// </summary>
            private static Dictionary<MsgKey, TraceScope> winScopeDict = new Dictionary<MsgKey, TraceScope>();

            /// <summary>
            /// The delegates are kept in fields so they stay reachable for as long as native code
            /// can call them through the installed hooks.
            /// </summary>
            private readonly NativeMethods.HookProc hookProc;
            private readonly NativeMethods.HookProc hookProcGet;
            private readonly NativeMethods.HookProc hookProcRet;

            private MsgTracing parent;
            private IntPtr hook = IntPtr.Zero;
            private IntPtr hookGet = IntPtr.Zero;
            private IntPtr hookRet = IntPtr.Zero;

            /// <summary>
            /// A zero module handle plus the current thread id makes all three hooks local to the
            /// thread that creates this object, normally the UI thread. Only the WH_CALLWNDPROC
            /// handle is checked with TraceEvent.Assert; the other two are stored as returned.
            /// </summary>
            public MessageHook(MsgTracing parent)
            {
                IntPtr hModule = IntPtr.Zero;
                uint dwThreadId = NativeMethods.GetCurrentThreadId();

                this.parent = parent;

                hookProc = PreHookProc;

                this.hook = NativeMethods.SetWindowsHookEx(HookType.WH_CALLWNDPROC, hookProc, hModule, dwThreadId);

                TraceEvent.Assert(this.hook != IntPtr.Zero, NativeMethods.GetLastError());

                hookProcRet = PostHookProc;
                this.hookRet = NativeMethods.SetWindowsHookEx(HookType.WH_CALLWNDPROCRET, hookProcRet, hModule, dwThreadId);
                hookProcGet = GetHookProc;
                this.hookGet = NativeMethods.SetWindowsHookEx(HookType.WH_GETMESSAGE, hookProcGet, hModule, dwThreadId);
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Each handle is unhooked only if it is non-zero and is then zeroed, so a second Stop,
            /// or Dispose after Stop, makes no further native calls.
            /// </summary>
            public void Stop()
            {
                if (this.hook != IntPtr.Zero)
                {
                    NativeMethods.UnhookWindowsHookEx(this.hook);
                }

                this.hook = IntPtr.Zero;

                if (this.hookRet != IntPtr.Zero)
                {
                    NativeMethods.UnhookWindowsHookEx(this.hookRet);
                }
                this.hookRet = IntPtr.Zero;

                if (this.hookGet != IntPtr.Zero)
                {
                    NativeMethods.UnhookWindowsHookEx(this.hookGet);
                }
                this.hookGet = IntPtr.Zero;
            }

            private IntPtr PreHookProc(int nCode, IntPtr wParam, IntPtr lParam)
            {
                // A negative code must be passed on untouched without reading lParam.
                if (nCode < 0)
                {
                    return NativeMethods.CallNextHookEx(this.hook, nCode, wParam, lParam);
                }

                if (this.parent.TraceWndProc)
                {
                    var msg = (CWPSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPSTRUCT));
                    if (msg.message == (uint)0xF || msg.message == 0x85 || msg.message == 0x14)
                    {
                        TraceScope scope;

                        var key = new MsgKey(msg.hwnd, (int)msg.message);
                        // An existing entry means the same window is already inside the same
                        // message, for example through a nested send. That nested call reuses the
                        // outer scope instead of opening a second one.
                        if (winScopeDict.TryGetValue(key, out scope))
                        {
                            scope.ExtraTrace("Reusing stored scope");
                        }
                        else
                        {
                            string details = string.Empty;

                            if (this.parent.AppendStackTrace)
                            {
                                details = AppendStackTrace(details);
                            }

                            // The scope stays open until PostHookProc finds it under the same key.
                            var sc = new TraceScope(TracingOpcodes.CALLWNDPROC, details, msg.hwnd.ToInt32(), (int)msg.message);

                            winScopeDict.Add(key, sc);
                        }
                    }
                }

                return NativeMethods.CallNextHookEx(this.hook, nCode, wParam, lParam);
            }

            /// <summary>
            /// The first three stack frames are skipped: i is post-decremented and tested before
            /// the decrement, so frames 0 to 2 fail the test and frames from index 3 on are
            /// appended as Type:Method lines.
            /// </summary>
            private static string AppendStackTrace(string text)
            {
                StackTrace st = new StackTrace();
                StringBuilder logs = new StringBuilder();
                logs.AppendLine(text);
                int i = 3;
                foreach (StackFrame sf in st.GetFrames())
                {
                    if (i-- <= 0)
                    {
                        logs.Append(sf.GetMethod().DeclaringType.Name);
                        logs.Append(":");
                        logs.AppendLine(sf.GetMethod().Name);
                    }
                }

                // A 5000-character text loses 904 characters from index 4095 onward, leaving 4096.
                if (logs.Length > 4095)
                {
                    logs.Remove(4095, logs.Length - 4096);
                }

                return logs.ToString();
            }

            private IntPtr PostHookProc(int nCode, IntPtr wParam, IntPtr lParam)
            {
                if (nCode < 0)
                {
                    return NativeMethods.CallNextHookEx(this.hookRet, nCode, wParam, lParam);
                }

                if (this.parent.TraceWndProc)
                {
                    var msg = (CWPRETSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
                    if (msg.message == (uint)0x000F || msg.message == 0x85 || msg.message == 0x14)
                    {
                        TraceScope scope;

                        var key = new MsgKey(msg.hwnd, (int)msg.message);
                        // Closes the scope the pre-call opened. It first appends the window's
                        // current text, then calls Done, disposes the scope and drops the entry so
                        // the next message of that kind starts fresh.
                        if (winScopeDict.TryGetValue(key, out scope))
                        {
                            StringBuilder text = new StringBuilder(RdwFrame);
                            NativeMethods.GetWindowText(msg.hwnd, text, RdwFrame);
                            scope.ExtraTrace(text.ToString());

                            scope.Done();
                            scope.Dispose();

                            winScopeDict.Remove(key);
                        }
                        else
                        {
                            // Reached when no pre-call entry exists, for example when tracing was
                            // switched on between the two calls.
                            TraceEvent.Trace(TracingOpcodes.CALLWNDPROCRET, "Not found!", msg.hwnd.ToInt32(), (int)msg.message);
                        }
                    }
                }

                return NativeMethods.CallNextHookEx(this.hookRet, nCode, wParam, lParam);
            }

            /// <summary>
            /// Paints on the whole window DC, frame included, from its origin. The size comes from
            /// GetWindowRect minus the pen width, with a floor of 1 px. A 200x100 window with pen
            /// width 5 gives a 195x95 rectangle: a blue outline, then a 45-degree gradient fill
            /// from transparent to blue at alpha 50.
            /// </summary>
            private static void DrawRect(IntPtr hWnd, float penWidth)
            {
                Rect rc;
                rc = new Rect();
                NativeMethods.GetWindowRect(hWnd, ref rc);

                IntPtr hdc = NativeMethods.GetWindowDC(hWnd);

                if (hdc != IntPtr.Zero)
                {
                    using (var pen = new Pen(Color.Blue, penWidth))
                    {
                        using (var g = Graphics.FromHdc(hdc))
                        {
                            var baseColor = Color.FromArgb(50, 0, 0, 255);
                            var dwColor = Color.Transparent;
                            int width = rc.right - rc.left - (int)penWidth;
                            if (width < 1)
                            {
                                width = 1;
                            }

                            int height = rc.bottom - rc.top - (int)penWidth;
                            if (height < 1)
                            {
                                height = 1;
                            }

                            var rect = new Rectangle(0, 0, width, height);
                            var brush = new LinearGradientBrush(rect, dwColor, baseColor, 45f, true);
                            try
                            {
                                g.DrawRectangle(pen, rect);
                                g.FillRectangle(brush, rect);
                            }
                            finally
                            {
                                brush.Dispose();
                            }
                        }
                    }
                }

                NativeMethods.ReleaseDC(hWnd, hdc);
            }

            private IntPtr GetHookProc(int nCode, IntPtr wParam, IntPtr lParam)
            {
                if (nCode < 0)
                {
                    return NativeMethods.CallNextHookEx(this.hookGet, nCode, wParam, lParam);
                }

                var msg = (MSG)Marshal.PtrToStructure(lParam, typeof(MSG));
                // The highlight is drawn before the message is dispatched, and it is drawn whether
                // or not GetMessage tracing is on.
                if (this.parent.HighlightPaintedWindow && msg.message == (uint)0xF)
                {
                    DrawRect(msg.hwnd, 5);
                }

                if (this.parent.TraceGetMessage)
                {
                    if (msg.message == (uint)0xf || msg.message == 0x85 || msg.message == 0x14)
                    {
                        StringBuilder text = new StringBuilder(RdwFrame);
                        NativeMethods.GetWindowText(msg.hwnd, text, RdwFrame);

                        var windowText = text.ToString();
                        if (this.parent.AppendStackTrace)
                        {
                            windowText = AppendStackTrace(windowText);
                        }

                        // The scope covers the translate and dispatch done right here, so its
                        // duration is the window's own handling of the message.
                        var scope = new TraceScope(TracingOpcodes.GETMESSAGE, windowText, msg.hwnd.ToInt32(), 
                            msg.message);
                        {
                            try
                            {
                                NativeMethods.TranslateMessage(ref msg);
                                NativeMethods.DispatchMessage(ref msg);
                                scope.Done();
                            }
                            finally
                            {
                                scope.Dispose();
                            }

                            // After dispatching, the message number in the caller's MSG is
                            // overwritten with RdwFrame and copied back to lParam. The message
                            // loop that retrieved the message therefore receives that number
                            // instead of the original.
                            msg.message = RdwFrame;
                            Marshal.StructureToPtr(msg, lParam, false);
                        }
                    }
                }
                return NativeMethods.CallNextHookEx(this.hookGet, nCode, wParam, lParam);
            }

            /// <summary>
            /// Besides unhooking, this swaps the shared static dictionary for a new empty one,
            /// which also discards entries other instances may have stored.
            /// </summary>
            private void Dispose(bool managed)
            {
                if (managed)
                {
                    this.Stop();

                    if (winScopeDict != null)
                    {
                        winScopeDict.Clear();
                    }

                    winScopeDict = new Dictionary<MsgKey, TraceScope>();

                    this.parent = null;
                }
            }
        }

        /// <summary>
        /// This field and the three flags below are written by the checkbox handlers and read by
        /// the hook callbacks on each message.
        /// </summary>
        internal bool AppendStackTrace;

        internal bool HighlightPaintedWindow;

        private MessageHook msgHook;

        internal bool TraceGetMessage;

        internal bool TraceWndProc;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkTracing;
        private System.Windows.Forms.CheckBox chkWndproc;
        private System.Windows.Forms.CheckBox chkGetMessage;
        private System.Windows.Forms.CheckBox chkHighlight;
        private System.Windows.Forms.CheckBox chkStackTrace;
        private System.Windows.Forms.CheckBox chkDisableLockWindowUpdate;
        private System.Windows.Forms.CheckBox chkDisableSetRedraw;
        private System.Windows.Forms.CheckBox chkSwitchLockWindowUpdateToSetRedraw;
        private System.Windows.Forms.CheckBox chkSwitchSetRedrawToLockWindowUpdate;

        /// <summary>
        /// InitializeComponent must run first: it creates the checkboxes and attaches their
        /// handlers. Setting Checked afterwards fires those handlers, which write the same values
        /// back to NativeHelpers.
        /// </summary>
        public MsgTracing()
        {
            this.InitializeComponent();

            this.chkDisableLockWindowUpdate.Checked = Torderel.Irw.Kernel.Misc.NativeHelpers.DisableLockWindowUpdate;
            this.chkDisableSetRedraw.Checked = Torderel.Irw.Kernel.Misc.NativeHelpers.DisableSetRedraw;
            this.chkSwitchLockWindowUpdateToSetRedraw.Checked = Torderel.Irw.Kernel.Misc.NativeHelpers.SwitchLockWindowUpdateToSetRedraw;
            this.chkSwitchSetRedrawToLockWindowUpdate.Checked = Torderel.Irw.Kernel.Misc.NativeHelpers.SwitchSetRedrawToLockWindowUpdate;
        }

        private void InstallHooks()
        {
            // Each check creates a fresh MessageHook and replaces the field. The previous
            // instance's hooks were already removed by RemoveHooks when the box was unchecked.
            this.msgHook = new MessageHook(this);


        }

        private void RemoveHooks()
        {
            // Only unhooks; the MessageHook object stays in the field until the control is
            // disposed.
            this.msgHook.Stop();
        }

        private void ChkTracingCheckedChanged(object sender, System.EventArgs e)
        {
            if (this.chkTracing.Checked)
            {
                this.InstallHooks();
            }
            else
            {
                RemoveHooks();
            }
        }

        private void ChkWndprocCheckedChanged(object sender, System.EventArgs e)
        {
            this.TraceWndProc = this.chkWndproc.Checked;
        }

        private void ChkGetMessageCheckedChanged(object sender, System.EventArgs e)
        {
            this.TraceGetMessage = this.chkGetMessage.Checked;
        }

        private void ChkHighlightCheckedChanged(object sender, System.EventArgs e)
        {
            this.HighlightPaintedWindow = this.chkHighlight.Checked;
        }

        private void ChkStackTraceCheckedChanged(object sender, System.EventArgs e)
        {
            this.AppendStackTrace = this.chkStackTrace.Checked;
        }

        private void ChkDisableLockWindowUpdateCheckedChanged(object sender, System.EventArgs e)
        {
            Torderel.Irw.Kernel.Misc.NativeHelpers.DisableLockWindowUpdate = this.chkDisableLockWindowUpdate.Checked;
        }

        private void ChkDisableSetRedrawCheckedChanged(object sender, System.EventArgs e)
        {
            Torderel.Irw.Kernel.Misc.NativeHelpers.DisableSetRedraw = this.chkDisableSetRedraw.Checked;
        }

        private void ChkSwitchLockWindowUpdateToSetRedrawCheckedChanged(object sender, System.EventArgs e)
        {
            Torderel.Irw.Kernel.Misc.NativeHelpers.SwitchLockWindowUpdateToSetRedraw = this.chkSwitchLockWindowUpdateToSetRedraw.Checked;
            // The two switch options exclude each other. Unchecking the other box fires its
            // handler, which then writes false to its own NativeHelpers flag.
            if (this.chkSwitchLockWindowUpdateToSetRedraw.Checked && this.chkSwitchSetRedrawToLockWindowUpdate.Checked)
            {
                this.chkSwitchSetRedrawToLockWindowUpdate.Checked = false;
            }
        }

        private void ChkSwitchSetRedrawToLockWindowUpdateCheckedChanged(object sender, System.EventArgs e)
        {
            Torderel.Irw.Kernel.Misc.NativeHelpers.SwitchSetRedrawToLockWindowUpdate = this.chkSwitchSetRedrawToLockWindowUpdate.Checked;
            // Mirror of the check above: checking this option clears the opposite switch and,
            // through its handler, the opposite flag.
            if (this.chkSwitchSetRedrawToLockWindowUpdate.Checked && this.chkSwitchLockWindowUpdateToSetRedraw.Checked)
            {
                this.chkSwitchLockWindowUpdateToSetRedraw.Checked = false;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Keeps the hook object, and through it the callback delegates, reachable until its
            // hooks are removed on the next line.
            GC.KeepAlive(this.msgHook);

            this.msgHook?.Dispose();
            this.msgHook = null;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkTracing = new System.Windows.Forms.CheckBox();
            this.chkWndproc = new System.Windows.Forms.CheckBox();
            this.chkGetMessage = new System.Windows.Forms.CheckBox();
            this.chkHighlight = new System.Windows.Forms.CheckBox();
            this.chkStackTrace = new System.Windows.Forms.CheckBox();
            this.chkDisableLockWindowUpdate = new System.Windows.Forms.CheckBox();
            this.chkDisableSetRedraw = new System.Windows.Forms.CheckBox();
            this.chkSwitchLockWindowUpdateToSetRedraw = new System.Windows.Forms.CheckBox();
            this.chkSwitchSetRedrawToLockWindowUpdate = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkTracing
            // 
            this.chkTracing.AutoSize = true;
            this.chkTracing.Location = new System.Drawing.Point(13, 12);
            this.chkTracing.Name = "chkTracing";
            this.chkTracing.Size = new System.Drawing.Size(130, 17);
            this.chkTracing.TabIndex = 0;
            this.chkTracing.Text = "Install MessageHooks";
            this.chkTracing.UseVisualStyleBackColor = true;
            this.chkTracing.CheckedChanged += new System.EventHandler(this.ChkTracingCheckedChanged);
            // 
            // chkWndproc
            // 
            this.chkWndproc.AutoSize = true;
            this.chkWndproc.Location = new System.Drawing.Point(22, 34);
            this.chkWndproc.Name = "chkWndproc";
            this.chkWndproc.Size = new System.Drawing.Size(150, 17);
            this.chkWndproc.TabIndex = 1;
            this.chkWndproc.Text = "Trace WndProc(Ret) Calls";
            this.chkWndproc.UseVisualStyleBackColor = true;
            this.chkWndproc.CheckedChanged += new System.EventHandler(this.ChkWndprocCheckedChanged);
            // 
            // chkGetMessage
            // 
            this.chkGetMessage.AutoSize = true;
            this.chkGetMessage.Location = new System.Drawing.Point(22, 57);
            this.chkGetMessage.Name = "chkGetMessage";
            this.chkGetMessage.Size = new System.Drawing.Size(142, 17);
            this.chkGetMessage.TabIndex = 2;
            this.chkGetMessage.Text = "Trace GetMessage Calls";
            this.chkGetMessage.UseVisualStyleBackColor = true;
            this.chkGetMessage.CheckedChanged += new System.EventHandler(this.ChkGetMessageCheckedChanged);
            // 
            // chkHighlight
            // 
            this.chkHighlight.AutoSize = true;
            this.chkHighlight.Location = new System.Drawing.Point(22, 80);
            this.chkHighlight.Name = "chkHighlight";
            this.chkHighlight.Size = new System.Drawing.Size(149, 17);
            this.chkHighlight.TabIndex = 3;
            this.chkHighlight.Text = "Highlight painted windows";
            this.chkHighlight.UseVisualStyleBackColor = true;
            this.chkHighlight.CheckedChanged += new System.EventHandler(this.ChkHighlightCheckedChanged);
            // 
            // chkStackTrace
            // 
            this.chkStackTrace.AutoSize = true;
            this.chkStackTrace.Location = new System.Drawing.Point(198, 34);
            this.chkStackTrace.Name = "chkStackTrace";
            this.chkStackTrace.Size = new System.Drawing.Size(122, 17);
            this.chkStackTrace.TabIndex = 4;
            this.chkStackTrace.Text = "Append StackTrace";
            this.chkStackTrace.UseVisualStyleBackColor = true;
            this.chkStackTrace.CheckedChanged += new System.EventHandler(this.ChkStackTraceCheckedChanged);
            // 
            // chkDisableLockWindowUpdate
            // 
            this.chkDisableLockWindowUpdate.AutoSize = true;
            this.chkDisableLockWindowUpdate.Location = new System.Drawing.Point(14, 118);
            this.chkDisableLockWindowUpdate.Name = "chkDisableLockWindowUpdate";
            this.chkDisableLockWindowUpdate.Size = new System.Drawing.Size(162, 17);
            this.chkDisableLockWindowUpdate.TabIndex = 5;
            this.chkDisableLockWindowUpdate.Text = "Disable LockWindowUpdate";
            this.chkDisableLockWindowUpdate.UseVisualStyleBackColor = true;
            this.chkDisableLockWindowUpdate.CheckedChanged += new System.EventHandler(this.ChkDisableLockWindowUpdateCheckedChanged);
            // 
            // chkDisableSetRedraw
            // 
            this.chkDisableSetRedraw.AutoSize = true;
            this.chkDisableSetRedraw.Location = new System.Drawing.Point(13, 141);
            this.chkDisableSetRedraw.Name = "chkDisableSetRedraw";
            this.chkDisableSetRedraw.Size = new System.Drawing.Size(117, 17);
            this.chkDisableSetRedraw.TabIndex = 6;
            this.chkDisableSetRedraw.Text = "Disable SetRedraw";
            this.chkDisableSetRedraw.UseVisualStyleBackColor = true;
            this.chkDisableSetRedraw.CheckedChanged += new System.EventHandler(this.ChkDisableSetRedrawCheckedChanged);
            // 
            // chkSwitchLockWindowUpdateToSetRedraw
            // 
            this.chkSwitchLockWindowUpdateToSetRedraw.AutoSize = true;
            this.chkSwitchLockWindowUpdateToSetRedraw.Location = new System.Drawing.Point(182, 118);
            this.chkSwitchLockWindowUpdateToSetRedraw.Name = "chkSwitchLockWindowUpdateToSetRedraw";
            this.chkSwitchLockWindowUpdateToSetRedraw.Size = new System.Drawing.Size(227, 17);
            this.chkSwitchLockWindowUpdateToSetRedraw.TabIndex = 7;
            this.chkSwitchLockWindowUpdateToSetRedraw.Text = "Switch LockWindowUpdate to SetRedraw";
            this.chkSwitchLockWindowUpdateToSetRedraw.UseVisualStyleBackColor = true;
            this.chkSwitchLockWindowUpdateToSetRedraw.CheckedChanged += new System.EventHandler(this.ChkSwitchLockWindowUpdateToSetRedrawCheckedChanged);
            // 
            // chkSwitchSetRedrawToLockWindowUpdate
            // 
            this.chkSwitchSetRedrawToLockWindowUpdate.AutoSize = true;
            this.chkSwitchSetRedrawToLockWindowUpdate.Location = new System.Drawing.Point(182, 141);
            this.chkSwitchSetRedrawToLockWindowUpdate.Name = "chkSwitchSetRedrawToLockWindowUpdate";
            this.chkSwitchSetRedrawToLockWindowUpdate.Size = new System.Drawing.Size(227, 17);
            this.chkSwitchSetRedrawToLockWindowUpdate.TabIndex = 8;
            this.chkSwitchSetRedrawToLockWindowUpdate.Text = "Switch SetRedraw to LockWindowUpdate";
            this.chkSwitchSetRedrawToLockWindowUpdate.UseVisualStyleBackColor = true;
            this.chkSwitchSetRedrawToLockWindowUpdate.CheckedChanged += new System.EventHandler(this.ChkSwitchSetRedrawToLockWindowUpdateCheckedChanged);
            // 
            // MsgTracing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkSwitchSetRedrawToLockWindowUpdate);
            this.Controls.Add(this.chkSwitchLockWindowUpdateToSetRedraw);
            this.Controls.Add(this.chkDisableSetRedraw);
            this.Controls.Add(this.chkDisableLockWindowUpdate);
            this.Controls.Add(this.chkStackTrace);
            this.Controls.Add(this.chkHighlight);
            this.Controls.Add(this.chkGetMessage);
            this.Controls.Add(this.chkWndproc);
            this.Controls.Add(this.chkTracing);
            this.Name = "MsgTracing";
            this.Size = new System.Drawing.Size(480, 253);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
