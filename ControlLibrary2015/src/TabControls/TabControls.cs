using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ControlLibrary2015.TabControls
{
	/// <summary>A tab control whose tab headers can be hidden (<see cref="TabLookAndFeel.HideTabHeader"/>).</summary>
	public class TabControlEx : TabControl
	{
		private Size _itemSize;

		public TabControlEx()
		{
			LookAndFeel.Changed += (s, e) => ShowHeaders(!LookAndFeel.HideTabHeader);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TabLookAndFeel LookAndFeel { get; } = new TabLookAndFeel();

		private void ShowHeaders(bool show)
		{
			if (!show && SizeMode != TabSizeMode.Fixed)
			{
				_itemSize = ItemSize;
				Appearance = TabAppearance.FlatButtons;
				SizeMode = TabSizeMode.Fixed;
				ItemSize = new Size(0, 1);
			}
			else if (show && SizeMode == TabSizeMode.Fixed)
			{
				Appearance = TabAppearance.Normal;
				SizeMode = TabSizeMode.Normal;
				ItemSize = _itemSize;
			}
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TabLookAndFeel
	{
		private bool _hideTabHeader;
		internal event EventHandler Changed;

		public bool HideTabHeader
		{
			get { return _hideTabHeader; }
			set { _hideTabHeader = value; Changed?.Invoke(this, EventArgs.Empty); }
		}
	}

	/// <summary>A tab page with a white background.</summary>
	public class TabPageEx : TabPage
	{
		public TabPageEx() : this("")
		{ }

		public TabPageEx(string text) : base(text)
		{
			UseVisualStyleBackColor = false;
			BackColor = Color.White;
		}
	}
}

namespace ControlLibrary2015.TabControls.CustomUserControl
{
	/// <summary>
	/// A tab control made of panels: a row of <see cref="TabButton"/>s (<see cref="TabPanelButtons"/>) above the
	/// pages (<see cref="TabContainer"/>); pressing a button brings its page forward.
	/// </summary>
	public class TabControlCustom : UserControl
	{
		public TabControlCustom()
		{
			TabContainer = new Panel { Dock = DockStyle.Fill, Name = "TabContainer" };
			TabPanelButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Name = "TabPanelButtons", WrapContents = false };
			Controls.Add(TabContainer);
			Controls.Add(TabPanelButtons);
		}

		public Panel TabContainer { get; }
		public FlowLayoutPanel TabPanelButtons { get; }

		public IList<TabPagePanel> TabPages => TabContainer.Controls.OfType<TabPagePanel>().Reverse().ToList();

		public bool TabHeaderVisible
		{
			get { return TabPanelButtons.Visible; }
			set { TabPanelButtons.Visible = value; }
		}

		public void AddTabPage(TabPagePanel page)
		{
			page.Dock = DockStyle.Fill;
			TabContainer.Controls.Add(page);
			var button = new TabButton { Text = page.Text, TabPage = page };
			button.Click += (s, e) => SelectTabPage(page);
			TabPanelButtons.Controls.Add(button);
			SelectTabPage(page);
		}

		public void SelectTabPage(TabPagePanel page)
		{
			page.BringToFront();
			foreach (var button in TabPanelButtons.Controls.OfType<TabButton>())
				button.Checked = button.TabPage == page;
		}

		/// <summary>Removes and disposes every page and its button.</summary>
		public void ClearTabTages()
		{
			foreach (var control in TabPanelButtons.Controls.OfType<TabButton>().Cast<Control>().Concat(TabContainer.Controls.OfType<TabPagePanel>()).ToList())
				control.Dispose();
		}
	}

	/// <summary>A page of a <see cref="TabControlCustom"/>; its text is the title on its button.</summary>
	public class TabPagePanel : Panel
	{
		public TabPagePanel() : this("")
		{ }

		public TabPagePanel(string title)
		{
			Text = title;
			BackColor = Color.White;
		}
	}

	/// <summary>The header button of a <see cref="TabPagePanel"/>.</summary>
	public class TabButton : RadioButtons.VistaRadioButton
	{
		public TabButton()
		{
			AutoCheck = false;
			AutoSize = true;
			MinimumSize = new Size(100, 32);
			LookAndFeel.BorderStyle = Buttons.BorderStyles.Tab;
		}

		public TabPagePanel TabPage { get; set; }
	}
}
