/*
 * Holds a pair of an internal value and its display string, as produced by RangeRegEx; both
 * constructors fall back to the display string when no internal value is given.
 */
using System;
using System.ComponentModel;


namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    internal class myDESingleValue
    {
        internal myDESingleValue(Object InternalValue, String StringValue)
        {
            if (InternalValue == null)
            {
                m_InternalValue = m_StringValue = StringValue;
                return;
            }
            m_InternalValue = InternalValue;
            m_StringValue = StringValue;
        }
        /// <summary>
        /// String arguments pick this overload, so an empty value group from RangeRegEx also falls
        /// back: "'A'" yields internal "A", while "1='Yes'" keeps the string "1", not a number.
        /// </summary>
        internal myDESingleValue(string InternalValue, String StringValue)
        {
            if (string.IsNullOrEmpty(InternalValue))
            {
                m_InternalValue = m_StringValue = StringValue;
                return;
            }
            m_InternalValue = InternalValue;
            m_StringValue = StringValue;
        }

        private Object m_InternalValue = null;
        public object InternalValue
        {
            get
            {
                return m_InternalValue;
            }
            set
            {
                m_InternalValue = value;
            }
        }

        private String m_StringValue = null;
        [Browsable(true)]
        public string StringValue
        {
            get { return m_StringValue; }
            set { m_StringValue = value; }
        }

    }
}
