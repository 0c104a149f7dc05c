/*
 * Lets the report designer nudge or resize the selected items with the arrow keys, record undo
 * entries, snap dragged edges to guide lines and highlight the item under the mouse. Every change
 * to the report's XML goes through XEle_Changing and XEle_Changed into m_UndoManager.
 * XEle_Changed, Undo and Redo then queue a one-shot Application_Idle callback, which raises
 * ReportChanged and takes an undo snapshot. Snapping reads sorted guide positions from the adorner
 * marker layer and keeps them in m_Snaplines until ClearSnapLines drops them. Hover state lives in
 * m_HoverItem, and the highlight variants save and restore the original style of the element they
 * change.
 */
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Image = System.Drawing.Image;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
	public partial class DesignView : PaintableControl, IDesignView
	{
		/// <summary>
		/// Plain arrow keys move each selected ReportItem by 10 (Left/Top), and Shift changes
		/// Width/Height instead. Ctrl lowers the step to 1, so Ctrl+Shift+Right adds 1 to each
		/// Width. Selected entries that are not ReportItems are skipped, and keys other than the
		/// four arrows leave Handled false.
		/// </summary>
		private void ProcessMoveKeys(KeyEventArgs keydata)
		{
			bool resize;
			Action<ReportItem> shrinkWidth = null;
			Action<ReportItem> moveLeft = null;
			Action<ReportItem> growHeight = null;
			Action<ReportItem> growWidth = null;
			Action<ReportItem> moveRight = null;
			Action<ReportItem> moveUp = null;
			Action<ReportItem> shrinkHeight = null;
			Action<ReportItem> moveDown = null;
			float step = 10f;
			if (keydata.Modifiers.HasFlag(Keys.Control))
			{
				step = 1f;
			}
			resize = keydata.Modifiers.HasFlag(Keys.Shift);
			switch (keydata.KeyCode)
			{
				case Keys.Left:
					{
						if (!resize)
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (moveLeft == null)
							{
								moveLeft = (ReportItem e) => this.SetProp(e, "Left", -step);
							}
							items.ForAll<ReportItem>(moveLeft);
						}
						else
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (shrinkWidth == null)
							{
								shrinkWidth = (ReportItem e) => this.SetProp(e, "Width", -step);
							}
							items.ForAll<ReportItem>(shrinkWidth);
						}
						// Setting Handled stops Windows Forms from passing the arrow key on, for
						// example to focus navigation.
						keydata.Handled = true;
						break;
					}
				case Keys.Up:
					{
						if (!resize)
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (moveUp == null)
							{
								moveUp = (ReportItem e) => this.SetProp(e, "Top", -step);
							}
							items.ForAll<ReportItem>(moveUp);
						}
						else
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (shrinkHeight == null)
							{
								shrinkHeight = (ReportItem e) => this.SetProp(e, "Height", -step);
							}
							items.ForAll<ReportItem>(shrinkHeight);
						}
						keydata.Handled = true;
						break;
					}
				case Keys.Right:
					{
						if (!resize)
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (moveRight == null)
							{
								moveRight = (ReportItem e) => this.SetProp(e, "Left", step);
							}
							items.ForAll<ReportItem>(moveRight);
						}
						else
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (growWidth == null)
							{
								growWidth = (ReportItem e) => this.SetProp(e, "Width", step);
							}
							items.ForAll<ReportItem>(growWidth);
						}
						keydata.Handled = true;
						break;
					}
				case Keys.Down:
					{
						if (!resize)
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (moveDown == null)
							{
								moveDown = (ReportItem e) => this.SetProp(e, "Top", step);
							}
							items.ForAll<ReportItem>(moveDown);
						}
						else
						{
							IEnumerable<ReportItem> items = this.m_SelectedReportElements.OfType<ReportItem>();
							if (growHeight == null)
							{
								growHeight = (ReportItem e) => this.SetProp(e, "Height", step);
							}
							items.ForAll<ReportItem>(growHeight);
						}
						keydata.Handled = true;
						break;
					}
			}
		}

		/// <summary>
		/// Reads the named size, or a default RDLSize if it is absent, and adds diff. The sum is
		/// then clamped at 0 for every item except a Line, rounded to whole millimetres and written
		/// back. For example, a sum whose ToMM is 2.4 is stored as 2, and a negative sum on a
		/// Textbox is stored as 0.
		/// </summary>
		private void SetProp(ReportItem ele, string name, float diff)
		{
			RDLSize current = ele.GetProperty<RDLSize>(name, new RDLSize());
			RDLSize size = current + diff;
			if (!(ele is Line))
			{
				size = (RDLSize)size.ToMM().Max(0f);
			}
			// Math.Round defaults to banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
			size = (RDLSize)(float)Math.Round(size.ToMM());
			ele.SetProperty<RDLSize>(name, size);
		}

		/// <summary>
		/// Lock-free subscription: it combines the handler with the delegate it read, then
		/// publishes the result with CompareExchange. If another thread replaced the field in the
		/// meantime, the returned value differs, and the loop retries with that newer delegate.
		/// </summary>
		public event EventHandler ReportChanged
		{
			add
			{
				EventHandler current = this.m_ReportChanged;
				while (true)
				{
					EventHandler expected = current;
					EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
					current = Interlocked.CompareExchange<EventHandler>(ref this.m_ReportChanged, combined, expected);
					if ((object)current == (object)expected)
					{
						break;
					}
				}
			}
			remove
			{
				EventHandler current = this.m_ReportChanged;
				while (true)
				{
					EventHandler expected = current;
					EventHandler reduced = (EventHandler)Delegate.Remove(expected, value);
					current = Interlocked.CompareExchange<EventHandler>(ref this.m_ReportChanged, reduced, expected);
					if ((object)current == (object)expected)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Acts as a one-shot callback: it unsubscribes itself first so it does not run on every
		/// later idle pass. Each -= removes only one subscription, so two removals clear a handler
		/// that was added twice. If a mouse button is down, ReportChanged is skipped until the next
		/// change queues the callback again. The undo snapshot is taken either way.
		/// </summary>
		internal void Application_Idle(object sender, EventArgs e)
		{
			System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
			System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
			if (Control.MouseButtons == MouseButtons.None && this.m_ReportChanged != null)
			{
				this.m_ReportChanged(this, EventArgs.Empty);
			}
			if (this.m_UndoManager != null)
			{
				this.m_UndoManager.SnapShot();
			}
		}

		/// <summary>
		/// Records the pre-change state for undo while the report has events enabled. It relies on
		/// m_UndoManager being set, because it is not checked here.
		/// </summary>
		private void XEle_Changing(object sender, XObjectChangeEventArgs e)
		{
			if (!this.m_Drawer.Report.EnableEvents)
			{
				return;
			}
			this.hasChanges = true;
			this.m_UndoManager.DoUndo(sender, e);
		}

		private void XEle_Changed(object sender, XObjectChangeEventArgs e)
		{
			if (!this.m_Drawer.Report.EnableEvents)
			{
				return;
			}
			// Removes up to two pending subscriptions and then adds one, so a burst of XML changes
			// queues a single idle callback.
			System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
			System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
			System.Windows.Forms.Application.Idle += new EventHandler(this.Application_Idle);
			this.hasChanges = true;
			this.m_UndoManager.DoUndo(sender, e);
		}

		/// <summary>
		/// Replays the most recent undo group, then queues the idle callback so listeners and the
		/// snapshot follow the restored state. The selection is cleared afterwards. Invalidate sits
		/// in finally, so the view repaints even when Pop or the replay throws, and that exception
		/// still propagates.
		/// </summary>
		internal void Undo()
		{
			try
			{
				IEnumerable<UndoManager.UndoRedoBufferElement> uR = this.m_UndoManager.Pop();
				this.m_UndoManager.ExecuteUndoRedo(uR, false, true);
				System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
				System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
				System.Windows.Forms.Application.Idle += new EventHandler(this.Application_Idle);
				this.SelectedReportElements = null;
			}
			finally
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Mirrors Undo with RedoPop and a true first flag. Unlike Undo, it swallows every
		/// exception and does not invalidate the view itself.
		/// </summary>
		internal void Redo()
		{
			try
			{
				IEnumerable<UndoManager.UndoRedoBufferElement> uR = this.m_UndoManager.RedoPop();
				this.m_UndoManager.ExecuteUndoRedo(uR, true, true);
				System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
				System.Windows.Forms.Application.Idle -= new EventHandler(this.Application_Idle);
				System.Windows.Forms.Application.Idle += new EventHandler(this.Application_Idle);
				this.SelectedReportElements = null;
			}
			catch
			{
			}
		}

		internal bool CanRedo
		{
			get
			{
				return this.m_UndoManager.CanRedo;
			}
		}

		internal bool CanUndo
		{
			get
			{
				return this.m_UndoManager.CanUndo;
			}
		}

		/// <summary>
		/// Searches the siblings after the first selected element, then wraps around to those
		/// before it, keeping only report-item element names. The first match becomes the only
		/// selection. With siblings A, B, C and B selected, the order is C, A, so C is chosen; with
		/// C selected, it wraps to A.
		/// </summary>
		private void SelectNext()
		{
			ReportBase first = this.m_SelectedReportElements.FirstOrDefault<ReportBase>();
			if (first == null)
			{
				return;
			}
			XElement sibling = (from e in first.XEle.ElementsAfterSelf().Concat<XElement>(first.XEle.ElementsBeforeSelf())
			where ReportItem.ItemsXNames.Contains<XName>(e.Name)
			select e).FirstOrDefault<XElement>();
			if (sibling == null)
			{
				return;
			}
			this.SelectedReportElements = new ReportBase[] { (ReportElement)sibling };
		}

		/// <summary>
		/// Walks the same wrapped order as SelectNext but takes the last match. With B selected
		/// among A, B, C, the order C, A yields A; with A selected, the order B, C yields C.
		/// </summary>
		private void SelectPrev()
		{
			ReportBase first = this.m_SelectedReportElements.FirstOrDefault<ReportBase>();
			if (first == null)
			{
				return;
			}
			XElement sibling = (from e in first.XEle.ElementsAfterSelf().Concat<XElement>(first.XEle.ElementsBeforeSelf())
			where ReportItem.ItemsXNames.Contains<XName>(e.Name)
			select e).LastOrDefault<XElement>();
			if (sibling == null)
			{
				return;
			}
			this.SelectedReportElements = new ReportBase[] { (ReportElement)sibling };
		}

		/// <summary>
		/// Ctrl+A first goes to the focused adorner, but the selection is still replaced
		/// afterwards.
		/// </summary>
		internal void SelectAll()
		{
			ReportElement container;
			ReportItems items;
			if (this.FocusedAdorner != null)
			{
				this.FocusedAdorner.ProcessKey(new KeyEventArgs(Keys.A | Keys.Control));
			}
			ReportBase first = this.m_SelectedReportElements.FirstOrDefault<ReportBase>();
			if (first != null)
			{
				// The container is the Body, PageHeader or PageFooter that encloses the first
				// selected element, checked in that order. With nothing selected, the body of the
				// report's first section is used.
				container = (ReportElement)first.Ancestor<Body>() ?? (ReportElement)first.Ancestor<PageHeader>() ?? first.Ancestor<PageFooter>();
			}
			else
			{
				container = null;
			}
			ReportElement body = container ?? this.m_Drawer.Report.FirstSection().Body;
			// A container without report items leaves the selection unchanged.
			if (body.hasReportItems)
			{
				items = (ReportItems)body.GetOrCreateElement("ReportItems");
				this.SelectedReportElements = items.Children.ToArray<ReportItem>();
			}
		}

		/// <summary>
		/// Records the edited element's XML as a value change before the drawer gets the adorner,
		/// so later input can be rolled back by Undo. A null adorner skips the undo entry but is
		/// still passed on.
		/// </summary>
		internal void SetInputAdorner(IReportItemAdorner reportItemAdorner)
		{
			if (reportItemAdorner != null && reportItemAdorner.Element != null)
			{
				this.m_UndoManager.DoUndo(reportItemAdorner.Element.XEle, new XObjectChangeEventArgs(XObjectChange.Value));
			}
			this.m_ItemAdornerDrawer.SetInputAdorner(reportItemAdorner);
		}

		public Image PageBackgroundImage
		{
			get
			{
				return this.m_PageBackgroundImage;
			}
			// A metafile is rasterised at a scale of HorizontalResolution/192. A 96-DPI metafile
			// 1000 units wide gives scale 0.5 and a 2000-pixel-wide bitmap.
			set
			{
				if (value is Metafile)
				{
					float scale = value.HorizontalResolution / 192f;
					Bitmap bitmap = new Bitmap(value, new Size((int)((float)value.Width / scale), (int)((float)value.Height / scale)));
					this.m_PageBackgroundImage = bitmap;
				}
				else
				{
					this.m_PageBackgroundImage = value;
					// For bitmaps, the colour at pixel (1,1) is made transparent in the passed-in
					// bitmap itself. GetPixel throws for images smaller than 2×2.
					if (this.m_PageBackgroundImage is Bitmap)
					{
						Color pixel = ((Bitmap)this.m_PageBackgroundImage).GetPixel(1, 1);
						((Bitmap)this.m_PageBackgroundImage).MakeTransparent(pixel);
					}
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Drops the cached guide positions, so the next GetSnapLine rebuilds them from the current
		/// marker layer.
		/// </summary>
		private void ClearSnapLines()
		{
			this.m_Snaplines = null;
		}

		/// <summary>
		/// Builds the cache lazily, one array per snap type, indexed by the enum value; the five
		/// slots require values 0 to 4. Each array holds every snap-point marker's value for that
		/// type, sorted ascending.
		/// </summary>
		private float[] GetSnapLine(ReportItemAdornerSnapPoints.SnapPointType t)
		{
			if (this.m_Snaplines == null)
			{
				this.m_Snaplines = new float[5][];
			}
			if (this.m_Snaplines[(int)t] == null)
			{
				this.m_Snaplines[(int)t] = 
					(from ne in this.m_ItemAdornerDrawer.MarkerLayer.OfType<ReportItemAdornerSnapPoints>()
					select ne.GetValue(t) into f
					orderby f
					select f).ToArray<float>();
			}
			return this.m_Snaplines[(int)t];
		}

		/// <summary>
		/// Holding Ctrl turns snapping off. Otherwise X snaps against Left guides and Y against Top
		/// guides, each on its own.
		/// </summary>
		internal SizeF CheckSnap(PointF pnt, SizeF diff, bool topleft)
		{
			if (Control.ModifierKeys.HasFlag(Keys.Control))
			{
				return diff;
			}
			PointF offset = diff.ToPointF();
			PointF snapped = new PointF()
										{ Y = this.GetSnapOffset(ReportItemAdornerSnapPoints.SnapPointType.Top, pnt.Y, offset.Y),
											X = this.GetSnapOffset(ReportItemAdornerSnapPoints.SnapPointType.Left, pnt.X, offset.X) };
			return new SizeF(snapped);
		}

		/// <summary>
		/// Computes one adjusted offset from the top-left edges and one from the bottom-right
		/// edges, and returns the one closer to the requested diff, with ties going to
		/// bottom-right. For diff (5,5), a top-left result (6,5) at distance 1 beats a bottom-right
		/// result (5,3) at distance 2.
		/// </summary>
		internal SizeF CheckSnap(RectangleF rc, SizeF diff)
		{
			if (Control.ModifierKeys.HasFlag(Keys.Control))
			{
				return diff;
			}
			PointF offset = diff.ToPointF();
			PointF topLeft = new PointF()
										{ Y = this.GetSnapOffset(ReportItemAdornerSnapPoints.SnapPointType.Top, rc.Top, diff.Height),
											X = this.GetSnapOffset(ReportItemAdornerSnapPoints.SnapPointType.Left, rc.Left, diff.Width) };
			PointF bottomRight = new PointF()
										{ Y = this.GetSnapOffset(ReportItemAdornerSnapPoints.SnapPointType.Bottom, rc.Bottom, diff.Height),
											X = this.GetSnapOffset(ReportItemAdornerSnapPoints.SnapPointType.Right, rc.Right, diff.Width) };
			float topLeftDistance = offset.Distance(topLeft);
			float bottomRightDistance = offset.Distance(bottomRight);
			return (topLeftDistance < bottomRightDistance ? new SizeF(topLeft) : new SizeF(bottomRight));
		}

		/// <summary>
		/// Candidate guides are those where Nearby holds with tolerance 3 but not with 1E-06, so a
		/// position already on a guide is not pulled to another. The nearest candidate wins, and
		/// the return value is the offset that lands val exactly on it. For val 10 and diff 4.5
		/// with guide 15 qualifying, it returns 5; with no candidate, diff is returned unchanged.
		/// </summary>
		private float GetSnapOffset(ReportItemAdornerSnapPoints.SnapPointType spt, float val, float diff)
		{
			float newValue = val + diff;
			IEnumerable<float> candidates = 
				from f in this.GetSnapLine(spt)
				where (!f.Nearby(newValue, 3f) ? false : !f.Nearby(newValue, 1E-06f))
				select f;
			float[] array = (
				from f in candidates
				orderby Math.Abs(newValue - f)
				select f).ToArray();
			if (!array.Any<float>())
			{
				return diff;
			}
			return array[0] - val;
		}

		/// <summary>
		/// Each call adds a dash-dot frame adorner for the hovered element to the marker layer. It
		/// also draws a glow around the element's absolute rectangle, grown by 0.2 on each side.
		/// </summary>
		private void HighlightHover(Graphics gr)
		{
			if (this.m_HoverItem != null)
			{
				RectangleF absoluteRect = this.m_HoverItem.GetAbsoluteRect();
				using (Brush solidBrush = new SolidBrush(Color.Gainsboro))
				{
					absoluteRect.Inflate(0.2f, 0.2f);
					this.m_ItemAdornerDrawer.MarkerLayer.Add(new ReportItemAdornerFrame(this.HoveredReportElement)
															 { DashStyle = DashStyle.DashDot });
					EMFMultiPageControl.DrawGlow(gr, absoluteRect, new SizeF(2f, 2f), Color.FromArgb(238, 255, 200));
				}
			}
		}

		/// <summary>
		/// Converts the mouse position to world coordinates, tells the adorner drawer, and hovers
		/// the first ReportItem under that point. The hover becomes null when nothing is hit or
		/// there is no drawer. Any exception is swallowed and leaves the previous hover in place.
		/// </summary>
		private void CheckHoverElement()
		{
			try
			{
				PointF world = this.ToWorld((Graphics)null, this.MousePos);
				this.m_ItemAdornerDrawer.OnMouseHover(world);
				ReportElement reportElement = null;
				if (this.m_Drawer != null)
				{
					reportElement = (from e in this.m_Drawer.FindElement(world).OfType<ReportItem>()
									 select e).FirstOrDefault<ReportItem>();
				}
				this.HoveredReportElement = reportElement;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Restores the previous element's saved background before changing the new one. ToArgb is
		/// signed, so for opaque colours the comparison follows the packed RGB value. Colours up to
		/// 0x666666, such as black, are lightened; others, such as white, are darkened. Transparent
		/// or missing backgrounds are left as they are.
		/// </summary>
		private void HighlightHoverElementVariante1()
		{
			int threshold = Color.FromArgb(102, 102, 102).ToArgb();
			if (this.m_OldHoverReportElement == null || this.m_OldHoverReportElement != this.m_HoverItem)
			{
				if (this.m_OldHoverReportElement != null && this.m_OldHoverReportElement.Style != null)
				{
					this.m_OldHoverReportElement.Style.BackgroundColor = (RDLColor)this.m_BackColorFromHoverReportElement;
				}
				this.m_OldHoverReportElement = this.m_HoverItem;
				if (this.m_HoverItem != null)
				{
					this.m_BackColorFromHoverReportElement = (Color)this.m_HoverItem.Style.BackgroundColor;
					if (this.m_HoverItem.Style.BackgroundColor != null && (Color)this.m_HoverItem.Style.BackgroundColor != Color.Transparent)
					{
						this.m_HoverItem.Style.BackgroundColor = (RDLColor)(this.m_BackColorFromHoverReportElement.ToArgb() <= threshold ? ControlPaint.LightLight((Color)this.HoveredReportElement.Style.BackgroundColor) : ControlPaint.Dark((Color)this.HoveredReportElement.Style.BackgroundColor));
					}
				}
			}
		}

		/// <summary>
		/// Same save-and-restore cycle as Variante1, but it sets the hovered background to
		/// transparent.
		/// </summary>
		private void HighlightHoverElementVariante2()
		{
			if (this.m_OldHoverReportElement == null || this.m_OldHoverReportElement != this.m_HoverItem)
			{
				if (this.m_OldHoverReportElement != null && this.m_OldHoverReportElement.Style != null)
				{
					this.m_OldHoverReportElement.Style.BackgroundColor = (RDLColor)this.m_BackColorFromHoverReportElement;
				}
				this.m_OldHoverReportElement = this.m_HoverItem;
				if (this.m_HoverItem != null)
				{
					this.m_BackColorFromHoverReportElement = (Color)this.m_HoverItem.Style.BackgroundColor;
					this.m_HoverItem.Style.BackgroundColor = (RDLColor)Color.Transparent;
				}
			}
		}

		/// <summary>
		/// Saves a clone of the hovered element's border and restores it on the previous element
		/// when the hover moves. Only elements with a non-transparent background get the double
		/// grey "0,7mm" border.
		/// </summary>
		private void HighlightHoverElementVariante3()
		{
			if (this.m_OldHoverReportElement == null || this.m_OldHoverReportElement != this.m_HoverItem)
			{
				if (this.m_OldHoverReportElement != null && this.m_OldHoverReportElement.Style != null)
				{
					this.m_OldHoverReportElement.Style.Border = this.m_BorderFromHoverReportElement;
				}
				this.m_OldHoverReportElement = this.m_HoverItem;
				if (this.m_HoverItem != null)
				{
					this.m_BorderFromHoverReportElement = (Border)this.m_HoverItem.Style.Border.Clone();
					if (this.m_HoverItem.Style.BackgroundColor != null && (Color)this.m_HoverItem.Style.BackgroundColor != Color.Transparent)
					{
						this.m_HoverItem.Style.Border.Color = (RDLColor)Color.FromArgb(101, 108, 106);
						this.m_HoverItem.Style.Border.Style = Border.StyleEnum.Double;
						this.m_HoverItem.Style.Border.Width = new RDLSize("0,7mm");
					}
				}
			}
		}

		/// <summary>
		/// The setter repaints only when the hovered element actually changes.
		/// </summary>
		public ReportElement HoveredReportElement
		{
			get
			{
				return this.m_HoverItem;
			}
			set
			{
				if (this.m_HoverItem == value)
				{
					return;
				}
				this.m_HoverItem = value;
				this.Invalidate();
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// rep must be a ReportItem; anything else makes the as-cast yield null and the Top access
		/// throw. GetLeftMM has the same requirement.
		/// </summary>
		private static float GetTopMM(ReportBase rep)
		{
			return (rep as ReportItem).Top.ToMM();
		}

		private static float GetLeftMM(ReportBase rep)
		{
			return (rep as ReportItem).Left.ToMM();
		}
	}
}
