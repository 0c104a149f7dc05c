/*
 * Presents another property descriptor under a new name as a read-only property, taking
 * attributes, display name and type from the wrapped descriptor. GetValue reads the wrapped value
 * and converts it with the invariant culture, as far as the wrapped converter supports. SetValue
 * ignores input, ResetValue throws NotSupportedException and nothing is marked for serialization.
 */
using System;
using Torderel.Framework.Dataelements;
using System.ComponentModel;
using System.Globalization;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
	public class CrystalPropertyDescriptor : PropertyDescriptor
	{
		private string m_OldName;
		private string m_Name;
		private System.ComponentModel.PropertyDescriptor m_PropDesc;

		/// <summary>
		/// The base gets the new name with no attributes; oldName is kept in a field.
		/// </summary>
		public CrystalPropertyDescriptor( string oldName , string name , System.ComponentModel.PropertyDescriptor propDesc ) : base( name , new System.Attribute[]{})
		{
			m_OldName = oldName;
			m_Name = name;
			m_PropDesc = propDesc;
		}

        #region "Prop"

        public override System.ComponentModel.AttributeCollection Attributes
		{
			get
			{
				return m_PropDesc.Attributes;
			}
		}

		public override string DisplayName
		{
			get
			{
				return m_PropDesc.DisplayName;
			}
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		/// <summary>
		/// Returns the wrapped property's value type, not a component type; GetValue uses it as the
		/// conversion target in its second branch.
		/// </summary>
		public override Type ComponentType
		{
			get
			{
				return m_PropDesc.PropertyType;
			}
		}

		/// <summary>
		/// With standard values, only names ending in _String or _Format are converted to text and
		/// others return the raw value; without them, the value is converted to the property type
		/// when the converter allows it. Example: Kind_String with a string-convertible
		/// standard-value converter yields the text, Kind yields the raw value.
		/// </summary>
		public override object GetValue(object component)
		{
			object retValue = null;
			retValue = m_PropDesc.GetValue( component );    
            Type type;  

			type = this.ComponentType;
			ITypeDescriptorContext ctx = new DataelementValueTypeDescriptorContext(null , component , m_PropDesc );
			if( m_PropDesc.Converter.GetStandardValuesSupported( ctx ) )
			{
				if( m_PropDesc.Converter.CanConvertTo( ctx , typeof(string) ) )
				{
					if( m_Name.EndsWith("_String") || m_Name.EndsWith("_Format") )
					{
						retValue = m_PropDesc.Converter.ConvertTo( ctx , System.Globalization.CultureInfo.InvariantCulture , retValue , typeof(string) );
					}
				}
			}				
			else if( m_PropDesc.Converter.CanConvertTo( ctx , type ) )
			{
				retValue = m_PropDesc.Converter.ConvertTo( ctx , System.Globalization.CultureInfo.InvariantCulture , retValue , type );
			}
			else if( retValue != null )
			{
				// Fallback tries converting to the runtime type of the value itself; a null value
				// passes through unchanged.
				type = retValue.GetType();
				if( m_PropDesc.Converter.CanConvertTo( ctx , type ) )
				{
					retValue = m_PropDesc.Converter.ConvertTo( ctx , System.Globalization.CultureInfo.InvariantCulture , retValue , type );    
				}
			}
			return retValue;
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return m_PropDesc.PropertyType;
			}
		}

		public override void ResetValue(object component)
		{
			throw new System.NotSupportedException();
		}

		public override void SetValue(object component, object value)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

        #endregion
    }
}
