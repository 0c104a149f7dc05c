/*
 * Holds the default command timeout as an XML-serializable setting that starts at 30000. It can
 * push a value into TimeoutCancelManager's static DefaultTimeout by reflection.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    [XmlSerializerAssembly]
    [Serializable]
    public class TimeoutCancelManagerSetup
    {
        public static int BuiltInDefaultTimeout
        {
            get
            {
                // 30 sec
                return 30000;
            }
        }

		[XmlAttribute("defaultTimeout")]
		public int DefaultTimeout
		{
			get
			{
				return this.defaultTimeout;
			}
			set
			{
				// Any negative value is stored as -1, so -5 becomes -1, while 0 and positive
				// values are kept.
				this.defaultTimeout = (value < 0) ? (-1) : (value);
			}
		}
        int defaultTimeout = BuiltInDefaultTimeout;

        internal static void SetDefault(int value)
        {
            PropertyInfo info = typeof(TimeoutCancelManager).GetProperty("DefaultTimeout");
            info.SetValue(null, value
                , BindingFlags.Static | BindingFlags.SetProperty | BindingFlags.NonPublic
                , null, null, null);
        }
    }
}
