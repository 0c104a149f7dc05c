namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	partial class AnwendungenPage
	{
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
