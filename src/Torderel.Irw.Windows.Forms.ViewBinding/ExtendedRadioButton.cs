using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
  /// <summary>
  /// This class extends the standard RadioButton control.
  /// It adds an AutoSizeHeight-DP to wrap the text like like in CheckBox,
  /// but also shares there header from the old RadioButton.
  /// </summary>
  public class ExtendedRadioButton : RadioButton
  {
    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.OnTextChanged" /> event. If AutoSizeHeight is set, we should invalidate the BordersAndPadding cachings.
    /// </summary>
    /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (autoSizeHeight)
      {
        CalcBordersAndPadding();
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.OnFontChanged" /> event. If AutoSizeHeight is set, we need to invalidate the BordersAndPadding cachings.
    /// </summary>
    /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      if (autoSizeHeight)
      {
        CalcBordersAndPadding();
      }
    }

    /// <summary>
    /// Returns the height of the control for the given proposed size
    /// </summary>
    /// <param name="proposedSize">The proposed size.</param>
    /// <returns>computed size.</returns>
    public override Size GetPreferredSize(Size proposedSize)
    {
      // Falls back to the base size unless wrapping is on, the width is positive and narrower than
      // the unwrapped size; an unbounded width or empty text with an unbounded height also falls
      // back.
      if (!this.autoSizeHeight
        || (proposedSize.Width <= 0)
        || (this.cachePrefSize.Width <= proposedSize.Width)
        || (!(!string.IsNullOrEmpty(this.Text) && (proposedSize.Width != int.MaxValue)) && (proposedSize.Height == int.MaxValue)))
      {
        // No wrapping needed
        return base.GetPreferredSize(proposedSize);
      }

      // The width left for text after subtracting the cached borders; for example, 200 proposed
      // minus 30 borders leaves 170 for wrapping.
      int MarginPlusPadding = proposedSize.Width - this.cacheBordersAndPadding.Width;

      if(MarginPlusPadding < 1)
      {
        return base.GetPreferredSize(proposedSize);
      }

      // Results are cached per text width, because layout asks for the same width repeatedly; the
      // cache is cleared when text or font change.
      if (this.preferredSizeHash == null)
      {
        this.preferredSizeHash = new Dictionary<int, Size>(3);
      }

      Size computedSize;

      if (!this.preferredSizeHash.ContainsKey(MarginPlusPadding))
      {
        // Height 0 with WordBreak lets the text grow downwards to the available width; borders are
        // added back on top.
        computedSize = this.cacheBordersAndPadding + TextRenderer.MeasureText(Text, Font, new Size(MarginPlusPadding, 0), TextFormatFlags.WordBreak);

        this.preferredSizeHash[MarginPlusPadding] = computedSize;
      }
      else
      {
        computedSize = this.preferredSizeHash[MarginPlusPadding];
      }

      return computedSize;
    }

    private Size cacheBordersAndPadding = Size.Empty;
    private Size cachePrefSize = Size.Empty;
    private Dictionary<int, Size> preferredSizeHash;

    // -used for AutoSizeHeight
    /// <summary>
    /// Caches the Border and Paddings by Calling the base implementation of GetPreferredSize() with Size.Empty proposed size.
    /// </summary>
    private void CalcBordersAndPadding()
    {
      if (this.preferredSizeHash != null)
      {
        // clear our cached values first
        this.preferredSizeHash.Clear();
      }

      // The unwrapped text size, with an empty size for empty text, so the borders below come out
      // as the full preferred size.
      Size size = string.IsNullOrEmpty(Text) ? Size.Empty : TextRenderer.MeasureText(Text, 
        Font, 
        new Size(int.MaxValue, int.MaxValue), 
        TextFormatFlags.WordBreak);

      this.cachePrefSize = base.GetPreferredSize(base.GetPreferredSize(new Size(0, 0)));

      // Somehow the height works, while the width always states 1 pixel to much
      this.cachePrefSize.Width += 5;
      // Borders and padding are the preferred size minus the text; for example, 120x20 minus text
      // 95x15 gives 25x5.
      this.cacheBordersAndPadding = this.cachePrefSize - size;
    }

    // -Ende used for AutoSizeHeight

    protected override bool ShowFocusCues
    {
      get { return true; }
    }

    #region AutoSizeHeight

    private bool autoSizeHeight = false;

    /// <summary>
    /// Setting this flag activates a special AutoSize mechanism, that wraps the text for a given
    /// with and adjust the height accordingly. This way the RadioButton can be placed into an autosizing
    /// row of a TableLayoutPanel.
    /// Setting this flag automatically sets controls AutoSize true.
    /// </summary>
    [Description("Setting this flag activates a special AutoSize mechanism, that wraps the text for a given " +
    "with and adjust the height accordingly. This way the RadioButton can be placed into an autosizing " +
    "row of a TableLayoutPanel. Setting this flag automatically sets controls AutoSize true.")]
    [DefaultValue(false)]
    [Category("Extended Specific")]
    [Browsable(true)]
    public bool AutoSizeHeight
    {
      get
      {
        return this.autoSizeHeight;
      }

      set
      {
        this.autoSizeHeight = value;

        if (value)
        {
          this.AutoSize = true;
        }

        // Recomputed even when switching off, so the caches match the current text and font.
        CalcBordersAndPadding();
      }
    }

    #endregion
  }
}
