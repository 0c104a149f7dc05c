using System;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.Kernel;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>freigeben</c>: the lock screen's "Entsperren" (Freigeben) as its user presses it.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Takes the year for editing and shows the lock screen as <c>sperren</c> does; its user presses "Entsperren" on the
        /// selected lock (the action UnlockAccessLocks, whose target the AppFrame's entry point work item starts through
        /// the use case launcher), reads what the unlock screen shows and closes both screens.
        /// </summary>
        private void Freigeben(Context context)
        {
            int schritt = 0;
            DateTime ende = DateTime.Now.AddMinutes(2);
            var benutzer = new Timer { Interval = 200 };
            benutzer.Tick += (sender, e) =>
            {
                Button entsperren = Knopf("Entsperren");
                Button aufheben = Knopf("Sperren aufheben");
                if (schritt == 0 && entsperren != null && entsperren.Visible && entsperren.Enabled)
                {
                    schritt = 1;
                    Console.WriteLine("Entsperren gedrückt");
                    Druecken(entsperren);
                }
                else if (schritt == 1 && aufheben != null)
                {
                    schritt = 2;
                    Form freigabe = aufheben.FindForm();
                    Console.WriteLine("Freigabe geöffnet: {0}", string.Join(", ", Steuerelemente(freigabe).OfType<TextBoxBase>().Select(t => t.Text)
                        .Concat(Steuerelemente(freigabe).OfType<Label>().Select(l => l.Text).Where(t => t.StartsWith("Benutzer", StringComparison.Ordinal)))));
                    Druecken(Steuerelemente(freigabe).OfType<Button>().First(b => b.Text == "Schließen"));
                }
                else if ((schritt == 2 && aufheben == null) || (schritt < 2 && DateTime.Now > ende))
                {
                    Console.WriteLine(schritt == 2 ? "Freigabe geschlossen" : "Freigabe nicht geöffnet");
                    schritt = 3;
                    benutzer.Dispose();
                    Button schliessen = entsperren == null ? null : Steuerelemente(entsperren.FindForm()).OfType<Button>().FirstOrDefault(b => b.Text == "Schließen");
                    if (schliessen != null)
                    {
                        Druecken(schliessen);
                    }
                }
            };
            benutzer.Start();
            this.Sperren(context);
        }

        /// <summary>Presses a button once the timer's tick has returned (a screen it opens runs a loop of its own).</summary>
        private static void Druecken(Button knopf)
        {
            knopf.BeginInvoke(new MethodInvoker(knopf.PerformClick));
        }

        /// <summary>The button of that text on an open window.</summary>
        private static Button Knopf(string text)
        {
            return Application.OpenForms.Cast<Form>().ToList().SelectMany(Steuerelemente).OfType<Button>().FirstOrDefault(b => b.Text == text);
        }

        private static System.Collections.Generic.IEnumerable<Control> Steuerelemente(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Steuerelemente(c)));
        }
    }
}
