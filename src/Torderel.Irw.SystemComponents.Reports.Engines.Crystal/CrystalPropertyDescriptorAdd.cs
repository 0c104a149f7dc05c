/*
 * Describes a browsable, read-only string property with no backing value: GetValue returns an
 * empty string for any component, SetValue ignores input, ResetValue throws NotSupportedException
 * and ShouldSerializeValue is false.
 */
using System;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
	public class CrystalPropertyDescriptorAdd : PropertyDescriptor
	{
		private string m_Name;

		/// <summary>
		/// The Browsable and ReadOnly attributes are fixed in the base constructor, so every
		/// instance differs only by name.
		/// </summary>
		public CrystalPropertyDescriptorAdd( string name ) : base( name , new Attribute[] { new BrowsableAttribute( true ), new System.ComponentModel.ReadOnlyAttribute(true) } )
		{
			m_Name = name;
		}

        #region "Prop"

        public override bool CanResetValue(object component)
		{
			return false;
		}

		public override Type ComponentType
		{
			get
			{
				return typeof(string);
			}
		}

		public override object GetValue(object component)
		{
			return "";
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
				return typeof( string );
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
