/*
 * Builds, rebuilds and tears down the edit box's right-click menu and links it to the formatting
 * toolstrip. CreateContextmenu adds the clipboard items and a select-all item. When variables are
 * set, it also adds a submenu whose clicks insert the chosen variable. Before the menu opens, cut
 * and copy are enabled only for a non-empty selection and the toolstrip is shown above the menu;
 * after the menu closes, the toolstrip is hidden again. RecreateToolstripContextmenu rebuilds both
 * menus, so they match the current buffer and variable list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public partial class TexteditBox
    {
        #region Context menu
        private void RecreateToolstripContextmenu()
        {
            // The old toolstrip is destroyed, not rebuilt: ShowToolStrip creates a new one the
            // next time it is needed. The new context menu reads m_Variablen as it stands now.
            DestroyContextMenu();
            DestroyToolstrip();
            CreateContextmenu();
        }

        private void DestroyContextMenu()
        {
            // The property is cleared before the old menu is disposed, so the control never holds
            // a disposed menu. A box without a menu, for example one that is disabled, stops here.
            var mnu = ContextMenuStrip;
            ContextMenuStrip = null;
            if (mnu == null)
            {
                return;
            }
            mnu.Closed -= new ToolStripDropDownClosedEventHandler(contextmenu_Closed);
            mnu.Dispose();
        }

        private void CloseContextMenu()
        {
            // Called from toolstrip and font-box events, so the menu closes together with the
            // toolstrip.
            ContextMenuStrip.Close();
        }

        private void CreateContextmenu()
        {
            // A disabled box gets no menu. The Enabled setter calls this again when the box is
            // enabled.
            if (!Enabled)
            {
                return;
            }
            ToolStripMenuItem cutToolStripMenuItem = new ToolStripMenuItem();
            cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            // The same Ctrl+X combination is also caught by ProcessKey; both paths end in DoCut.
            cutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            cutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            cutToolStripMenuItem.Text = "Ausschneiden";
            cutToolStripMenuItem.Click += (o, s) =>
            {
                DoCut();
            };
            ToolStripMenuItem copyToolStripMenuItem = new ToolStripMenuItem();
            copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            copyToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            copyToolStripMenuItem.Text = "Kopieren";
            copyToolStripMenuItem.Click += (o, s) =>
            {
                DoCopy();
            };
            ToolStripMenuItem pasteToolStripMenuItem = new ToolStripMenuItem();
            pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            pasteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            pasteToolStripMenuItem.Text = "Einfügen";
            pasteToolStripMenuItem.Click += (o, s) =>
            {
                DoPaste();
            };
            ToolStripSeparator toolStripSeparator4 = new ToolStripSeparator();
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(149, 6);
            ToolStripMenuItem selectAllToolStripMenuItem = new ToolStripMenuItem();
            selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            selectAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            selectAllToolStripMenuItem.Text = "&Alles markieren";
            selectAllToolStripMenuItem.Click += (o, s) =>
            {
                DoSelectAll();
            };
            // Each variable becomes an item whose Name is the variable's technical name and whose
            // Text is its display text. These are the id and text that AddVariable writes into the
            // var tag. ToArray evaluates m_Variablen once, which matters because SetVariablen
            // stores a lazy Select.
            var toolStripVars = this.m_Variablen.Select(t => new ToolStripMenuItem()
            {
                Name = t.Name,
                Text = t.DisplayText,
                Tag = t
            }).ToArray();
            var contextmenu = new ContextMenuStrip();
            contextmenu.Items.AddRange(new ToolStripItem[]
            {
                cutToolStripMenuItem,
                copyToolStripMenuItem,
                pasteToolStripMenuItem,
                toolStripSeparator4,
                selectAllToolStripMenuItem,
            });
            // The Variablen submenu is added only when there is at least one variable.
            if (toolStripVars.Any())
            {
                ToolStripMenuItem menu = new ToolStripMenuItem
                {
                    Name = "varsToolStripMenuItem",
                    Text = "Variablen"
                };
                menu.DropDownItems.AddRange(toolStripVars);
                contextmenu.Items.Add(menu);
                // Clicks on the submenu's items arrive here, so AddVariable gets the clicked
                // item's Name as the id and its Text as the display text.
                menu.DropDownItemClicked += (s, e) =>
                {
                    AddVariable(e.ClickedItem.Name, e.ClickedItem.Text);
                };
            }
            this.ContextMenuStrip = contextmenu;

            contextmenu.Opening += Contextmenu_Opening;
            contextmenu.Closing += contextmenu_closing;
            contextmenu.Closed += contextmenu_Closed;
        }

        void Contextmenu_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip mnu = sender as ContextMenuStrip;
            if (mnu != null)
            {
                // Cut and copy need a selection of at least one character. Paste and select-all
                // stay enabled.
                mnu.Items["copyToolStripMenuItem"].Enabled = (m_SelectionInfo.Length > 0);
                mnu.Items["cutToolStripMenuItem"].Enabled = (m_SelectionInfo.Length > 0);
                // The formatting toolstrip is opened at the menu's location, growing upward, so
                // both appear together.
                ShowToolStrip(mnu.Location, ToolStripDropDownDirection.AboveRight);
            }
        }


        void contextmenu_closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
        }

        void contextmenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The toolstrip may not exist, for example when DisableFormating made ShowToolStrip
            // destroy it.
            if (m_ToolStrip == null)
            {
                return;
            }
            // The toolstrip is only hidden, so the next menu opening can show the same strip
            // again.
            m_ToolStrip.Hide();
        }
        #endregion
    }
}
