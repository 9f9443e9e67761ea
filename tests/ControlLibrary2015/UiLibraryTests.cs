using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary2015.Barcodes;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Datagrids.Classes;
using ControlLibrary2015.Forms;
using Xunit;

namespace MarketLine.Tests.UiLibrary
{
	public class UiLibraryTests
	{
		private class Factura
		{
			public decimal Valoare { get; set; }
		}

		// The transfer window's footer shows the total of its value column; its owner may put another value there.
		[Fact]
		public void FooterRowSumsTheComputedColumnAndTheOwnerMayOverrideIt()
		{
			using (var form = new Form())
			{
				var grid = new DataGridViewEx { AutoGenerateColumns = false };
				grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Column_Valoare", DataPropertyName = "Valoare" });
				var footer = new FooterRow();
				var total = new ComputedColumn { DataGridColumn = "Column_Valoare", FooterRow = footer };
				footer.Columns.Add(total);
				grid.FooterRows.Add(footer);
				form.Controls.Add(grid);
				var facturi = new BindingList<Factura> { new Factura { Valoare = 10.5m }, new Factura { Valoare = 4m } };
				grid.DataSource = new BindingSource(facturi, "");
				form.Show();
				facturi.Add(new Factura { Valoare = 0.25m });
				Application.DoEvents();
				Assert.Equal(14.75m, total.Value);

				grid.RefreshFooterRowsValues += (s, e) => grid.FooterRows[0].Columns[0].SetValue(facturi.Sum(f => f.Valoare) * 2);
				grid.RefreshFooterRows();
				Assert.Equal(29.5m, total.Value);
			}
		}

		// The callers compare OKCancel answers with Yes and No: OK answers Yes, Cancel and closing answer No.
		[Fact]
		public void MessageBoxAnswersTheButtonPressed()
		{
			var answers = new List<DialogResult>();
			foreach (var press in new[] { 0, 1 })
			{
				var timer = new Timer { Interval = 300 };
				timer.Tick += (s, e) =>
				{
					timer.Stop();
					var box = Application.OpenForms.OfType<Form_MessageBox>().First();
					var buttons = AllControls(box).OfType<IButtonControl>().ToList();
					buttons.Single(b => ((Control)b).Text == (press == 0 ? "OK" : "Renunta")).PerformClick();
				};
				timer.Start();
				answers.Add(Form_MessageBox.Show("Sigur?", "Test", Form_MessageBox.MessageBoxButtons.OKCancel, ESVGImage.Question));
			}
			Assert.Equal(new[] { DialogResult.Yes, DialogResult.No }, answers.ToArray());
		}

		private static IEnumerable<Control> AllControls(Control parent) =>
			parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

		// Scale labels are read as EAN-13 only when the check digit matches.
		[Fact]
		public void Ean13ChecksTheCheckDigit()
		{
			Assert.True(Ean13.IsEan13Valid("5901234123457"));
			Assert.False(Ean13.IsEan13Valid("5901234123458"));
			Assert.False(Ean13.IsEan13Valid("590123412345"));
			Assert.False(Ean13.IsEan13Valid("59012341234a7"));
		}
	}
}
