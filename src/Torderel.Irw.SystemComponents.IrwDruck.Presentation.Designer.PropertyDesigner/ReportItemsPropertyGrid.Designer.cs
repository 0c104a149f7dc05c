using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner
{
	internal class RDLLineStyleEditor : UITypeEditor
	{
		private bool m_isLine;

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance is ReportTypeDescriptor)
			{
				m_isLine = ((ReportTypeDescriptor)context.Instance).Value is Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Line;
			}
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
		    using var pen = new Pen(Color.Black);
		    if (e.Value != null)
		    {
		        switch ((Border.StyleEnum)e.Value)
		        {
		            case Border.StyleEnum.DashDot:
		                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
		                break;
		            case Border.StyleEnum.DashDotDot:
		                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
		                break;
		            case Border.StyleEnum.Dashed:
		                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
		                break;
		            case Border.StyleEnum.Dotted:
		                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
		                break;
		            case Border.StyleEnum.Double:
		                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
		                break;
		            case Border.StyleEnum.None:
		                return;
		            case Border.StyleEnum.Solid:
		                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
		                break;
		            default:
		                if (m_isLine)
		                {
		                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
		                }
		                else
		                {
		                    return;
		                }

		                break;
		        }

		        var location = e.Bounds.Location;
		        location.Y = (e.Bounds.Top + e.Bounds.Bottom) / 2;
		        e.Graphics.DrawLine(pen, location, location + new Size(e.Bounds.Width, 0));
		    }
		}
	}
	
	internal class RDLColorEditor : UITypeEditor
	{
		private int[] g_CustomColors;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is string)
			{
				value = new RDLColor((string)value);
			}
			var colorDialog = new ColorDialog
			{
				CustomColors = g_CustomColors
			};
			if (value is RDLColor)
			{
				colorDialog.Color = (Color)(RDLColor)value;
			}
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				g_CustomColors = colorDialog.CustomColors;
				Color color = colorDialog.Color;
				return (RDLColor)color;
			}
			return value;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			var rDLColor = e.Value as RDLColor;
			if (rDLColor != null && !rDLColor.IsEmpty)
			{
				var color = (Color)(RDLColor)e.Value;
				var solidBrush = new SolidBrush(color);
				e.Graphics.FillRectangle(solidBrush, e.Bounds);
				solidBrush.Dispose();
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
	
	internal class RDLStyleFontEditor : FontEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Style style = value as Style;
			if (value is Textbox tb)
			{
				style = tb.Descendants<Style>().FirstOrDefault(ss => !string.IsNullOrWhiteSpace(ss.FontFamily) || ss.FontSize != null);
			}
			Font font;
			if (style == null)
			{
				object obj = base.EditValue(context, provider, null);
				if (obj == null)
				{
					return null;
				}
				style = (Style)Style.Create();
				font = obj as Font;
			}
			else
			{
				font = (Font)base.EditValue(context, provider, new RDLFontConverter().ConvertTo(style, typeof(Font)));
			}
			RDLStyleFontConverter.ModifyStyle(style, font);
			if (value == null)
			{
				object[] array = context.Instance as object[];
				if (array != null)
				{
					context.PropertyDescriptor.SetValue(array, style);
				}
			}
			else
			{
				context.PropertyDescriptor.SetValue(value, style);
			}
			return null;
		}
	}
	
	internal class RDLAusdruckEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context.Instance is Array)
			{
				return UITypeEditorEditStyle.None;
			}
			ReportTypeDescriptor reportTypeDescriptor = context.Instance as ReportTypeDescriptor;
			if (!(reportTypeDescriptor.Value is Textbox textbox))
			{
				return UITypeEditorEditStyle.None;
			}
			if (textbox.Descendants<TextRun>().Count() > 1)
			{
				return UITypeEditorEditStyle.None;
			}
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ReportTypeDescriptor reportTypeDescriptor = context.Instance as ReportTypeDescriptor;
			var ownerGrid = (Control)provider.GetType().GetProperty("OwnerGrid").GetValue(provider, null);
			IDesignerControlProbTool designerControlProbTool = ownerGrid.Parent.Parent as IDesignerControlProbTool;
			var textbox = (Textbox)reportTypeDescriptor.Value;
			_ = (Paragraphs)((ReportBase)textbox.Paragraphs).Clone();
			designerControlProbTool?.EditProprertyDesignerControl("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.AusdruckEditorSmartPart");
			return textbox;
		}
	}

    /// <summary>
    /// PropertyGrid that shows selected elements. With toolstrip and switch
    /// </summary>
    public class ReportItemsPropertyGrid : PropertyGrid
    {
        #region Attribute

        private ToolStrip m_Toolstrip;

        private ToolStripButton m_ToolstripbuttonSwitch;

        object[] m_SelectedObjects;

        private IContainer components;

        #endregion

        #region CTOR

        public ReportItemsPropertyGrid()
        {
            InitializeComponent();
            PropertySort = PropertySort.Categorized;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (Control c in Controls)
            {
                m_Toolstrip = c as ToolStrip;
                if (m_Toolstrip != null)
                {
                    // das erste Toolstrip wird genommen
                    break;
                }
            }
        }
        #endregion

        #region Methods

        void Switch_Click(object sender, EventArgs e)
        {
            SetSelectedObjects();
        }

        #endregion

        #region Properties

        public new object[] SelectedObjects
        {
            get { return m_SelectedObjects; }
            set 
            { 
                m_SelectedObjects = value;
                SetSelectedObjects();
            }
        }

        object [] ModifyVals(object[] vals)
        {
            if (vals == null)
            {
                return null;
            }
            object[] newVals = new object[vals.Length];
            for (int x = 0; x < vals.Length; x++)
            {
                newVals[x] = ReportTypeDescriptor.Create(vals[x] as ReportBase);
                if (newVals[x] == null)
                {
                    // Standard-OBjekt
                    newVals[x] = vals[x];
                }
            }
            return newVals.Where(obj => obj != null).ToArray();
        }

        private void SetSelectedObjects()
        {
            if (m_ToolstripbuttonSwitch != null && m_ToolstripbuttonSwitch.Checked)
            {
                base.SelectedObjects = m_SelectedObjects;
            }
            else
            {
                var newVals = ModifyVals(m_SelectedObjects);
                base.SelectedObjects = newVals;
            }
        }

        public  object SelectedObject
        {
            get
            {
                if (m_SelectedObjects != null && m_SelectedObjects.Count() > 0)
                {
                    return m_SelectedObjects[0];
                }
                return null;
            }
            set
            {
                // es kann nur ein Element sein
                SelectedObjects = new object[] { value };
            }
        }
        #endregion

        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            try
            {
                if (e.ChangedItem.Value != null)
                {
                    Type type = e.ChangedItem.PropertyDescriptor.ComponentType;
                    ValidationPropertyGrid(e, type);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            base.OnPropertyValueChanged(e);
        }

        private void ValidationPropertyGrid(PropertyValueChangedEventArgs e, Type t)
        {
            var propertyDescriptor = e.ChangedItem.PropertyDescriptor;
            GridItem parent = null;
            ReportTypeDescriptor[] rtdArray = null;
            ReportTypeDescriptor rtd = null;

            bool validate = false;
            do
            {
                if (parent == null)
                {
                    parent = e.ChangedItem.Parent;
                }
                else
                {
                    parent = parent.Parent;
                }
                rtd = parent.Value as ReportTypeDescriptor;
                object[] objectArray = parent.Value as object[];

                if (objectArray != null)
                {
                    rtdArray = new ReportTypeDescriptor[objectArray.Length];
                    for (int i = 0; i < objectArray.Length; i++)
                    {
                        rtdArray[i] = objectArray[i] as ReportTypeDescriptor;
                    }
                }
            }
            while (parent.Value == null);


            if (propertyDescriptor != null)
            {
                if (rtd == null)
                {
                    validationMultiselection(e, t, propertyDescriptor, rtdArray, validate);
                }
                else
                {
                    validationSimplySelection(e, t, propertyDescriptor, rtd, validate);
                }
            }
        }

        private void validationSimplySelection(PropertyValueChangedEventArgs e, Type t, PropertyDescriptor propertyDescriptor, ReportTypeDescriptor rtd, bool validate)
        {
            string message = "";
            if (t.Name == "RDLSize")
            {
                validate = ValidationRDLSize(e, t, propertyDescriptor, ref message, rtd);
                if (!validate)
                {
                    resetSizeValue(e, propertyDescriptor, rtd);
                    MessageBox.Show(message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (t.Name == "RDLColor")
            {
                validate = ValidationColor(propertyDescriptor, e);
                if (!validate)
                {
                    resetColorValue(rtd, propertyDescriptor, e);
                    MessageBox.Show("Ungültiger Wert.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void validationMultiselection(PropertyValueChangedEventArgs e, Type t, PropertyDescriptor propertyDescriptor, ReportTypeDescriptor[] rtdArray, bool validate)
        {
            string message = "";
            if (t.Name == "RDLSize")
            {
                validate = ValidationRDLSize(e, t, propertyDescriptor, ref message, rtdArray[0]);
                if (!validate)
                {
                    resetSizeValue(e, propertyDescriptor, rtdArray);
                    MessageBox.Show(message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (t.Name == "RDLColor")
            {
                validate = ValidationColor(propertyDescriptor, e);
                if (!validate)
                {
                    resetColorValue(rtdArray, propertyDescriptor, e);
                    MessageBox.Show("Ungültiger Wert.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private bool ValidationColor(PropertyDescriptor propertyDescriptor, PropertyValueChangedEventArgs e)
        {
            bool validate = true;
            var colorConverter = new RDLColorConverter();
            try
            {
                colorConverter.ConvertFrom(e.ChangedItem.Value.ToString());
            }
            catch (Exception)
            {
                validate = false;
            }
            return validate;
        }

        private static void resetColorValue(ReportTypeDescriptor rtd, PropertyDescriptor propertyDescriptor, PropertyValueChangedEventArgs e)
        {
            RDLColor oldValue = e.OldValue as RDLColor;
            propertyDescriptor.SetValue(rtd.Value, oldValue);
        }


        private static void resetColorValue(ReportTypeDescriptor[] rtdArray, PropertyDescriptor propertyDescriptor, PropertyValueChangedEventArgs e)
        {
            RDLColor oldValue = e.OldValue as RDLColor;
            propertyDescriptor.SetValue(rtdArray, oldValue);
        }

        private bool ValidationRDLSize(PropertyValueChangedEventArgs e, Type t, PropertyDescriptor propertyDescriptor, ref string message, ReportTypeDescriptor rtd)
        {
            bool validate = true;
            double min;
            double max;

            var propertyDescriptorName = propertyDescriptor.Name;
            var propertyDescriptorCategory = propertyDescriptor.Category;
            if (propertyDescriptorName.Contains("Border"))
            {
                message = "Ungültiger Wert. Rahmenweiten von 0.088 mm bis 7.054 mm sind zugelassen.";
                min = 0.25;
                max = 20;
                validate = validationSize(e, propertyDescriptor, rtd, validate, min, max, message);
            }
            if (propertyDescriptorName.Contains("Padding"))
            {
                min = 0;
                max = 1000;
                message = "Ungültiger Wert. Abstände von 0 mm bis 352.778 mm sind zugelassen.";
                validate = validationSize(e, propertyDescriptor, rtd, validate, min, max, message);
            }
            if (propertyDescriptorCategory == "Position")
            {
                min = 0;
                max = 32767.2243;
                message = "Ungültiger Wert. Positionen von 0 mm bis 11557 mm sind zugelassen.";
                validate = validationSize(e, propertyDescriptor, rtd, validate, min, max, message);
            }
            return validate;
        }

        private bool validationSize(PropertyValueChangedEventArgs e, PropertyDescriptor propertyDescriptor, ReportTypeDescriptor rtd, bool validate, double min, double max, string message)
        {
            RDLSize rdlSize = e.ChangedItem.Value as RDLSize;
            float mm = rdlSize.ToMM();

            var value = convertToPoint(mm);

            validate = verifySize(value, min, max);
            return validate;
        }

        private double convertToPoint(double value)
        {
            value = value * 72.0 / 25.4;
            return value;
        }

        private bool verifySize(double value, double min, double max)
        {
            if (value >= min && value <= max)
            {
                return true;
            }
            return false;
        }

        private static void resetSizeValue(PropertyValueChangedEventArgs e, PropertyDescriptor propertyDescriptor, ReportTypeDescriptor rtd)
        {
            RDLSize oldValue = e.OldValue as RDLSize;
            if (oldValue == null)
            {
                oldValue = new RDLSize("");
            }
            propertyDescriptor.SetValue(rtd.Value, oldValue);
        }

        private static void resetSizeValue(PropertyValueChangedEventArgs e, PropertyDescriptor propertyDescriptor, ReportTypeDescriptor[] rtdArraty)
        {
            RDLSize oldValue = e.OldValue as RDLSize;
            if (oldValue == null)
            {
                oldValue = new RDLSize("");
            }
            propertyDescriptor.SetValue(rtdArraty, oldValue);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

                // Objekte auf null setzen!
                m_SelectedObjects = null;
                base.SelectedObjects = null;

                if (m_ToolstripbuttonSwitch != null)
                {
                    m_ToolstripbuttonSwitch.Click -= new EventHandler(Switch_Click);
                    m_ToolstripbuttonSwitch.Dispose();
                    m_ToolstripbuttonSwitch = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }

	public class ReportPageEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService windowsFormsEditorService)
			{
				var ownerGrid = (Control)provider.GetType().GetProperty("OwnerGrid").GetValue(provider, null);
				IDesignerControlProbTool designerControlProbTool = ownerGrid.Parent.Parent as IDesignerControlProbTool;
				designerControlProbTool?.EditProprertyDesignerControl("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.PageSetupSmartPart");
			}
			return value;
		}
	}

	public class ReportPageConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value is Page page && destinationType == typeof(string))
			{
				return $"Breite={(page.PageWidth ?? new RDLSize()).ToString(RDLSize.UnitType.cm)}; Höhe={(page.PageHeight ?? new RDLSize()).ToString(RDLSize.UnitType.cm)}";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
