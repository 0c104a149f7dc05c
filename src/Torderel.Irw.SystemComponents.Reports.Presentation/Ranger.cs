using System.Collections.Generic;

using System;





namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    /// <summary>
    /// Die Klasse Ranger implementiert den Datenteil des Rangersteuerelements
    /// </summary>
    internal class Ranger
    {
        /// <summary>
        /// Signature for ValueChanged: passes the accepted integer and its text form, which in list
        /// mode is the list entry's StringValue.
        /// </summary>
        internal delegate void ValueChangedDelegate(int value, string text);

        /// <summary>
        /// Ereignis wird beim Ändern des Wertes aufgerufen.
        /// </summary>
        internal ValueChangedDelegate ValueChanged;

        private int m_Step = 1;
        private int m_ListPos;
        private List<myDESingleValue> m_List;
        private int m_MinValue;
        private int m_MaxValue = 10;
        private int m_Value;
        private string m_Description;

        /// <summary>
        /// Gibt die Schrittweite an um die der Wert verändert wird.
        /// </summary>
        public int Step
        {
            get
            {
                return m_Step;
            }
            set
            {
                m_Step = value;
            }
        }

        /// <summary>
        /// Gibt den minimalen Wert an, den dir Ranger einstellen kann.
        /// </summary>
        public int MinValue
        {
            get
            {
                return m_MinValue;
            }
            set
            {
                m_MinValue = value;
            }
        }


        /// <summary>
        /// Gibt den maximalen Wert an, den der Ranger einstellen kann..
        /// </summary>
        public int MaxValue
        {
            get
            {
                return m_MaxValue;
            }
            set
            {
                m_MaxValue = value;
            }
        }

        /// <summary>
        /// Gibt den aktuellen Wert des Rangers an. Bei einer Veränderung wird das Ereignis ValueChanged
        /// ausgelöst.
        /// </summary>
        public int Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                // Setting the current value again, or a value outside MinValue..MaxValue, raises
                // no event; an out-of-range value is dropped without any error.
                if (m_Value != value)
                {
                    if (Validate(value))
                    {
                        m_Value = value;
                        if (ValueChanged != null)
                        {
                            // The event fires after m_Value is stored, so Text already reflects
                            // the new value here.
                            ValueChanged(m_Value, Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode erhöht den Wert des Rangers um m_Step.
        /// </summary>
        internal void Inc()
        {
            // In list mode Step is ignored and the value moves one list entry at a time; at the
            // last entry Inc does nothing.
            if (m_List != null)
            {
                if (m_ListPos + 1 < m_List.Count)
                {
                    m_ListPos++;
                    // m_ListPos advances even if Validate rejects the entry's value, so position
                    // and Value can diverge when the list holds values outside the min/max range.
                    Value = Convert.ToInt32(m_List[m_ListPos].InternalValue);
                }
            }
            else
            {
                // No clamping here: if m_Value + m_Step exceeds MaxValue, Validate rejects it and
                // the value stays unchanged instead of stopping at MaxValue.
                int v = m_Value + m_Step;
                Value = v;
            }
        }

        /// <summary>
        /// Diese Methode erniedrigt den Wert um m_Step.
        /// </summary>
        internal void Dec()
        {
            if (m_List != null)
            {
                // Stops at the first list entry; position 0 is the lower end in list mode.
                if (m_ListPos > 0)
                {
                    m_ListPos--;
                    Value = Convert.ToInt32(m_List[m_ListPos].InternalValue);
                }
            }
            else
            {
                int v = m_Value - m_Step;
                Value = v;
            }
        }

        /// <summary>
        /// Die Eigenschaft Text gibt den aktuellen Wert in Textform zurück oder legt einen Wert fest.
        /// </summary>
        internal string Text
        {
            get
            {
                if (m_List != null)
                {
                    // Assumes a non-empty list with m_ListPos inside it; an empty list makes this
                    // index out of range.
                    return m_List[m_ListPos].StringValue;
                }
                else
                {
                    return m_Value.ToString();
                }
            }
            set
            {
                if (m_List != null)
                {
                    // Entries are matched against InternalValue's string form, not StringValue; if
                    // nothing matches, m_ListPos stays where it was and that entry is re-applied.
                    for (int i = 0; i < m_List.Count; i++)
                    {
                        if (m_List[i].InternalValue.ToString() == value)
                        {
                            m_ListPos = i;
                            break;
                        }
                    }

                    Value = Convert.ToInt32(m_List[m_ListPos].InternalValue);
                }
                else
                {
                    int newValue;
                    // Non-numeric text is ignored and the current value is kept.
                    if (int.TryParse(value, out newValue))
                    {
                        Value = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt die textliche Beschreibung für die x-Achse an.
        /// </summary>
        internal string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
                // The description is first read as a min/max range; only if that fails is it read
                // as a value list, and if both fail the ranger falls back to plain integer
                // stepping.
                if (!RangerEval.GetMinMax(m_Description, ref m_MinValue, ref m_MaxValue))
                {
                    if (RangerEval.GetRange(m_Description, ref m_List) == false)
                    {
                        m_List = null;
                    }
                }
            }
        }

        /// <summary>
        /// Überprüft, ob der Wert außerhalb des definierten Bereiches liegt und gibt
        /// entsprechend das Ergebnis zurück.
        /// </summary>
        /// <param name="i">Der zu überprüfende Wert.</param>
        /// <returns>True, wenn der Wert im Bereich liegt, False sonst.</returns>
        internal bool Validate(int i)
        {
            // Both bounds are inclusive, e.g. with MinValue 0 and MaxValue 10 both 0 and 10 are
            // accepted.
            if (m_MinValue <= i && i <= m_MaxValue)
            {
                return true;
            }
            return false;
        }
    }
}
