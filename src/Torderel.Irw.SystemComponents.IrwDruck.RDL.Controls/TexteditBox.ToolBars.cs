/*
 * Builds and drives the floating formatting toolstrip. It holds font name and size boxes and bold,
 * italic and underline toggles. Alignment buttons are added for buffers that are not HTML, and an
 * expression button when OnEditExpression has handlers. Each control's handler turns its value
 * into a SetStyle call on the selection, which rebuilds the layout and raises TextChanged.
 * UpdateToolStrip works the other way: it parses the buffer and sets the controls to the
 * formatting of the run at the selection start. m_UpdatingToolStrip is raised meanwhile, so those
 * assignments are not written back as styles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;
using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public partial class TexteditBox
    {
        #region ToolStrip
        private void CreateToolsstrip()
        {
            m_ToolStrip = new ToolStripDropDown();
            ToolStripButton[] defbuttons = new ToolStripButton[]{
                new ToolStripButton(
                    "Fett", Resources.FI_Fett_16x16)
                {
                    // The Name doubles as the property passed to SetStyle, and the checked state
                    // becomes its value.
                    Name = "Bold",
                    CheckOnClick = true,
                    DisplayStyle = ToolStripItemDisplayStyle.Image
                },
                new ToolStripButton(
                    "Kursiv", Resources.FI_Kursiv_16x16)
                {
                    Name = "Italic",
                    CheckOnClick = true,
                    DisplayStyle = ToolStripItemDisplayStyle.Image
                },
                new ToolStripButton(
                    "Unterstrichen", Resources.FI_Unterstrichen_16x16)
                {
                    Name = "Underline",
                    CheckOnClick = true,
                    DisplayStyle = ToolStripItemDisplayStyle.Image
                },
            };
            foreach (ToolStripButton tbs in defbuttons)
            {
                tbs.Click += Style_CheckStateChanged;
            }
            ToolStripButton[] paragraphbuttons = null;
            // Alignment buttons are added only for buffers that are not HTML.
            if (!(this.m_TexteditBuffer is TexteditBufferHtmlTagSoup))
            {
                //nur wenn nicht Html
                paragraphbuttons = new ToolStripButton[]{
                    new ToolStripButton(
                        "Ausrichten linksbündig", Resources.FI_Ausrichten_linksbuendig_16x16)
                    {
                        // These names are the paths sent to SetStyle. UpdateToolStrip also looks
                        // the buttons up by these names.
                        Name = "Paragraph/TextAlign/Left",
                        DisplayStyle = ToolStripItemDisplayStyle.Image
                    },
                    new ToolStripButton(
                        "Ausrichten zentriert", Resources.FI_Ausrichten_zentriert_16x16 )
                    {
                        Name = "Paragraph/TextAlign/Center",
                        DisplayStyle = ToolStripItemDisplayStyle.Image
                    },
                    new ToolStripButton(
                        "Ausrichten rechtsbündig", Resources.FI_Ausrichten_rechtsbuendig_16x16)
                    {
                        Name = "Paragraph/TextAlign/Right",
                        DisplayStyle = ToolStripItemDisplayStyle.Image
                    },
                };
                foreach (ToolStripButton tbs in paragraphbuttons)
                {
                    tbs.Click += Paragraph_CheckStateChanged;
                }
            }
            ToolStripFontNameCombobox tsb_fontname = new ToolStripFontNameCombobox()
            {
                Name = "FontFamily",
            };
            tsb_fontname.SelectedIndexChanged += FontFamily_SelectedIndexChanged;
            m_ToolStrip.Items.Add(tsb_fontname);
            ToolStripFontSizeCombobox tsb_fontsize = new ToolStripFontSizeCombobox()
            {
                Name = "FontSize",
            };
            tsb_fontsize.SelectedIndexChanged += FontSize_SelectedIndexChanged;
            m_ToolStrip.Items.Add(tsb_fontsize);
            tsb_fontname.DropDownClosed += FontDropDownClosed;
            tsb_fontsize.DropDownClosed += FontDropDownClosed;

            m_ToolStrip.Items.AddRange(defbuttons);
            if (paragraphbuttons != null)
            {
                m_ToolStrip.Items.AddRange(paragraphbuttons);
            }
            m_ToolStrip.GripMargin = new Padding(0);
            m_ToolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            m_ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            // With AutoClose off, the strip stays open while the user works in the text.
            // DestroyToolstrip or Escape closes it.
            m_ToolStrip.AutoClose = false;
            m_ToolStrip.AutoSize = true;

            // The expression button appears only when someone handles OnEditExpression.
            if (this.OnEditExpression != null)
            {
                ToolStripButton btncondition = new ToolStripButton(
                    "Ausdruck", Resources.FI_Ausdruck_16x16)
                {
                    Name = "Ausdruck",
                    DisplayStyle = ToolStripItemDisplayStyle.Image
                };
                m_ToolStrip.Items.Add(btncondition);
                btncondition.Click += (s, e) =>
                {
                    // The handler gets the selection's right edge as the position to work at.
                    this.OnEditExpression(this, new DataEventArgs<int>(m_SelectionInfo.Right));
                };
            }
            // Clicking any item closes the context menu, and closing the strip closes it too, so
            // both go away together.
            m_ToolStrip.ItemClicked += (a1, a2) =>
            {
                CloseContextMenu();
            };
            m_ToolStrip.Closed += (s, e) =>
            {
                ContextMenuStrip.Close();
            };
        }

        private void ShowToolStrip(Point location, ToolStripDropDownDirection direction)
        {
            // With formatting disabled the strip is never shown, and an existing one is removed.
            if (this.DisableFormating)
            {
                DestroyToolstrip();
                return;
            }
            if (m_ToolStrip == null)
            {
                CreateToolsstrip();
            }

            m_ToolStrip.Show(location, direction);
            // The controls are set to the formatting at the selection after the strip is shown.
            UpdateToolStrip();
        }

        private void ShowToolstripAfterSelection()
        {
            RectangleF rc = ApplyVertAligment(m_RC);
            // The strip is placed below the selection's right edge. An empty rectangle there falls
            // back to the character before.
            RectangleF pos = m_Paragraphs.GetPosition(rc, m_SelectionInfo.Right);
            if (pos.IsEmpty)
            {
                pos = m_Paragraphs.GetPosition(rc, Math.Max(0, m_SelectionInfo.Right - 1));
            }
            pos.Y += m_Offset.Y;
            pos.X += m_Offset.X;
            // The corner is limited to the client size and then converted to screen coordinates.
            PointF botm = PointFEx.Min(pos.BottomRight(), new Point(this.ClientSize));
            ShowToolStrip(this.PointToScreen(Point.Round(botm)), ToolStripDropDownDirection.BelowRight);
        }
        #region Changevalues left toolbar
        private void FontDropDownClosed(object sender, EventArgs e)
        {
            // Focus returns to the text when a font box closes its list.
            this.Select();
            CloseContextMenu();
        }

        private void FontFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes that UpdateToolStrip makes are ignored.
            if (m_UpdatingToolStrip)
            {
                return;
            }
            ToolStripFontNameCombobox tsBox = sender as ToolStripFontNameCombobox;
            if (tsBox == null || !tsBox.isPopulated) return;
            object selectedFont = tsBox.SelectedItem;
            if (selectedFont == null)
            {
                return;
            }
            string fontName = selectedFont.ToString();
            // The <standard> entry means Arial.
            if (String.Compare(fontName, "<standard>", StringComparison.OrdinalIgnoreCase) == 0)
            {
                fontName = "Arial";
            }
            SetStyle("font-family", fontName);
        }

        private void FontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_UpdatingToolStrip)
            {
                return;
            }
            var tsSizeBox = sender as ToolStripFontSizeCombobox;
            if (tsSizeBox == null || !tsSizeBox.isPopulated) return;
            object selectedFont = tsSizeBox.SelectedItem;
            if (selectedFont == null)
            {
                return;
            }
            string fontsize = selectedFont.ToString();
            if (String.Compare(fontsize, "<standard>", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The <standard> entry means 10pt.
                fontsize = "10pt";
            }
            SetStyle("font-size", fontsize);
        }

        void SetStyle(string prop, string val)
        {
            // Thirty characters are reserved on top of the selection for the markup a style change
            // may add.
            if (!check4MaxText(30 + m_SelectionInfo.Length))
            {
                return;
            }
            // tags verklemmen sich in die style-aenderung beim blindtext
            if ((m_SelectionInfo.Length == 0) && !prop.StartsWith("Paragraph"))
            {
                // With no selection, a character style applies to the range from PrevWord to
                // EndWord around the caret. Paragraph properties apply at the caret itself.
                var ws = new Range();
                ws.Start = m_TexteditBuffer.PrevWord(m_SelectionInfo.Left);
                ws.End = m_TexteditBuffer.EndWord(m_SelectionInfo.Left);
                m_TexteditBuffer.SetStyle(ws.Left, ws.Length, prop, val);
            }
            else
            {
                m_TexteditBuffer.SetStyle(m_SelectionInfo.Left, m_SelectionInfo.Length, prop, val);
            }
            // Paragraphs and layout are rebuilt (which also pushes an undo state), but the
            // selection is left as it was.
            CreateParagraphs();
            ResizeParagraphs();

            this.SendTextChanged();
        }

        private void Style_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.m_UpdatingToolStrip)
            {
                return;
            }
            ToolStripButton tsb_button = sender as ToolStripButton;
            if (tsb_button != null)
            {
                // The checked state is sent as text, for example "True" when bold is switched on.
                SetStyle(tsb_button.Name, tsb_button.Checked.ToString());
            }
        }

        private void Paragraph_CheckStateChanged(object sender, EventArgs e)
        {
            if (m_UpdatingToolStrip)
            {
                return;
            }
            if (!check4MaxText(30 + m_SelectionInfo.Length))
            {
                return;
            }
            ToolStripButton tsb_button = sender as ToolStripButton;
            if (tsb_button != null)
            {
                // A click always leaves the clicked alignment button checked. The other two are
                // then cleared, so only one stays checked.
                tsb_button.Checked = true;
                SetStyle(tsb_button.Name, tsb_button.Checked.ToString());
                if (m_ToolStrip.Items.Count > 5)
                {
                    ((ToolStripButton)m_ToolStrip.Items["Paragraph/TextAlign/Left"]).Checked = tsb_button.Name == "Paragraph/TextAlign/Left";
                    ((ToolStripButton)m_ToolStrip.Items["Paragraph/TextAlign/Right"]).Checked = tsb_button.Name == "Paragraph/TextAlign/Right";
                    ((ToolStripButton)m_ToolStrip.Items["Paragraph/TextAlign/Center"]).Checked = tsb_button.Name == "Paragraph/TextAlign/Center";
                }
            }
            CloseContextMenu();
        }

        /// <summary>Updates the tool strip.</summary>
        private void UpdateToolStrip()
        {
            if (m_ToolStrip == null)
            {
                return;
            }
            // Assignments to the controls below raise their change events. The flag makes those
            // handlers return without writing styles.
            m_UpdatingToolStrip = true;
            try
            {
                int textlen = m_TexteditBuffer.GetTextLength();
                Buffer2Font b2f = new Buffer2Font();
                b2f.TextRange = (b2f7, s, r) =>
                {
                    var paasnalgn = b2f7.Alignment;
                    // The run that contains the selection start sets the controls. A caret at the
                    // very end of the text uses the run that ends there.
                    if (r.Contains(m_SelectionInfo.Left) || ((m_SelectionInfo.Left == textlen) && (r.End == textlen)))
                    {
                        ((ToolStripButton)m_ToolStrip.Items["Bold"]).Checked = (b2f7.FontStyle & FontStyle.Bold) == FontStyle.Bold;
                        ((ToolStripButton)m_ToolStrip.Items["Italic"]).Checked = (b2f7.FontStyle & FontStyle.Italic) == FontStyle.Italic;
                        ((ToolStripButton)m_ToolStrip.Items["Underline"]).Checked = (b2f7.FontStyle & FontStyle.Underline) == FontStyle.Underline;
                        ((ToolStripFontNameCombobox)m_ToolStrip.Items["FontFamily"]).SetSel(b2f7.FontFamily);
                        ((ToolStripFontSizeCombobox)m_ToolStrip.Items["FontSize"]).SetSel((float)b2f7.FontSize);
                        // The alignment buttons are set only when they exist, which is not the
                        // case for HTML buffers.
                        if (m_ToolStrip.Items.ContainsKey("Paragraph/TextAlign/Left"))
                        {
                            ((ToolStripButton)m_ToolStrip.Items["Paragraph/TextAlign/Left"]).Checked = (b2f7.Alignment == TexteditBuffer.TextAlignment.Left);
                            ((ToolStripButton)m_ToolStrip.Items["Paragraph/TextAlign/Right"]).Checked = (b2f7.Alignment == TexteditBuffer.TextAlignment.Right);
                            ((ToolStripButton)m_ToolStrip.Items["Paragraph/TextAlign/Center"]).Checked = (b2f7.Alignment == TexteditBuffer.TextAlignment.Center);
                        }
                    }
                };
                m_TexteditBuffer.Parse(b2f);
            }
            finally
            {
                // The flag is cleared even if parsing throws.
                m_UpdatingToolStrip = false;
            }
        }
        #endregion
        #endregion
    }
}
