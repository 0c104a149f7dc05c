namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV
{
	using Torderel.Irw.Kernel;

	/// <summary>
	/// Container für Daten des Baustein-Viewer.
	/// </summary>
	public class BausteinViewData
	{
		private string currentRDL;
		private string description;
		private bool isModified;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public BausteinViewData(BausteinNode baustein)
		{
			this.Baustein = baustein;
		}

		/// <summary>
		/// The fields are assigned directly rather than through the properties, so the starting
		/// values do not set IsModified.
		/// </summary>
		public BausteinViewData(BausteinNode baustein, string currentRdl, string description)
		{
			this.description = description;
			this.currentRDL = currentRdl;
			this.Baustein = baustein;
		}

		/// <summary>
		/// <see cref="BausteinNode"/>. Gehört zu dem ViewData-Objekt.
		/// </summary>		
		public BausteinNode Baustein;

		public string Description
		{
			get 
			{ 
				return description; 
			}
			set 
			{
				// The flag is set only when the value actually differs; assigning the same value
				// leaves it unchanged. Once set, it stays true until Reset.
				if (description != value)
				{
					isModified = true;
				}
				description = value;
			}
		}

		public string CurrentRdl
		{
			get 
			{ 
				return currentRDL; 
			}
			set 
			{ 
				if (currentRDL != value)
				{
					isModified = true;
				}
				currentRDL = value; 
			}
		}

		/// <summary>
		/// Liefert true, wenn der Baustein modifiziert wurde, andernfalls false.
		/// </summary>
		public bool IsModified
		{
			get 
			{ 
				return isModified; 
			}
		}

		/// <summary>
		/// Liefert true, wenn der Baustein gelöscht wurde, anfndernfalls false.
		/// </summary>
		public bool IsDeleted
		{
			get;
			set;
		}

		/// <summary>
		/// ItemData auf Nicht-Modifiziert-Status bringen
		/// </summary>
		public void Reset()
		{
			// Clears both the modified and deleted states; nothing else resets isModified.
			isModified = false;
			this.IsDeleted = false;
		}
	}
}
