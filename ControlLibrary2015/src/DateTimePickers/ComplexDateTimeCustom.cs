/*
 * Lets the user pick a period through four DateComboBox controls: two day boxes (typed or picked
 * from a calendar) for the start and the end, and a month list and a year list that set both days
 * to the whole month or year once a year is chosen. Each DateComboBox keeps its date in
 * _selectedDate and displays it through Show. Show and Fill set _updating so that their own
 * changes to Text or SelectedIndex are not taken as user input. Only changes made by the user
 * reach SetDate with byUser true and raise SelectedDateChanged. ComplexDateTimeCustom listens to
 * that event: it empties the lists when a day is changed by hand and raises ValueChanged with both
 * days.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ControlLibrary2015.DateTimePickers
{
	/// <summary>What a <see cref="DateComboBox"/> chooses: a day (typed or from a calendar), a month or a year.</summary>
	public enum CalendarViewMode
	{
		DAY,
		MONTH,
		YEAR,
	}

	/// <summary>
	/// Handlers receive only the event data, with no sender.
	/// </summary>
	public delegate void ValueChangedEventHandler(ValueChangedEventArgs e);

	/// <summary>The period chosen: from the start of <see cref="DataInceput"/> to the end of <see cref="DataSfarsit"/>.</summary>
	public class ValueChangedEventArgs : EventArgs
	{
		public ValueChangedEventArgs(DateTime? dataInceput, DateTime? dataSfarsit)
		{
			DataInceput = dataInceput;
			DataSfarsit = dataSfarsit;
		}

		public DateTime? DataInceput { get; }
		public DateTime? DataSfarsit { get; }
	}

	/// <summary>
	/// A combo box holding a date: in DAY mode the date is typed (dd.MM.yyyy) or picked from a calendar; in MONTH
	/// and YEAR modes it is chosen from the months or the years. With <see cref="AllowNULL"/> it may hold none.
	/// </summary>
	public class DateComboBox : ComboBox, ISupportInitialize
	{
		/// <summary>
		/// This format is used both for the text shown in DAY mode and as the first format tried
		/// when typed text is read back.
		/// </summary>
		private const string DayFormat = "dd.MM.yyyy";
		private CalendarViewMode _calendarStyle;
		/// <summary>
		/// A null is kept only when AllowNULL was true at the time it was set.
		/// </summary>
		private DateTime? _selectedDate = DateTime.Today;
		/// <summary>
		/// The ForeColor the box had when it was built, put back whenever a date replaces the
		/// placeholder colour.
		/// </summary>
		private Color _foreColor;
		/// <summary>
		/// True while the box changes its own items, text or selection, so OnSelectedIndexChanged
		/// ignores those changes. BeginInit sets it too, and EndInit clears it and refills the
		/// items.
		/// </summary>
		private bool _updating;

		public DateComboBox()
		{
			// Captured before Fill, because Show may switch ForeColor to PlaceHolderColor when
			// there is no date.
			_foreColor = ForeColor;
			Fill();
		}

		/// <summary>Raised when the user changes the date.</summary>
		public event EventHandler SelectedDateChanged;

		/// <summary>
		/// Read by SetDate, Fill and Show, but setting it does not refill the items. In MONTH or
		/// YEAR mode, set it before CalendarStyle so the empty item is added, as
		/// ComplexDateTimeCustom's initialisers do.
		/// </summary>
		public bool AllowNULL { get; set; }

		public Color PlaceHolderColor { get; set; } = Color.Gray;

		public CalendarViewMode CalendarStyle
		{
			get { return _calendarStyle; }
			// Refills the items for the new mode and shows the held date in it.
			set { _calendarStyle = value; Fill(); }
		}

		/// <summary>The date held; set by code it raises no <see cref="SelectedDateChanged"/>.</summary>
		public DateTime? SelectedDate
		{
			get { return _selectedDate; }
			set { SetDate(value, false); }
		}

		/// <summary>
		/// byUser separates user changes, which raise SelectedDateChanged when the date differs,
		/// from changes made by code, which never raise it. Without AllowNULL a null becomes today.
		/// The date is shown even when it is unchanged, so unreadable typed text is replaced by the
		/// held date.
		/// </summary>
		private void SetDate(DateTime? value, bool byUser)
		{
			if (value == null && !AllowNULL)
				value = DateTime.Today;
			var changed = value != _selectedDate;
			_selectedDate = value;
			Show(value);
			if (changed && byUser)
				SelectedDateChanged?.Invoke(this, EventArgs.Empty);
		}

		void ISupportInitialize.BeginInit() => _updating = true;

		void ISupportInitialize.EndInit()
		{
			_updating = false;
			Fill();
		}

		/// <summary>
		/// Rebuilds the items for the mode: none in DAY mode; in MONTH and YEAR modes, an empty
		/// first item standing for no date (only with AllowNULL), then the choices. MonthNames
		/// holds thirteen entries, the last one empty, so only twelve are taken.
		/// </summary>
		private void Fill()
		{
			_updating = true;
			Items.Clear();
			if (AllowNULL && _calendarStyle != CalendarViewMode.DAY)
				Items.Add("");
			// Range(Y - 10, 12), where Y is the current year, runs from Y - 10 to Y + 1. Reversed,
			// the list shows the newest year first: Y + 1 down to Y - 10.
			if (_calendarStyle == CalendarViewMode.YEAR)
				Items.AddRange(Enumerable.Range(DateTime.Today.Year - 10, 12).Reverse().Select(y => (object)y.ToString()).ToArray());
			else if (_calendarStyle == CalendarViewMode.MONTH)
				Items.AddRange(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.Take(12).Select(m => (object)m).ToArray());
			_updating = false;
			// Selects the item matching the held date in the rebuilt list.
			Show(_selectedDate);
		}

		/// <summary>
		/// In DAY mode the date is shown as text. Otherwise its year or month name is selected; for
		/// null, the empty item at index 0 is selected (present only with AllowNULL), or nothing.
		/// The placeholder colour marks the absence of a date.
		/// </summary>
		private void Show(DateTime? date)
		{
			_updating = true;
			ForeColor = date == null ? PlaceHolderColor : _foreColor;
			if (_calendarStyle == CalendarViewMode.DAY)
				Text = date?.ToString(DayFormat) ?? "";
			else if (date == null)
				SelectedIndex = AllowNULL ? 0 : -1;
			else
				SelectedItem = _calendarStyle == CalendarViewMode.YEAR ? (object)date.Value.Year.ToString() : CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[date.Value.Month - 1];
			_updating = false;
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// Only selections the user makes in MONTH or YEAR mode go on from here; selections
			// made by Show and Fill arrive while _updating is set.
			if (_updating || _calendarStyle == CalendarViewMode.DAY)
				return;
			var text = SelectedItem?.ToString() ?? "";
			// The other part of the date comes from the held date, or from today when there is
			// none, and the day is always 1. For example, with month 7 held, choosing year Z gives
			// day 1 of month 7 in Z; choosing a month keeps the year.
			var current = _selectedDate ?? DateTime.Today;
			// The empty item means no date; SetDate turns that into today unless AllowNULL is set.
			if (text.Length == 0)
				SetDate(null, true);
			else if (_calendarStyle == CalendarViewMode.YEAR)
				SetDate(new DateTime(int.Parse(text), current.Month, 1), true);
			else
				SetDate(new DateTime(current.Year, Array.IndexOf(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames, text) + 1, 1), true);
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			if (_calendarStyle != CalendarViewMode.DAY)
				return;
			// In DAY mode the combo's own list is closed and a MonthCalendar hosted in a
			// ToolStripDropDown is shown just below the box instead. This is deferred through
			// BeginInvoke until the current drop-down message has been handled.
			BeginInvoke(new Action(() =>
			{
				DroppedDown = false;
				var calendar = new MonthCalendar { MaxSelectionCount = 1 };
				if (_selectedDate.HasValue)
					calendar.SetDate(_selectedDate.Value);
				var popup = new ToolStripDropDown { Padding = Padding.Empty };
				popup.Items.Add(new ToolStripControlHost(calendar) { Padding = Padding.Empty });
				// Picking a day sets it without the time part, as a user change, and closes the
				// popup; however the popup is closed, it is then disposed.
				calendar.DateSelected += (s, a) => { SetDate(a.Start.Date, true); popup.Close(); };
				popup.Closed += (s, a) => popup.Dispose();
				popup.Show(this, 0, Height);
			}));
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);
			// In DAY mode the typed text is read when the box validates or Enter is pressed. Blank
			// text means no date when AllowNULL is set. Otherwise dd.MM.yyyy is tried first, then
			// any form the current culture accepts. Text that neither reads, including blank text
			// without AllowNULL, is replaced by the held date.
			if (_calendarStyle != CalendarViewMode.DAY)
				return;
			if (Text.Trim().Length == 0 && AllowNULL)
				SetDate(null, true);
			else if (DateTime.TryParseExact(Text.Trim(), DayFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
				|| DateTime.TryParse(Text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
				SetDate(date.Date, true);
			else
				Show(_selectedDate);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Enter checks the typed text at once, by the same path as validation.
			if (e.KeyCode == Keys.Enter && _calendarStyle == CalendarViewMode.DAY)
				OnValidating(new CancelEventArgs());
		}
	}

	/// <summary>
	/// Chooses a period: a start and an end day, or a whole month (year and month) or year. Raises
	/// <see cref="ValueChanged"/> when the user changes the period (not when code sets it).
	/// </summary>
	public class ComplexDateTimeCustom : UserControl
	{
		/// <summary>
		/// True while PeriodChosen writes the two days, so ClearLists leaves alone the lists it is
		/// reading.
		/// </summary>
		private bool _updating;
		/// <summary>
		/// The point where the mouse was pressed, in the control's own coordinates.
		/// </summary>
		private Point _dragStart;

		public ComplexDateTimeCustom()
		{
			DateTimePicker_DataInceput = new DateComboBox { Name = "dateTimePicker_DataInceput", DropDownStyle = ComboBoxStyle.DropDown, Location = new Point(2, 11), Size = new Size(198, 44) };
			DateTimePicker_DataSfarsit = new DateComboBox { Name = "dateTimePicker_DataSfarsit", DropDownStyle = ComboBoxStyle.DropDown, Location = new Point(202, 11), Size = new Size(198, 44) };
			// The month and year lists allow no value and start empty; the day boxes keep their
			// starting date of today.
			Combobox_Luna = new DateComboBox { Name = "cbo_Luna", AllowNULL = true, CalendarStyle = CalendarViewMode.MONTH, DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(403, 11), Size = new Size(106, 44), SelectedDate = null };
			Combobox_An = new DateComboBox { Name = "cbo_An", AllowNULL = true, CalendarStyle = CalendarViewMode.YEAR, DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(512, 11), Size = new Size(73, 44), SelectedDate = null };
			Controls.AddRange(new Control[] { DateTimePicker_DataInceput, DateTimePicker_DataSfarsit, Combobox_Luna, Combobox_An });
			// When the user changes a day, the lists are cleared; when the user changes the month
			// or the year, the days are set.
			DateTimePicker_DataInceput.SelectedDateChanged += (s, e) => DaysChanged();
			DateTimePicker_DataSfarsit.SelectedDateChanged += (s, e) => DaysChanged();
			Combobox_Luna.SelectedDateChanged += (s, e) => PeriodChosen();
			Combobox_An.SelectedDateChanged += (s, e) => PeriodChosen();
		}

		public DateComboBox DateTimePicker_DataInceput { get; }
		public DateComboBox DateTimePicker_DataSfarsit { get; }
		public DateComboBox Combobox_Luna { get; }
		public DateComboBox Combobox_An { get; }

		/// <summary>Lets the user drag the control to another place.</summary>
		public bool AllowMove { get; set; }

		public event ValueChangedEventHandler ValueChanged;

		public DateTime? DataInceput
		{
			get { return DateTimePicker_DataInceput.SelectedDate; }
			// Setting a day from code also empties the month and year lists, but raises no
			// ValueChanged, since code-set dates raise no SelectedDateChanged.
			set { DateTimePicker_DataInceput.SelectedDate = value; ClearLists(); }
		}

		public DateTime? DataSfarsit
		{
			get { return DateTimePicker_DataSfarsit.SelectedDate; }
			set { DateTimePicker_DataSfarsit.SelectedDate = value; ClearLists(); }
		}

		private void DaysChanged()
		{
			if (_updating)
				return;
			ClearLists();
			RaiseValueChanged();
		}

		/// <summary>Days chosen one by one no longer make a whole month or year: the two lists are emptied.</summary>
		private void ClearLists()
		{
			if (_updating)
				return;
			// A list is set to null only when it allows no value; otherwise SetDate would turn the
			// null into today.
			if (Combobox_Luna.AllowNULL)
				Combobox_Luna.SelectedDate = null;
			if (Combobox_An.AllowNULL)
				Combobox_An.SelectedDate = null;
		}

		private void RaiseValueChanged()
		{
			ValueChanged?.Invoke(new ValueChangedEventArgs(DataInceput, DataSfarsit));
		}

		/// <summary>A year gives the whole year; a year and a month, that month.</summary>
		private void PeriodChosen()
		{
			// Nothing happens until a year is chosen. A month alone, or a year cleared back to the
			// empty item, leaves the days as they are.
			if (_updating || Combobox_An.SelectedDate == null)
				return;
			var year = Combobox_An.SelectedDate.Value.Year;
			// _updating stops the DataInceput and DataSfarsit setters from clearing the two lists
			// while they are being read.
			_updating = true;
			if (Combobox_Luna.SelectedDate == null)
			{
				DataInceput = new DateTime(year, 1, 1);
				DataSfarsit = new DateTime(year, 12, 31);
			}
			else
			{
				DataInceput = new DateTime(year, Combobox_Luna.SelectedDate.Value.Month, 1);
				// The day before the 1st of the next month is the month's last day; for example,
				// month 2 of a leap year ends on day 29.
				DataSfarsit = DataInceput.Value.AddMonths(1).AddDays(-1);
			}
			_updating = false;
			// Raised once, after both days have been set.
			RaiseValueChanged();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			_dragStart = e.Location;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The control moves by the cursor's offset from the press point. For example, with the
			// press at (10, 5) and the cursor now at (15, 5), the control moves 5 right, which
			// puts the press point back under the cursor.
			if (AllowMove && e.Button == MouseButtons.Left)
				Location = new Point(Left + e.X - _dragStart.X, Top + e.Y - _dragStart.Y);
		}
	}
}
