using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Kernel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>A texteditbox.</summary>
    /// <seealso cref="PaintableControl"/>
    /// <seealso cref="IExtendedFocus"/>
    /// <seealso cref="T:INotifyPropertyChanged"/>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public partial class TexteditBox
    {
        #region IExtendedFocus Members

        public int GetFocusedControl()
        {
            // There is only one focusable part, so its index is always 1.
            return 1;
        }

        public bool HasFocus(int focusControl)
        {
            return Focused;
        }

        public bool CanFocusChange(int focusControl)
        {
            return true;
        }

        public void ChangeFocusControl(int focusControl, ControlFocusStatus focusStatus)
        {
            Focus();
        }
        #endregion
        #region INotifyPropertyChanged Members

        /// <summary>Event queue for all listeners interested in PropertyChanged events.</summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void SendPropertyChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("Text"));
            }
        }
        #endregion
        #region TextChanged
        /// <summary>Event queue for all listeners interested in TextChanged events.</summary>
        public event EventHandler TextChanged;
        /// <summary>
        /// Raises PropertyChanged for "Text" before TextChanged.
        /// </summary>
        private void SendTextChanged()
        {
            SendPropertyChanged();
            if (TextChanged != null)
            {
                TextChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        #region Variablen
        IEnumerable<IVariablen4Textbox> m_Variablen = Enumerable.Empty<IVariablen4Textbox>();

        /// <summary>
        /// Gets or sets the available Variablen
        /// </summary>
        /// <value>
        /// The variablen.
        /// </value>
        public IEnumerable<IVariablen4Textbox> Variablen
        {
            get
            {
                return m_Variablen;
            }
            set
            {
                m_Variablen = value;
            }
        }
        /// <summary>
        /// Sets the variablen using Item1 as Display Text and Item2 as Name
        /// </summary>
        /// <param name="vars">Tuple with (DisplayVariableText,TechVariableName) to create simple Varitemanables</param>
        public void SetVariablen(Tuple<string, string>[] vars)
        {
            // Deferred query: the Select runs again on every enumeration, creating new objects
            // each time.
            IEnumerable<Variablen4TextboxInt> vars2 = vars.Select(onevar =>
                new Variablen4TextboxInt()
                {
                    DisplayText = onevar.Item1,
                    Name = onevar.Item2,
                    TooltipText = onevar.Item1
                });
            m_Variablen = vars2;
        }

        /// <summary>
        /// Sets the variablen using Item1 as Display Text and Item2 as Name and Item3 as TooltipText
        /// </summary>
        /// <param name="vars">Tuple with (DisplayVariableText,TechVariableName,TooltipText) to create simple Varitemanables</param>
        public void SetVariablen(Tuple<string, string, string>[] vars)
        {
            m_Variablen = vars.Select(onevar =>
                new Variablen4TextboxInt()
                {
                    DisplayText = onevar.Item1,
                    Name = onevar.Item2,
                    TooltipText = onevar.Item3
                });
        }
        /// <summary>
        /// prepare Variablen in Text to insert into TextboxControl
        /// </summary>
        /// <param name="input">The text</param>
        /// <param name="vars">the information which Variablen-textid should be replaced with which Displaytext</param>
        /// <returns></returns>
        public static string Variablen2HTML(string input, IEnumerable<IVariablen4Textbox> vars)
        {
            string res = input;
            var byName = new Dictionary<string, IVariablen4Textbox>();
            foreach (var ii in vars)
            {
                if (!string.IsNullOrEmpty(ii.Name) && !byName.ContainsKey(ii.Name))
                {
                    byName.Add(ii.Name, ii);
                }
            }
            if (byName.Count == 0)
            {
                return res;
            }
            // One pass over the input, longest names first and bounded at word characters, so a name
            // inside another name, inside other text or inside an inserted tag is left alone.
            string pattern = string.Join("|", byName.Keys.OrderByDescending(n => n.Length).Select(n =>
                (Regex.IsMatch(n, @"^\w") ? @"(?<!\w)" : "") + Regex.Escape(n) + (Regex.IsMatch(n, @"\w$") ? @"(?!\w)" : "")));
            res = Regex.Replace(res, pattern, m =>
            {
                var ii = byName[m.Value];
                return string.Format("<var id=\"{0}\" text=\"{1}\" />", ii.Name, ii.DisplayText);
            });
            return res;
        }
        /// <summary>
        /// prepare HTML  in textbox to normal Text
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static string HTML2Variablen(string input)
        {
            string res = input;
            res = g_regextag.Replace(res,
                m =>
                {
                    var capt = g_regexattr.Matches(m.Value).OfType<Match>().FirstOrDefault(maid => maid.Value.StartsWith("id="));
                    if (capt != null)
                    {
                        return capt.Value.Replace("id=", "").Trim('"', ' ');
                    }
                    return "";
                }
                );
            return res;
        }

        /// <summary>
        /// Non-greedy up to the first "/&gt;", so each self-closing var tag matches on its own.
        /// </summary>
        private static Regex g_regextag = new Regex(@"(\<var .+? />)",
          RegexOptions.IgnoreCase
          | RegexOptions.ExplicitCapture
          | RegexOptions.Compiled
          | RegexOptions.IgnorePatternWhitespace);
        private static Regex g_regexattr = new Regex(@"(\w*=\""[^\""]+\"")",
          RegexOptions.IgnoreCase
          | RegexOptions.ExplicitCapture
          | RegexOptions.Compiled
          | RegexOptions.IgnorePatternWhitespace);


        #endregion
        /// <summary>Selects the text.</summary>
        ///
        /// <param name="start">(Optional) The start.</param>
        /// <param name="len">(Optional) length of the.</param>
        public void SelectText(int start = 0, int len = -1)
        {
            if (len < 0)
            {
                len = Int32.MaxValue;
            }
            if (start < 0)
            {
                start = 0;
            }
            // Note that len is handed on as the end position, not a length.
            if (!this.Enabled)
            {
                return;
            }
            SetSelection(start, len);
        }
    }
}
