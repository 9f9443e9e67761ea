/*
 * A fixed modal dialog that TrimiteSumaCardLaPos shows while the card amount goes to the terminal
 * on a background task. It closes with OK when that task posts its answer, or with Cancel through
 * Renunta, and any result other than OK makes the caller cancel its token.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CashRegisters.Forms
{
    /// <summary>
    /// Shown while the card amount waits for the card terminal's answer; Renunta stops waiting.
    /// </summary>
    public class Form_TrimiteSumaLaCard : Form
    {
        public ProgressBar progressBar1;

        public Form_TrimiteSumaLaCard()
        {
            Text = "Plata cu cardul";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // With no control box the dialog can only close through Renunta, Escape or a
            // DialogResult set from code.
            ControlBox = false;
            ClientSize = new Size(360, 110);
            Controls.Add(new Label { Text = "Se asteapta raspunsul terminalului POS...", Location = new Point(12, 12), AutoSize = true });
            progressBar1 = new ProgressBar { Location = new Point(12, 38), Size = new Size(336, 20) };
            Controls.Add(progressBar1);
            Button buttonRenunta = new Button { Text = "Renunta", DialogResult = DialogResult.Cancel, Location = new Point(273, 72) };
            Controls.Add(buttonRenunta);
            // Escape presses Renunta, so ShowDialog returns Cancel and the waiting stops.
            CancelButton = buttonRenunta;
        }
    }
}
