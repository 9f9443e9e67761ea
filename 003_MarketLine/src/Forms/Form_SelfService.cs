/*
 * Sets up a self-service selling form, and its Load handler prepares it in a fixed order. The
 * constructor only builds the designer controls and takes the cash register object from
 * globalShare. Load then sets up the UI according to ConfigGlobal and globalShare: the
 * customer-display timer, the view mode, the group panel height, printing after cash-in and the
 * scale panels. It also creates a Bon for the current user and calls DeschideBon,
 * CitesteNomenclatoare and CitesteArticoleFirebird in that order. The _loading flag is true from
 * construction and is cleared only as the last step of Load.
 */
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Properties;
using BaseLine.UserControls;
using CashRegisters.Classes.Case;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Menus;
using ControlLibrary2015.RadioButtons;
using ControlLibrary2015.TabControls;
using ControlLibrary2015.TextBoxes;
using CrystalDecisions.Shared;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MarketLine.Forms
{
	public partial class Form_SelfService : Form
	{
		/// <summary>
		/// Starts true and is cleared only at the very end of Form_MarketSell_Load. If any load
		/// step throws, it stays true.
		/// </summary>
		private bool _loading = true;

		private DataTable dtClienti = new DataTable();

		private bool _alreadyAdded;

		/// <summary>
		/// Both article width fields start from the configured article button width, so the current
		/// width begins equal to the minimum.
		/// </summary>
		private int minimumWidthArticol = ConfigGlobal.SetariGeneraleArticol.Size.Width;

		private int widthArticol = ConfigGlobal.SetariGeneraleArticol.Size.Width;

		private int minimumWidthGrupa = ConfigGlobal.SetariGeneraleGrupa.Size.Width;

		private int widthGestiune = ConfigGlobal.SetariGeneraleGrupa.Size.Width;

		private bool formHasResized;

		/// <summary>
		/// Fixed at two group rows per column. Unlike the other layout limits below, it has a
		/// starting value instead of defaulting to zero.
		/// </summary>
		private int nrMaxGrupePeColoana = 2;

		/// <summary>
		/// Page numbering is 1-based. This and the three current-page counters below all start at
		/// 1, not 0.
		/// </summary>
		private int firstPage = 1;

		private int widthPagina = ConfigGlobal.SetariGeneralePagina.Size.Width;

		private DataTable dtGrupe;

		private Bon _bon;

		private VistaButtonArticol _selectedArticol;

		private List<BaseLine.Datasets.DS_Data.COMENZI_DETALIIRow> articoleComanda;

		private List<BaseLine.Datasets.DS_Data.COMENZI_DETALIIRow> articoleNotaPlata;

		private ArticoleViewMode _viewMode;

		private Timer _timer;

		private int currentPageArticole = 1;

		private int currentPageGrupe = 1;

		private int currentPageGestiuni = 1;

		/// <summary>
		/// Defaults to 0. It starts at the same level as the single root entry that Load puts in
		/// arboreGrupe.
		/// </summary>
		private int nivelArbore;

		/// <summary>
		/// Both codes start as empty strings, not null. An empty string is also the key of the root
		/// entry that Load adds to arboreGrupe.
		/// </summary>
		private string codGestiune = string.Empty;

		private string codGrupa = string.Empty;

		private int nrPaginiArticole;

		/// <summary>
		/// Ordered list of (key, label) pairs. Load seeds it with one root pair whose key is empty
		/// and whose label is "Toate grupele", so it is never empty after loading.
		/// </summary>
		private List<KeyValuePair<string, string>> arboreGrupe = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// These layout limits are not given values in this class, so they are 0 until assigned.
		/// </summary>
		private int nrMaxArticolePeRand;

		private int nrMaxArticolePeColoana;

		private int nrMaxArticolePePagina;

		private int nrMaxGrupePeRand;

		private int nrMaxPaginiPeRand;

		private int nrMaxPageSelectorsVisible;

		private ToolStripMenuItemCustomText bonCurent;

		private BaseCashRegister casaMarcat;

		private Control searchControl;

		private DataTable dtToateGestiunile = new DataTable();

		private DataTable dtArticoleGlobalValoric = new DataTable();

		private FbRemoteEvent fbEvent;

		/// <summary>
		/// 274 is 0x0112, the Win32 WM_SYSCOMMAND message number. It is kept as a mutable instance
		/// field, unlike SC_MAXIMIZE, which is a const.
		/// </summary>
		private int WM_SYSCOMMAND = 274;

		/// <summary>
		/// Win32 system-command code for maximize, as carried in the wParam of a WM_SYSCOMMAND
		/// message.
		/// </summary>
		private const int SC_MAXIMIZE = 0xF030;

		/// <summary>
		/// Starts true. dontSetTipDoc next to it defaults to false.
		/// </summary>
		private bool modificareLocala = true;

		private bool dontSetTipDoc;

		private ArticolVandut articolCantar;

		/// <summary>
		/// Starts as an empty list of strings, created with the form.
		/// </summary>
		private List<string> _bonuriIncasate = new List<string>();

		private BaseLine.Datasets.DS_Data ds_Data;

		/// <summary>
		/// The three typed invoice tables are created empty together with the form, so they are
		/// never null.
		/// </summary>
		private DS_Tables.facturi_grupuriDataTable dtFacturiGrupuri = new DS_Tables.facturi_grupuriDataTable();

		private DS_Tables.facturiDataTable dtFacturi = new DS_Tables.facturiDataTable();

		private DS_Tables.facturi_detaliiDataTable dtFacturiDetalii = new DS_Tables.facturi_detaliiDataTable();

		/// <summary>
		/// Crystal Reports page margins, set to zero on all four sides.
		/// </summary>
		private PageMargins margins = new PageMargins(0, 0, 0, 0);

		private string oldSearchField = "";

		/// <summary>
		/// Designer component container. It starts null and is only assigned inside
		/// InitializeComponent.
		/// </summary>
		private IContainer components = null;

		private BindingSource bs_ComenziDetalii;

		private DS_Tables ds_Tables;

		private BindingSource bs_Articole;

		private DataGridViewTextBoxColumn cantitateDataGridViewTextBoxColumn1;

		private Panel panel_OperatiiBonComanda;

		private VistaButton vistaButton_Client;

		private VistaButton vistaButton_TiparesteBon;

		private VistaButton vistaButton_Incasare;

		private VistaButton vistaButton_Articole;

		private DataGridViewEx extendedDataGridView1;

		private DataGridViewEx extendedDataGridView2;

		private DataGridViewEx extendedDataGridView3;

		private DataGridViewEx extendedDataGridView4;

		private VistaButton vistaButton_LogOff;

		private Panel panel_MAIN;

		private Panel panel_MainArticole;

		private Panel panel_ArticoleButtonView;

		private FlowLayoutPanel flowLayoutPanel_Articole;

		private FlowLayoutPanel flowLayoutPanel_Pagini;

		private VistaButton vistaButton_ArticolePageForward;

		private VistaButton vistaButton_ArticolePageBack;

		private VistaRadioButton vistaRadioButton31;

		private VistaRadioButton vistaRadioButton37;

		private TabControlEx customTabControl_GrupeGestiuni;

		private TabPageEx customTabPage_Grupe;

		private FlowLayoutPanel flowLayoutPanel_Grupe;

		private TabPageEx customTabPage_Gestiuni;

		private FlowLayoutPanel flowLayoutPanel_Gestiuni;

		private VistaButton vistaButton_Vinde;

		private Panel panel_ArticoleVandute;

		private DataGridViewEx extendedDataGridView_ArticoleVandute;

		private BindingSource bs_ArticoleGrupe;

		private BindingSource bs_GestiuniSetari;

		private HelpProvider helpProvider;

		private Panel panel_IstoricVanzari;

		private Panel panel_ButoaneOperatiiArticol;

		private VistaButton vistaButton_AdaugaCantitate;

		private VistaButton vistaButton_ScadeCantitate;

		private VistaButton vistaButton_StergeArticol;

		private ToolTip toolTip1;

		private BindingSource bs_Comenzi;

		private BindingSource bs_Clienti;

		private Label label1;

		public VistaButton vistaButton_Iesire;

		private Panel panel_Incasare;

		private Label label31;

		private Label label21;

		private DataGridViewEx extendedDataGridView_Incasari;

		private Label label29;

		private Label label_TotalComanda;

		private Label label_TotalIncasari;

		private VistaButton vistaButton_RenuntIncasare;

		private VistaButton vistaButton_AcceptIncasare;

		private Label label_RestClient;

		private FlowLayoutPanel flowLayoutPanel_FastCash;

		private VistaButton vistaButton_ModificaArticol;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn6;

		private Panel panel_Clienti;

		private VistaButton vistaButton_ModificaClient;

		private VistaButton vistaButton_AdaugaClient;

		private VistaButton vistaButton_GenereazaFactura;

		private TextBox txt_NrFactura;

		private VistaButton vistaButton_ReturnClient;

		private VistaButton vistaButton_AcceptClient;

		private Label label_NrFactura;

		private DataGridViewEx extendedDataGridView_Clienti;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn5;

		private DataGridViewEx extendedDataGridView8;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;

		private TextBox richTextBox_CautaClient;

		private VistaButton vistaButton_AcceptIncasareTiparireBon;

		private DataGridViewEx extendedDataGridView10;

		private DataGridViewEx extendedDataGridView11;

		private BindingSource bs_ArticoleGlobalValoric;

		private Panel panel_Rapoarte;

		private TabControlEx customTabControl_Rapoarte;

		private TabPageEx customTabPage1;

		private Panel panel_RaportGeneric;

		private VistaButton vistaButton_TiparesteDocument;

		private DataGridViewEx extendedDataGridView9;

		private DataGridViewEx extendedDataGridView12;

		private DataGridViewTextBoxColumn cODDataGridViewTextBoxColumn2;

		private DataGridViewTextBoxColumn dENUMIREDataGridViewTextBoxColumn111;

		private DataGridViewEx extendedDataGridView13;

		private DataGridViewEx extendedDataGridView14;

		private DataGridViewTextBoxColumn dENUMIREDataGridViewTextBoxColumn2;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn8;

		private DataGridViewEx extendedDataGridView16;

		private DataGridViewEx extendedDataGridView17;

		private VistaButton vistaButton_AfiseazaTotal;

		private ControlLibrary2015.UserControls.ComplexDateTime complexDateTime_Istoric;

		private VistaButton vistaButton_DeschideBon;

		private Panel panel_CitireCantitateCantar;

		private VistaButton vistaButton_RenuntCitireCantar;

		private VistaButton vistaButton_AcceptCitireCantar;

		private Label lbl_TotalProdusCantar;

		private Label lbl_DenumireProdusCantar;

		private Label lbl_CantitateCantar;

		private Label lbl_PretUnitarProdusCantar;

		private Timer timer_CitesteCantitateCantar;

		private BindingSource bs_Grupe;

		private Panel panel_RaportFactura;

		private DataGridViewEx extendedDataGridView_Istoric;

		private VistaButton vistaButton_RefreshReport;

		private VistaRadioButton vistaRadioButton_FormatA5;

		private VistaRadioButton vistaRadioButton_FormatA4;

		private Label label34;

		private RichTextBox richTextBox_InformatiiSuplimentareFactura;

		private VistaButton vistaButton_TiparesteFactura;

		private VistaRadioButton vistaRadioButton_FormatPersonalizat;

		private VistaButton vistaButton_OperatiiSpeciale;

		private ContextMenuStripEx contextMenuStrip_OperatiiSpeciale;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText1;

		private ToolStripMenuItemCustomText toolStripMenuItemCustom_AnuleazaVanzare;

		private ToolStripSeparator toolStripSeparator1;

		private DataGridViewTextBoxColumn Column4;

		private DataGridViewTextBoxColumn Column5;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn9;

		private DataGridViewEx extendedDataGridView5;

		private Panel panel_TipDocumentTransfer;

		private DataGridViewEx extendedDataGridView20;

		private ControlLibrary2015.ComboBoxes.ComboBoxMultiColumn cbo_TipDocumentTransfer;

		private DataGridViewTextBoxColumn Column6;

		private DataGridViewTextBoxColumn Column7;

		private Label label19;

		private ContextMenuStripEx contextMenuStrip_CampuriCautare;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText2;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText3;

		private ToolStripMenuItemCustomText codPLUToolStripMenuItem;

		private ToolStripMenuItemCustomText denumireToolStripMenuItem;

		private ToolStripSeparator toolStripSeparator3;

		private ToolStripMenuItemCustomText clientToolStripMenuItem;

		private VistaButton vistaButton_AlteMijloaceDeIncasare;

		private DataGridViewTextBoxColumn Column1;

		private DataGridViewTextBoxColumn Column8;

		private DataGridViewTextBoxColumn Column2;

		private DataGridViewTextBoxColumn Column3;

		private DataGridViewButtonColumn ColumnVindeGlobalValoric;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn7;

		private DataGridViewTextBoxColumn cODGESTIUNEDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn iMPRIMANTADataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn cATEGORIEDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn cODGESTIUNEDataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn iMPRIMANTADataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn cATEGORIEDataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn cODDataGridViewTextBoxColumn3;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText_TiparesteBonComanda;

		private ToolStripSeparator toolStripSeparator5;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText_IstoricVanzari;

		private Label label2;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn10;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn11;

		private DataGridViewTextBoxColumn cODDataGridViewTextBoxColumn4;

		private DataGridViewTextBoxColumn dENUMIREDataGridViewTextBoxColumn3;

		private DataGridViewTextBoxColumn nrarticoleDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn cODGESTIUNEDataGridViewTextBoxColumn2;

		private DataGridViewTextBoxColumn dENUMIREGESTIUNEDataGridViewTextBoxColumn2;

		private DataGridViewTextBoxColumn prioritateDataGridViewTextBoxColumn;

		private Panel panel_ArticoleDeVanzare;

		private DataGridViewEx extendedDataGridView6;

		private DataGridViewTextBoxColumn dATACOMANDADataGridViewTextBoxColumn;

		private Panel panel_MainCautare;

		private Panel panel6;

		private VistaButton vistaButton_CampCautare;

		private VistaButton vistaButton_Cauta;

		private ControlLibrary2015.ComboBoxes.ComboBoxMultiColumn multiColumnComboboxEx_ArticoleGlobalValoric;

		private Panel panel_TxtCautare;

		private ControlLibrary2015.TextBoxes.RichTextBoxEx txt_Cantitate;

		private Panel panel_CitireContinuaCantar;

		private ControlLibrary2015.CheckBoxes.VistaCheckBox vistaCheckBox_CitireContinuaCantar;

		private Panel panel_PrelareCantitateCantar;

		private VistaButton vistaButton_CitesteGreutateCantar;

		private DataGridViewEx extendedDataGridView19;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

		private DataGridViewTextBoxColumn cODDataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn dENUMIREDataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn dATAVTVADataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn cODGESTIUNEDataGridViewTextBoxColumn3;

		private DataGridViewTextBoxColumn dENUMIREGESTIUNEDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn iMPRIMANTADataGridViewTextBoxColumn2;

		private DataGridViewTextBoxColumn cATEGORIEDataGridViewTextBoxColumn2;

		private DataGridViewEx extendedDataGridView7;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText_RetiparesteBonFiscal;

		private FlowLayoutPanel flowLayoutPanel1;

		private FlowLayoutPanel flowLayoutPanel2;

		private VistaButton vistaButton_ReturnArticole;

		private VistaButton vistaButton_ReturnDiscount;

		private VistaButton vistaButton_ReturnFactura;

		private VistaButton vistaButton_ReturnRaportGeneric;

		private Panel panel_ModVizualizareArticole;

		private VistaRadioButton vistaButton_ListView;

		private VistaRadioButton vistaButton_ButtonView;

		private Panel panel1;

		private ToolStripSeparator toolStripSeparator4;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText4;

		private ToolStripSeparator toolStripSeparator6;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText5;

		private DataGridViewTextBoxColumn Column9;

		private DataGridViewTextBoxColumn Column10;

		private DataGridViewTextBoxColumn Column11;

		private DataGridViewTextBoxColumn Column12;

		private DataGridViewButtonColumn Column_Vinde;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn12;

		private VistaButton vistaButton_Bonuri;

		private ContextMenuStripEx contextMenuStrip_Bonuri;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText6;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText7;

		private ToolStripMenuItemCustomText toolStripMenuItemCustomText_LatimeMeniuBonuri;

		private RichTextBoxEx txt_CautaArticol;

		private BindingSource bs_Incasari;

		private Panel panel_ArticoleListView;

		private ControlLibrary2015.ComboBoxes.ComboBoxMultiColumn cbo_Gestiuni;

		private DataGridViewTextBoxColumn dENUMIREGESTIUNEDataGridViewTextBoxColumn1;

		private ControlLibrary2015.ComboBoxes.ComboBoxMultiColumn cbo_Grupe;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;

		private DataGridViewEx extendedDataGridView_Articole;

		private DataGridViewEx dataGridViewEx1;

		private Panel panel_ArticoleListViewSecondary;

		private Label lbl_NothingToShow;

		private VistaButton btn_AnuleazaIncasare;

		private DataGridViewButtonColumnEx Column_ModPlata;

		private DataGridViewTextBoxColumn Column_Valoare;

		private DataGridViewTextBoxColumn eXPLICATIEDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn Column_ScrollBarIncasari;

		private VScrollBar vScrollBar1;

		private DataGridViewEx dataGridViewEx2;

		private DataGridViewTextBoxColumn cODDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn dENUMIREDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_COD_PLU;

		private DataGridViewTextBoxColumn pRETTVADataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn TIP;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_COD_BARE;

		private DataGridViewTextBoxColumn sTOCDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn_Gestiune;

		private DataGridViewComboBoxColumnEx dataGridViewMultiColumnComboboxEx_CodGrupa;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn4;

		private DataGridViewTextBoxColumn dENUMIREARTICOLDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn uMDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn cANTITATEDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn PRET_TVA;

		private DataGridViewTextBoxColumn tOTALDataGridViewTextBoxColumn;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn1;

		private DataGridViewTextBoxColumn nRCOMANDADataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn TIP_DOC;

		private DataGridViewTextBoxColumn nRFACTURADataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn vALOAREDataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn vALOARETVADataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn tOTALDataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn sTARECOMANDADataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn cODCLIENTDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn dENUMIRECLIENTDataGridViewTextBoxColumn;

		private DataGridViewCheckBoxColumnEx B_TIPARIT;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn2;

		private DataGridViewTextBoxColumn dENUMIREDataGridViewTextBoxColumn4;

		private DataGridViewTextBoxColumn cODDataGridViewTextBoxColumn5;

		private DataGridViewTextBoxColumn aNALITICDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn cODFISCALDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn TELEFON;

		private DataGridViewTextBoxColumn DISCOUNT;

		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn3;

		private Panel panel_InformatiiComanda;

		private Label lbl_Client;

		private Label lbl_Bon;

		private Label lbl_TotalPlata;

		private Label label3;

		public Form_SelfService()
		{
			// Must run first: it creates every control field used below. Before this call
			// vScrollBar1 and the other controls are null.
			InitializeComponent();
			// Stores the shared cash register reference once, at construction, rather than reading
			// globalShare each time.
			casaMarcat = globalShare.CasaMarcat;
			// Set after InitializeComponent, so this color replaces whatever the designer gave the
			// scroll bar.
			vScrollBar1.BackColor = Color.Red;
		}

		private void Form_MarketSell_Load(object sender, EventArgs e)
		{
			// The customer-display timer exists only when the display is in use. Otherwise _timer
			// stays null and vistaButton_AfiseazaTotal keeps its designer visibility.
			if (globalShare._customerDisplay.Use)
			{
				vistaButton_AfiseazaTotal.Visible = true;
				// A new Timer fires timer_Tick every 2000 ms (2 seconds). The handler and interval
				// are set before Start, so the first tick already uses them.
				_timer = new Timer();
				_timer.Tick += timer_Tick;
				_timer.Interval = 2000;
				_timer.Start();
			}
			// Every report tab page is removed at load, whatever the designer put there, so
			// customTabControl_Rapoarte starts empty.
			customTabControl_Rapoarte.TabPages.Clear();
			// The article search box becomes the current search control. oldSearchField is still
			// the empty string at this point.
			searchControl = txt_CautaArticol;
			helpProvider.HelpNamespace = globalShare.GetHelpNamespace();
			// Adds the root entry with an empty key first, so it sits at index 0 of arboreGrupe
			// before any group is added.
			arboreGrupe.Add(new KeyValuePair<string, string>("", "Toate grupele"));
			// A fresh Bon takes the current user's name and numeric code.
			_bon = new Bon();
			_bon.NumeOspatar = globalShare.currentUser.Denumire;
			// int.Parse throws FormatException if Cod is not an integer, or OverflowException if
			// it is outside the int range. In either case Load stops here, and _loading is never
			// cleared.
			_bon.CodOspatar = int.Parse(globalShare.currentUser.Cod);
			// The view mode comes from configuration. Only ListView changes a radio button here;
			// any other mode leaves both view buttons as the designer set them.
			_viewMode = ConfigGlobal.sell_view_mode;
			if (_viewMode == ArticoleViewMode.ListView)
			{
				vistaButton_ListView.Checked = true;
			}
			// The Grupe tab is selected explicitly, so the form always opens on groups rather than
			// on Gestiuni.
			customTabControl_GrupeGestiuni.SelectedTab = customTabPage_Grupe;
			// panel_ArticoleVandute is passed to ShowMainArticolePanel as the first panel shown in
			// the main article area.
			ShowMainArticolePanel(panel_ArticoleVandute);
			// The height is the larger of the saved panel height and the configured group button
			// height. The tab header height, the top and bottom padding of the groups flow panel,
			// and 8 pixels are then added. Example: saved 60 and configured 80 take 80; with a 30
			// header and 3+3 padding, 80 + 30 + 6 + 8 = 124.
			customTabControl_GrupeGestiuni.Height = Math.Max(Settings.Default.PanelGrupe_Height, ConfigGlobal.SetariGeneraleGrupa.Size.Height) + customTabControl_GrupeGestiuni.ItemSize.Height + flowLayoutPanel_Grupe.Padding.Top + flowLayoutPanel_Grupe.Padding.Bottom + 8;
			// When printing after cash-in is configured, the plain accept button is relabelled to
			// include printing. The separate accept-and-print button is hidden, so only one accept
			// button shows.
			if (ConfigGlobal.print_receipt_after_cashin)
			{
				vistaButton_AcceptIncasare.TextCustom.Text = "+tiparire bon";
				vistaButton_AcceptIncasareTiparireBon.Visible = false;
			}
			// The configured search-field description becomes the placeholder text of the article
			// search box.
			txt_CautaArticol.PlaceHolder = ConfigGlobal.DefaultSearchFieldDescription;
			// These three calls run in this order after _bon has been created and filled, so each
			// of them can already use the new bon and the current user's code.
			DeschideBon();
			CitesteNomenclatoare();
			CitesteArticoleFirebird();
			// The scale panel is shown only when the scale configuration is valid. Otherwise both
			// scale panels keep their designer visibility.
			if (globalShare.CantarElectronic.IsConfigValid)
			{
				panel_PrelareCantitateCantar.Visible = true;
				// The continuous-reading option is offered only for protocol code "0001". Any
				// other protocol, even with a valid configuration, shows only the single-reading
				// panel.
				if (globalShare.CantarElectronic.CommunicationProtocol == "0001")
				{
					panel_CitireContinuaCantar.Visible = true;
				}
			}
			// Last step of Load. _loading turns false only after every earlier call here has
			// returned without an exception.
			_loading = false;
		}
	}
}
