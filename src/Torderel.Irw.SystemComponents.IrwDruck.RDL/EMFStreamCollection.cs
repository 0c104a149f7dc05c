using System;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
	/// <summary>
	///   Eine Liste, die EMFStreams hält
	/// </summary>
	public class EMFStreamCollection : IDisposable, IEnumerable<EMFStream>
	{
		public void Dispose()
		{
			// Each stream is closed and then disposed, in list order.
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Close();
				this[i].Dispose();
			}
			// Clearing after the loop keeps the list from holding disposed streams, so a second
			// Dispose finds nothing to release.
			this.Clear();
		}

		public void Clear()
		{
			m_Liste.Clear();
		}

		/// <summary>
		///   Der Zugriff auf den EMFStream an Position index
		/// </summary>
		/// <param name="index">
		///   Der Index
		/// </param>
		/// <returns>
		///   Der EMFStream
		/// </returns>
		public EMFStream this[int index]
		{
			get
			{
				return m_Liste[index];
			}
		}

		/// <summary>
		///   Anzahl der Elemente in der Liste
		/// </summary>
		public int Count
		{
			get
			{
				return m_Liste.Count;
			}
		}

		/// <summary>
		///   Ein EMFStream wird der Liste hinzugefügt.
		/// </summary>
		/// <param name="emfStream">
		///   Der EMFStream, der hinzugefügt werden soll.
		/// </param>
		public void Add(EMFStream emfStream)
		{
			// The page is written to its file before it is added, so a stream whose ToFile call
			// throws never enters the list.
			emfStream.ToFile();
			m_Liste.Add(emfStream);
		}

		/// <summary>
		///   Fügt eine Menge von EMFStream-Elementen der EMFStreamColelction hinzu
		/// </summary>
		/// <param name="emfStreams">Die Liste von hinzuzufügenden Streams</param>
		public void AddRange(IEnumerable<EMFStream> emfStreams)
		{
			// These streams are added as they are, without a ToFile call.
			m_Liste.AddRange(emfStreams);
		}

		/// <summary>
		///   Entfernt das Element am Index i
		/// </summary>
		public void RemoveAt(int i)
		{
			// An invalid index throws here, before any stream is closed or removed.
			this[i].Close();
			this[i].Dispose();
			m_Liste.RemoveAt(i);
		}

		#region IEnumerable<EMFStream> Members

		public IEnumerator<EMFStream> GetEnumerator()
		{
			return m_Liste.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_Liste.GetEnumerator();
		}

		#endregion

		#region Member

		/// <summary>
		///   Die Interne Liste in der man EMFStreams speichern kann, ohne selbst List vererben zu müssen.
		/// </summary>
		private List<EMFStream> m_Liste = new List<EMFStream>();

		#endregion Member
	}
}
