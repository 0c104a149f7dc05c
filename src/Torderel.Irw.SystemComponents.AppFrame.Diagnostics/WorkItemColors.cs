/*
 * Holds an editable palette of System.Drawing colors, one per kind of work item, each preset to a
 * default in its field, plus a static white default that every instance shares.
 */
using System.Drawing;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	internal class WorkItemColors
	{
		/// <summary>
		/// FromArgb with three arguments makes a fully opaque color (alpha 255).
		/// </summary>
		private Color activeUseCaseWorkItem = Color.FromArgb(165, 200, 130);
		private Color applicationWorkItem = Color.Moccasin;
		private Color entryPointWorkItem = Color.PowderBlue;
		private Color mainWorkItem = Color.Khaki;
		private Color rootWorkItem = Color.Gold;
		private Color terminatedWorkItem = Color.Salmon;
		private Color topLevelWorkItem = Color.LightGreen;
		/// <summary>
		/// This is a paler green than activeUseCaseWorkItem because each channel is higher: 216 vs
		/// 165, 231 vs 200, 190 vs 130.
		/// </summary>
		private Color useCaseWorkItem = Color.FromArgb(216, 231, 190);

		/// <summary>
		/// The setters do not check the value they are given, and a change affects only this
		/// instance.
		/// </summary>
		public Color RootWorkItem
		{
			get { return this.rootWorkItem; }
			set { this.rootWorkItem = value; }
		}

		public Color EntryPointWorkItem
		{
			get { return this.entryPointWorkItem; }
			set { this.entryPointWorkItem = value; }
		}

		public Color ApplicationWorkItem
		{
			get { return this.applicationWorkItem; }
			set { this.applicationWorkItem = value; }
		}

		public Color MainWorkItem
		{
			get { return this.mainWorkItem; }
			set { this.mainWorkItem = value; }
		}

		public Color UseCaseWorkItem
		{
			get { return this.useCaseWorkItem; }
			set { this.useCaseWorkItem = value; }
		}

		public Color ActiveUseCaseWorkItem
		{
			get { return this.activeUseCaseWorkItem; }
			set { this.activeUseCaseWorkItem = value; }
		}

		public Color TerminatedWorkItem
		{
			get { return this.terminatedWorkItem; }
			set { this.terminatedWorkItem = value; }
		}

		public Color TopLevelWorkItem
		{
			get { return this.topLevelWorkItem; }
			set { this.topLevelWorkItem = value; }
		}

		/// <summary>
		/// Because it is static and has only a getter, this default cannot be changed and is the
		/// same for all instances.
		/// </summary>
		public static Color DefaultWorkItem
		{
			get
			{
				return Color.White;
			}
		}
	}
}
