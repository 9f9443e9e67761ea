/*
 * Shows the logo passed in, with the product name and version from globalShare under it and an OK
 * button at the bottom.
 */
using BaseLine.Classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>Ajutor / Despre: the product's logo, name and version.</summary>
	public class Form_Despre : Form
	{
		public Label label_Versiune;

		public Form_Despre(Image logo)
		{
			Text = "Despre " + globalShare.ProductName;
			Size = new Size(360, 280);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			var button_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 32 };
			label_Versiune = new Label { Text = globalShare.ProductName + Environment.NewLine + "Versiunea " + globalShare.VersiuneProgram, Dock = DockStyle.Bottom, Height = 50, TextAlign = ContentAlignment.MiddleCenter };
			// WinForms docks in reverse order of adding, so the button takes the bottom edge, the
			// label sits above it and the picture fills what is left.
			Controls.Add(new PictureBox { Image = logo, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage });
			Controls.Add(label_Versiune);
			Controls.Add(button_OK);
			AcceptButton = button_OK;
		}
	}
}
