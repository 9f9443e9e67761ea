/*
 * Asks for an operator's user name and password and checks them with User.LogIn when OK is
 * pressed. The dialog closes with OK only when that call returns an operator, who is then read
 * from SelectedUser. A failed attempt keeps the dialog open and shows the message LogIn gave back,
 * so the operator can try again.
 */
using BaseLine.Classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>
    /// The log-in: an operator's user name and password. OK gives the operator in SelectedUser;
    /// the exit button is shown when the program may end from here.
    /// </summary>
    public class Form_Autentificare : Form
    {
        private readonly TextBox txt_Utilizator = new TextBox { Location = new Point(110, 20), Width = 200 };
        private readonly TextBox txt_Parola = new TextBox { Location = new Point(110, 55), Width = 200, UseSystemPasswordChar = true };
        private readonly Label lbl_Mesaj = new Label { Location = new Point(20, 90), Size = new Size(290, 20), ForeColor = Color.Red };
        private readonly Button btn_OK = new Button { Text = "OK", Location = new Point(150, 120), Width = 75 };
        private readonly Button btn_Iesire = new Button { Text = "Iesire", Location = new Point(235, 120), Width = 75, DialogResult = DialogResult.Cancel };

        public User SelectedUser { get; private set; }

        public Form_Autentificare(bool allowApplicationExit, string caption, User user = null)
        {
            Text = caption;
            ClientSize = new Size(330, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = ControlBox = false;
            // The same Cancel button serves both cases; only its caption changes, and the caller
            // decides whether Cancel ends the program or just this dialog.
            btn_Iesire.Text = allowApplicationExit ? "Iesire" : "Renunta";
            // A known operator's name is filled in, so only the password has to be typed; with no
            // user the field starts empty.
            txt_Utilizator.Text = user?.Username ?? "";
            Controls.AddRange(new Control[] { new Label { Text = "Utilizator", Location = new Point(20, 23) }, txt_Utilizator,
                new Label { Text = "Parola", Location = new Point(20, 58) }, txt_Parola, lbl_Mesaj, btn_OK, btn_Iesire });
            AcceptButton = btn_OK;
            CancelButton = btn_Iesire;
            btn_OK.Click += btn_OK_Click;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // The message from LogIn is shown whatever the outcome. A null user leaves
            // DialogResult unset, so the form stays open for another try.
            SelectedUser = User.LogIn(txt_Utilizator.Text, txt_Parola.Text, out string mesaj);
            lbl_Mesaj.Text = mesaj;
            if (SelectedUser != null)
                DialogResult = DialogResult.OK;
        }
    }
}
