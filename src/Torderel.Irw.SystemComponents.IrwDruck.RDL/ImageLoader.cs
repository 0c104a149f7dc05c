/*
 * Image4Loader carries a number, a label and image bytes. ImageLoader copies a sequence of byte
 * arrays into a list and walks it with one cursor, which MoveNext advances and Reset rewinds.
 */
using System;
using System.Collections.Generic;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public class Image4Loader
    {
        public int Nr { get; set; }

        public String Bezeichnung { get; set; }

        public Byte[] Image { get; set; }
    }

    public class ImageLoader : IEnumerator<byte[]>, IEnumerable<byte[]>
    {
        private int m_Current = 0;
        private List<Byte[]> m_Liste;

        public ImageLoader(IEnumerable<byte[]> liste)
        {
            // The input is copied into a new list. The cursor starts at -1, so the first MoveNext
            // lands on index 0.
            m_Liste = new List<byte[]>(liste);
            m_Current = -1;
        }

        #region IDisposable Member

        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// The cursor grows on every call; with three items, the fourth call sets it to 3 and
        /// returns false.
        /// </summary>
        public bool MoveNext()
        {
            m_Current++;
            return m_Current < m_Liste.Count;
        }

        public void Reset()
        {
            m_Current = -1;
        }

        public byte[] Current
        {
            get
            {
                // Past the end, Current yields null instead of an element.
                if (m_Current >= m_Liste.Count)
                    return null;
                return m_Liste[m_Current];
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }

        public List<byte[]> Liste
        {
            get
            {
                return m_Liste;
            }
        }

        #region IEnumerable<byte[]> Member

        /// <summary>
        /// Returns this instance, so every enumeration shares the same cursor.
        /// </summary>
        public IEnumerator<byte[]> GetEnumerator()
        {
            return (this);
        }

        #endregion

        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (this.GetEnumerator());
        }
        #endregion
    }
}
