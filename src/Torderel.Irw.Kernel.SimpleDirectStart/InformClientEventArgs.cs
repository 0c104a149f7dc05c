using System;

namespace Torderel.Irw.Kernel.SimpleDirectStart
{
		/// <summary>
		/// Ereignisdaten für InformClient-Aufrufe
		/// </summary>
		internal class InformClientEventArgs : EventArgs
		{
				/// <summary>
				/// Kennzeichen, ob der Aufruf behandelt wurde
				/// </summary>
				private bool handled;
				/// <summary>
				/// Funktions-Id des Aufrufs
				/// </summary>
				private readonly int functionId;

				/// <summary>
				/// Konstruktor
				/// </summary>
				/// <param name="functionId">Funktions-Id des Aufrufs</param>
				public InformClientEventArgs(int functionId)
				{
						// The id is fixed at creation; only Handled can change afterwards.
						this.functionId = functionId;
						// Starts as not handled. A subscriber sets it to true to make InformClient
						// report success.
						handled = false;
				}

				/// <summary>
				/// Gibt an, ob der Aufruf behandelt wurde
				/// </summary>
				public bool Handled
				{
						get { return handled; }
						set { handled = value; }
				}

				/// <summary>
				/// Funktions-Id des Aufrufs
				/// </summary>
				public int FunctionId
				{
						get { return functionId; }
				}
		}
}
