/*
 * Picks a period with two date pickers and two drop-down lists, one of culture month names and one
 * of years. Picker changes raise ValueChanged unless _updating is set. Set raises that flag around
 * a code assignment and restores it afterwards, so values set by code stay silent. Choosing a
 * month and a year sets both days to that month's first and last day, then raises the event once.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary2015.ComboBoxes;
using ControlLibrary2015.DateTimePickers;

namespace ControlLibrary2015.UserControls
{
	/// <summary>
	/// Chooses a period: a start and an end day, or a month of a year from the two lists (<see cref="Combobox_Luna"/>,
	/// <see cref="Combobox_An"/>). Raises <see cref="ValueChanged"/> when the user changes the period.
	/// </summary>
	public class ComplexDateTime : UserControl
	{
		private readonly DateTimePicker _start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy", Width = 130 };
		private readonly DateTimePicker _end = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy", Width = 130 };
		/// <summary>
		/// While this is true, Changed raises nothing.
		/// </summary>
		private bool _updating;

		public ComplexDateTime()
		{
			var months = new DataTable();
			months.Columns.Add("luna", typeof(int));
			months.Columns.Add("denumire", typeof(string));
			for (var m = 1; m <= 12; m++)
				months.Rows.Add(m, CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(m));
			var years = new DataTable();
			years.Columns.Add("an", typeof(int));
			// Range(Year - 10, 12) covers ten years back through next year, and it is reversed so
			// the newest year is listed first.
			foreach (var y in Enumerable.Range(DateTime.Today.Year - 10, 12).Reverse())
				years.Rows.Add(y);
			Combobox_Luna = List(months, "denumire", "luna", 110);
			Combobox_An = List(years, "an", "an", 80);
			var row = new FlowLayoutPanel { Dock = DockStyle.Left, AutoSize = true, WrapContents = false }; // the form's own buttons stay uncovered on the right
			row.Controls.AddRange(new Control[] { _start, _end, Combobox_Luna, Combobox_An });
			Controls.Add(row);
			Size = new Size(480, 40);
			_start.ValueChanged += (s, e) => Changed();
			_end.ValueChanged += (s, e) => Changed();
			Combobox_Luna.SelectionChangeCommitted += (s, e) => MonthChosen();
			Combobox_An.SelectionChangeCommitted += (s, e) => MonthChosen();
		}

		private static ComboBoxMultiColumn List(DataTable table, string display, string value, int width)
		{
			// A drop-down-only list, so SelectedValue is always a row's value.
			var combo = new ComboBoxMultiColumn { DropDownStyle = ComboBoxStyle.DropDownList, Width = width, SelectItemOnMouseClick = true, AutoSizePopupWidth = false, DropDownWidth = width, DropDownHeight = 250 };
			combo.DataGridViewComboBox.AutoGenerateColumns = false;
			combo.DataGridViewComboBox.ColumnHeadersVisible = false;
			combo.DataGridViewComboBox.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = display, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
			combo.DataGridViewComboBox.DataSource = table;
			combo.DataSource = table;
			combo.DisplayMember = display;
			combo.ValueMember = value;
			return combo;
		}

		public ComboBoxMultiColumn Combobox_Luna { get; }
		public ComboBoxMultiColumn Combobox_An { get; }

		public event ValueChangedEventHandler ValueChanged;

		/// <summary>The start day; set by code it raises no <see cref="ValueChanged"/>.</summary>
		public DateTime DataInceput
		{
			get { return _start.Value.Date; }
			set { Set(_start, value); }
		}

		/// <summary>The end day; set by code it raises no <see cref="ValueChanged"/>.</summary>
		public DateTime DataSfarsit
		{
			get { return _end.Value.Date; }
			set { Set(_end, value); }
		}

		private void Set(DateTimePicker picker, DateTime value)
		{
			// The previous flag is restored instead of being cleared, so a Set called from
			// MonthChosen leaves the flag on until MonthChosen itself turns it off.
			var updating = _updating;
			_updating = true;
			picker.Value = value;
			_updating = updating;
		}

		private void Changed()
		{
			if (!_updating)
				ValueChanged?.Invoke(new ValueChangedEventArgs(DataInceput, DataSfarsit));
		}

		private void MonthChosen()
		{
			// Nothing happens until both lists have a selection.
			if (!(Combobox_An.SelectedValue is int year) || !(Combobox_Luna.SelectedValue is int month))
				return;
			_updating = true;
			DataInceput = new DateTime(year, month, 1);
			// The end day is the next month's first day minus one; for February of a leap year
			// that gives the 29th.
			DataSfarsit = DataInceput.AddMonths(1).AddDays(-1);
			_updating = false;
			// A single event is raised after both days are set, instead of one per picker.
			Changed();
		}
	}
}
