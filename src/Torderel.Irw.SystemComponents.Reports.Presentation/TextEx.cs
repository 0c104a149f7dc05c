/*
 * Provides a text box used as a report input element, whose Value is the box text passed through a
 * type converter. Setting DEID builds a property descriptor that carries a DataelementAttribute,
 * then wraps it in a type descriptor context. From then on, Value reads and writes go through the
 * StandardTypeConverter with that context and the current culture. Without a DEID, Value is the
 * raw text. ValueChanged is raised when the Value setter really changes the text outside
 * initialization, and again on every focus loss.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Reports.Interface;
using System.Drawing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	/// <summary>
	/// Zusammenfassende Beschreibung für TextEx.
	/// </summary>
	public class TextEx : ExtendedTextBox, IUIElement, ISupportInitialize
	{
		#region private
		/// <summary>
		/// Descriptor whose name and attributes are the only parts the converter needs; it is
		/// reached through EditTypeDescriptorContext.
		/// </summary>
		private class EditPropertyDescriptor : PropertyDescriptor
		{
			public EditPropertyDescriptor(string name, Attribute[] attrs)
				: base(name, attrs)
			{}

			public override Type ComponentType
			{
				get { return typeof (string); }
			}

			public override bool CanResetValue(object component)
			{
				return true;
			}

			public override Type PropertyType
			{
				get { return typeof (string); }
			}

			public override object GetValue(object component)
			{
				return 0;
			}

			public override void ResetValue(object component)
			{}

			public override void SetValue(object component, object value)
			{}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}

			public override bool IsReadOnly
			{
				get { return false; }
			}
		}

		/// <summary>
		/// Created from the constructor's context; it is used only once DEID has built
		/// m_EditTypeDescriptorContext.
		/// </summary>
		private TypeConverter			m_TypeConverter;

		/// <summary>
		/// Context passed to the converter, supplying the element's descriptor and the container
		/// from the control's site.
		/// </summary>
		private sealed class EditTypeDescriptorContext : ITypeDescriptorContext
		{
			private readonly PropertyDescriptor m_prop;
			
			public IContainer Container
			{
				get
				{
					// The container comes from the site of the instance given to the constructor,
					// or is null when that instance is not sited.
					var component = m_instance as IComponent;
					if (component != null && component.Site != null)
					{
						return component.Site.Container;
					}
					return null;
				}
			}

			public object Instance
			{
				get
				{
					return null;
				}
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get
				{
					return m_prop;
				}
			}

			internal EditTypeDescriptorContext(PropertyDescriptor prop, object instance)
			{
				m_prop = prop;
				m_instance = instance;
			}

			public void OnComponentChanged()
			{}

			public bool OnComponentChanging()
			{
				return false;
			}

			public object GetService(Type serviceType)
			{
				return null;
			}

			// ReSharper disable once InconsistentNaming
			private readonly object m_instance;
		}

		/// <summary>
		/// Null until DEID is set; Value checks it to choose between converting and using raw text.
		/// </summary>
		private EditTypeDescriptorContext	m_EditTypeDescriptorContext;

		#endregion

		#region IUIElement Member
		private object							m_MinValue;
		private object							m_MaxValue;
		public object MinValue
		{
			get { return m_MinValue; }
			set { m_MinValue=value; }
		}

		public object MaxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue=value; }
		}

		private event EventHandler				ValueChange;
		public event EventHandler ValueChanged
		{
			add { ValueChange += value; }
			remove { ValueChange -= value; }
		}
		
		public object Value
		{
			get
			{
				if (m_EditTypeDescriptorContext!=null)
					return m_TypeConverter.ConvertFromString(m_EditTypeDescriptorContext, CultureInfo.CurrentCulture, base.Text);

				return base.Text;
			}
			set
			{
				String textstr;

				if (m_EditTypeDescriptorContext!=null)
					textstr=m_TypeConverter.ConvertToString(m_EditTypeDescriptorContext, CultureInfo.CurrentCulture, value);
				else
					textstr=value.ToString();
				
				// For example, setting 5 when the text is already "5" changes nothing and raises
				// no event.
				if (base.Text!=textstr)
				{
					base.Text=textstr;

					if (m_Initializing==false && ValueChange!=null)
						ValueChange(this, EventArgs.Empty);
				}
			}
		}
		
		public Int64 DEID
		{
			get { return base.DataElementId; }
			set 
			{
				base.DataElementId=value;
				// For DEID 42, the descriptor below is named "V42", formatted with the invariant
				// culture, and carries that ID and this inventory key.
				base.DEProjectInventoryKey="Torderel.Irw.ProjectInventory";

				m_EditTypeDescriptorContext=new EditTypeDescriptorContext(new EditPropertyDescriptor("V"+value.ToString(CultureInfo.InvariantCulture), new Attribute[] { new DataelementAttribute((int)DataElementId, DEProjectInventoryKey)}), this);

			}
		}

		public object Default
		{
			set { this.Value=value; }
		}
		#endregion

		/// <summary>
		/// Takes caption and format settings out of automatic handling, and builds the converter
		/// used by Value.
		/// </summary>
		public TextEx(IContext c)
		{
			base.CaptionAlign = CaptionAlignment.Left;
			base.AutoSetFormatString = false;
			base.AutoSetFormatType = false;

			m_TypeConverter=new StandardTypeConverter(c);
		}

		#region Event-Verlinkung für IUIElement.ValueChanged
		/// <summary>
		/// Every focus loss reports a change, even when the text is unchanged, after the base Leave
		/// handling.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			// The base handling runs before listeners are told.
			base.OnLeave(e);
			if (ValueChange!=null)
				ValueChange(this, EventArgs.Empty);
		}
		#endregion

		#region ISupportInitialize Member
		private bool							m_Initializing = false;

		public void BeginInit()
		{
			m_Initializing=true;
		}

		public void EndInit()
		{
			m_Initializing=false;
		}
		#endregion

		/// <summary>
		/// Forwards to the control's own Size.
		/// </summary>
		Size IUIElement.Size
		{
			get { return Size; }
			set { Size=value; }
		}

		#region IUIElement Member
		bool IUIElement.Visible
		{
			get { return base.Visible;	}
			set { base.Visible=value;	}
		}

		bool IUIElement.Enabled
		{
			get { return base.Enabled;	}
			set { base.Enabled=value;	}
		}
		#endregion
	}
}
