/*
 * Builds a column of buttons for the X report, the Z report, cash in and cash out on the register
 * read from globalShare.CasaMarcat when the window is built. Each button is enabled from that
 * register's matching capability flag. Every click runs its operation through Buton, which reports
 * the returned TaskResult in a message box. The two cash operations first pass through CuSuma,
 * which reads and checks the amount.
 */
using BaseLine.Classes;
using CashRegisters.Classes.Case;
using ControlLibrary2015;
using ControlLibrary2015.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>Operatii / Operatii casa de marcat: X report, Z report, cash in and cash out on the register in use, each only where it can.</summary>
	public class Form_OperatiiCasaMarcat : Form
	{
		public TextBox txt_Suma, txt_Explicatie;
		public Button button_RaportX, button_RaportZ, button_IntroduSuma, button_ScoateSuma;
		readonly BaseCashRegister casaMarcat = globalShare.CasaMarcat;

		public Form_OperatiiCasaMarcat()
		{
			Text = "Operatii casa de marcat - " + casaMarcat.Nume;
			Size = new Size(420, 330);
			StartPosition = FormStartPosition.CenterParent;
			var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(10) };
			Controls.Add(panel);
			button_RaportX = Buton(panel, "Raport X", casaMarcat.PoateTipariRaportX, () => casaMarcat.TiparesteRaportX());
			// Answering No returns null, which Buton treats as nothing to report.
			button_RaportZ = Buton(panel, "Raport Z", casaMarcat.PoateTipariRaportZ, () =>
				Form_MessageBox.Show("Tipariti raportul Z (inchiderea zilei)?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Question) == DialogResult.Yes ? casaMarcat.TiparesteRaportZ() : null);
			panel.Controls.Add(new Label { Text = "Suma", AutoSize = true });
			txt_Suma = new TextBox { Width = 150 };
			panel.Controls.Add(txt_Suma);
			panel.Controls.Add(new Label { Text = "Explicatie", AutoSize = true });
			txt_Explicatie = new TextBox { Width = 360 };
			panel.Controls.Add(txt_Explicatie);
			button_IntroduSuma = Buton(panel, "Introducere suma", casaMarcat.PoateIntroduceSume, () => CuSuma(suma => casaMarcat.IntroduSuma(suma, txt_Explicatie.Text)));
			button_ScoateSuma = Buton(panel, "Scoatere suma", casaMarcat.PoateScoateSume, () => CuSuma(suma => casaMarcat.ScoateSuma(suma, txt_Explicatie.Text)));
			// The amount and explanation boxes are usable when at least one of the two cash
			// operations is.
			txt_Suma.Enabled = txt_Explicatie.Enabled = casaMarcat.PoateIntroduceSume || casaMarcat.PoateScoateSume;
		}

		TaskResult CuSuma(Func<decimal, TaskResult> operatie)
		{
			// The amount is parsed in the current culture. An unreadable, zero or negative amount
			// never reaches the register; a result carrying the message comes back instead.
			if (!decimal.TryParse(txt_Suma.Text, out decimal suma) || suma <= 0)
				return new TaskResult { Message = "Introduceti o suma mai mare decat zero." };
			return operatie(suma);
		}

		Button Buton(Panel panel, string text, bool poate, Func<TaskResult> operatie)
		{
			var buton = new Button { Text = text, Width = 200, Height = 30, Enabled = poate };
			buton.Click += (s, e) =>
			{
				TaskResult rezultat = operatie();
				// A null result shows nothing; success shows a fixed message, and failure shows
				// the result's own message.
				if (rezultat != null)
					MessageBoxEx.Show(rezultat.Success ? "Operatia a fost trimisa la casa de marcat." : rezultat.Message, rezultat.Success ? SystemIcons.Information : SystemIcons.Error);
			};
			panel.Controls.Add(buton);
			return buton;
		}
	}
}
