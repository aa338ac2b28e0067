/*
 * Runs the main MDI window of a charting application: it prepares historical and intraday data
 * folders, builds the data managers that every chart form shares, and watches those folders so
 * that charts whose symbol matches a changed file rebind. Entering a symbol opens a ChartForm
 * through ShowChart, which also adds a tab whose Tag points back to that form. Toolbar, menu and
 * combo actions apply to the active chart, while view toggles are stored in Config and pushed to
 * every chart. Shortly after start a timer asks a remote server about the user's registration and
 * sets demo mode from the reply. The window layout is saved on close and restored on load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Easychart.Finance;
using Easychart.Finance.Win;
using System.Collections.Specialized;
using Easychart.Finance.Objects;
using Easychart.Finance.DataProvider;
using System.IO;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Text;

namespace SolnoRex
{
	public class MainForm : System.Windows.Forms.Form
	{
		//check if is demo mode
		public bool demo_mode = true;

		/// <summary>
		/// Set by the three exit menu items and copied onto every chart form in MainForm_Closing,
		/// so each chart decides how to save while it closes.
		/// </summary>
		public SaveMode SaveMode = SaveMode.Prompt;
		public System.Windows.Forms.Panel pnSymbols;
		private System.Windows.Forms.MainMenu mmMain;
		private System.Windows.Forms.MenuItem miArrangeIcon;
		private System.Windows.Forms.MenuItem miCascade;
		private System.Windows.Forms.MenuItem miVertical;
		private System.Windows.Forms.MenuItem miHorizontal;
		private System.Windows.Forms.MenuItem miWindows;
		private System.Windows.Forms.TabControl tcObject;
		private System.Windows.Forms.TabPage tpObjectTool;
		private System.Windows.Forms.TabPage tpProperties;
		public System.Windows.Forms.PropertyGrid pg;
		private System.Windows.Forms.Splitter spRight;
		private System.Windows.Forms.Splitter spObjectTree;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miLoadYahoo;
		private System.Windows.Forms.MenuItem miSp1;
		public System.Windows.Forms.TextBox tbSymbol;
		private System.Windows.Forms.Label lSymbol;
		/// <summary>
		/// These are replaced, never updated in place, when a data folder changes; the Recreate
		/// methods hand the new instance to every open chart.
		/// </summary>
		public QuaroVelDataManager nqdm;
		public QuaroVelIntraDataManager nqidm;
		private System.Windows.Forms.MenuItem miView;
		private System.Windows.Forms.MenuItem miDownloader;
		private System.Windows.Forms.MenuItem miObject;
		private System.Windows.Forms.MenuItem miHelp;
		private System.Windows.Forms.MenuItem miWebSite;
		public Easychart.Finance.Objects.ObjectToolPanel ObjectTool;
		public Easychart.Finance.Objects.ObjectTree ObjectTree;
		private System.Windows.Forms.MenuItem miIntraday;
		private string DataRoot;
		private string IntradayRoot;
		private string HistoricalRoot;
		/// <summary>
		/// Holds the newest subfolder of IntradayRoot whose name parses as yyyyMMdd, or
		/// IntradayRoot itself when none does; the intraday manager and watcher both use it.
		/// </summary>
		private string IntradayPath;
		private System.Windows.Forms.MenuItem miHistorical;
		private System.Windows.Forms.FolderBrowserDialog fbdData;
		private System.IO.FileSystemWatcher fswIntraday;
		private System.IO.FileSystemWatcher fswHistorical;
		private System.Windows.Forms.TabControl tcList;
		private System.Windows.Forms.ToolBarButton tbbStatistic;
		private System.Windows.Forms.ToolBar ToolBar;
		private System.Windows.Forms.ToolBarButton tbbShowObjectTool;
		private System.Windows.Forms.Timer tmActive;
		private System.Windows.Forms.ComboBox cbCycle;
		private System.Windows.Forms.ComboBox cbRenderType;
		private System.Windows.Forms.ToolBarButton tbbShowCross;
		private System.Windows.Forms.ToolBarButton tbbZoomIn;
		private System.Windows.Forms.ToolBarButton tbbZoomOut;
		private System.Windows.Forms.ToolBarButton tbbGotoStart;
		private System.Windows.Forms.ToolBarButton tbbGotoEnd;
		private System.Windows.Forms.ToolBarButton tbbShowAll;
		private System.Windows.Forms.ToolBarButton tbbReset;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.MenuItem miPrintSetup;
		private System.Windows.Forms.MenuItem miPrintPreview;
		private System.Windows.Forms.MenuItem miPrint;
		private System.Windows.Forms.MenuItem miSp2;
		private System.Windows.Forms.ToolBarButton tbbClear;
		private System.Windows.Forms.MenuItem miExitWithoutSave;
		private System.Windows.Forms.MenuItem miExitSaveAll;
		private System.Windows.Forms.ToolBarButton tbbHideGrid;
		private System.Windows.Forms.ToolBarButton tbbFormulas;
		private System.Windows.Forms.ContextMenu cmAddFormula;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MenuItem miSkins;
		private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem miRegister;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.Button btnCodeSearch;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton tbprint;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem miCodeSearch;
		private System.Windows.Forms.Label label1;
		private bool toolVisible;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Backing store for the view settings and the saved window list; Read takes a default that
		/// is used when a key is absent.
		/// </summary>
		private Config C = new Config();
		/// <summary>
		/// False while saved charts are being restored, so that tab selection changes made by
		/// ShowChart do not activate forms or overwrite the symbol box.
		/// </summary>
		private bool EnableTab = true;
		/// <summary>
		/// Cleared while MainForm_MdiChildActivate sets the combo boxes from the active chart, so
		/// those programmatic selections are not written back to the chart.
		/// </summary>
		private bool EnableChange = true;
		/// <summary>
		/// Counts tmActive ticks; the timer stops itself once this value passes 1.
		/// </summary>
		private int TimerCount = 0;

		public bool ToolVisible
		{
			get { return toolVisible; }
			// Keeps the tool tab control, its splitter, the menu check mark and the toolbar button
			// in step with one flag.
			set
			{
				toolVisible = value;
				tcObject.Visible = value;
				spRight.Visible = value;
				miObject.Checked = value;
				this.tbbShowObjectTool.Pushed = value;
			}
		}

		public int ToolWidth
		{
			get { return tcObject.Width; }
			set { tcObject.Width = value;}
		}

		public bool ShowStatistic
		{
			get
			{
				return C.Read("ChartControl.ShowStatistic", true);
			}
			// Persists the value first and then applies it to each open chart; every MDI child is
			// cast to ChartForm, so only chart forms may be opened as children.
			set
			{
				C.Write("ChartControl.ShowStatistic", value);
				this.tbbStatistic.Pushed = value;
				foreach (Form f in MdiChildren)
				{
					ChartForm cf = (ChartForm)f;
					cf.ChartControl.ShowStatistic = value;
				}
			}
		}

		public bool ShowCross
		{
			get { return C.Read("ChartControl.ShowCrossCursor", true); }
			set
			{
				C.Write("ChartControl.ShowCrossCursor", value);
				this.tbbShowCross.Pushed = value;
				foreach (Form f in MdiChildren)
				{
					ChartForm cf = (ChartForm)f;
					cf.ChartControl.ShowCrossCursor = value;
				}
			}
		}

		public bool HideGrid
		{
			get { return C.Read("ChartControl.HideGrid", false); }
			// Same pattern as ShowStatistic, except that the value is passed to ChartForm.HideGrid
			// instead of to its chart control.
			set
			{
				C.Write("ChartControl.HideGrid", value);
				this.tbbHideGrid.Pushed = value;
				foreach (Form f in MdiChildren)
				{
					ChartForm cf = (ChartForm)f;
					cf.HideGrid = value;
				}
			}
		}

        #region- [Child nodes in a class]-

        
        public class clsStuff
        {

            public clsStuff()
            {
            }
            public string ConnectionError;
        }

        #endregion

        public MainForm()
		{

			//
			// Required for Windows Form Designer support
			//
			Easychart.Finance.PluginManager.Load(Environment.CurrentDirectory + "\\Plugins\\");

			InitializeComponent();

            
            // Both data folders are created when missing because FileSystemWatcher rejects a path
            // that does not exist.
            DataRoot = FormulaHelper.Root + "nqdata\\";
			if (!Directory.Exists(DataRoot)) Directory.CreateDirectory(DataRoot);

			IntradayRoot = DataRoot + "IntraDay\\";
			if (!Directory.Exists(IntradayRoot)) Directory.CreateDirectory(IntradayRoot);

			IntradayPath = IntradayRoot;
			//find the latest intraday data
			DateTime maxtime = DateTime.MinValue;
			// Picks the subfolder with the latest date; for example, of two folders named in
			// yyyyMMdd form, the later date wins and IntradayPath becomes that folder with a
			// trailing backslash.
			foreach(string s in Directory.GetDirectories(IntradayRoot)) 
			{
				try
				{
					string dir = Path.GetFileName(s);
					// Names that do not match the exact format make ParseExact throw, and the
					// empty catch simply skips those folders.
					DateTime tm = DateTime.ParseExact(dir, "yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
					if (maxtime < tm)
					{
						maxtime = tm;
						IntradayPath = s + "\\";
					}
				}
				catch
				{
				}
			}

			fswIntraday = new FileSystemWatcher(IntradayPath);
			fswIntraday.Changed += new FileSystemEventHandler(fsw_Changed);
			fswIntraday.Created += new FileSystemEventHandler(fsw_Changed);
			// Marshals watcher events onto the UI thread, which fsw_Changed needs because it
			// touches chart controls.
			fswIntraday.SynchronizingObject = this;
			fswIntraday.EnableRaisingEvents = true;

			HistoricalRoot = DataRoot + "Historical\\";
			if (!Directory.Exists(HistoricalRoot)) Directory.CreateDirectory(HistoricalRoot);
			fswHistorical = new FileSystemWatcher(HistoricalRoot);
			fswHistorical.Changed += new FileSystemEventHandler(fsw_Changed);
			fswHistorical.Created += new FileSystemEventHandler(fsw_Changed);
			fswHistorical.SynchronizingObject = this;
			fswHistorical.EnableRaisingEvents = true;

			// This must follow the creation of both watchers, because each Recreate method
			// reassigns its watcher's Path.
			RecreateHistoricalManager();
			this.RecreateIntradayManager();
			ObjectManager.BackgroundLoading(ObjectTool);
			FormulaHelper.CreateObjectRoot();

			ToolVisible = C.Read("ToolVisible", false);
			ToolWidth = C.Read("ToolWidth", 230);
			ShowStatistic = C.Read("ChartControl.ShowStatistic", true);
			// Assigning the stored value back through the setter pushes it to the toolbar button,
			// which InitializeComponent left unpressed.
			HideGrid = this.HideGrid;

			// The menus are built only to read their texts for the combo boxes; the handlers are
			// attached after filling, so adding items fires nothing.
			MenuItem[] mis = ChartForm.GetCycleMenus(new EventHandler(OnCycleChanged));
			foreach(MenuItem mi in mis) this.cbCycle.Items.Add(mi.Text);
			this.cbCycle.SelectedIndexChanged += new EventHandler(OnCycleChanged);
			
			mis = ChartForm.GetRenderTypeMenus(new EventHandler(OnRenderTypeChanged));
			foreach(MenuItem mi in mis) this.cbRenderType.Items.Add(mi.Text);
			this.cbRenderType.SelectedIndexChanged += new EventHandler(OnRenderTypeChanged);
		}

		/// <summary>
		/// Shared by the combo box and by menu items: a MenuItem sender supplies its own text, any
		/// other sender means the combo box selection.
		/// </summary>
		private void OnRenderTypeChanged(object sender, EventArgs e)
		{
			if (EnableChange)
			{
				string text="";
				if (sender is MenuItem) text = (sender as MenuItem).Text;
				else text = cbRenderType.SelectedItem.ToString();
				if (this.ActiveMdiChild != null) (this.ActiveMdiChild as ChartForm).ChartControl.StockRenderType = ChartForm.GetRenderType(text);
			}
		}

		private void OnCycleChanged(object sender, EventArgs e)
		{
			if (EnableChange) 
			{
				string text="";
				if (sender is MenuItem) text = (sender as MenuItem).Text;
				else text = cbCycle.SelectedItem.ToString();

				if (this.ActiveMdiChild != null) (this.ActiveMdiChild as ChartForm).ChartControl.CurrentDataCycle = ChartForm.GetCycle(text);
			}
		}

		/// <summary>
		/// Any open chart is switched to the new manager, so charts opened earlier read from the
		/// newly chosen folder too.
		/// </summary>
		private void RecreateHistoricalManager()
		{
		    nqdm = new QuaroVelDataManager(HistoricalRoot);
		    foreach(Form f in MdiChildren) (f as ChartForm).ChartControl.HistoryDataManager = nqdm;
		    fswHistorical.Path = HistoricalRoot;
		}

		private void RecreateIntradayManager()
		{
			nqidm = new QuaroVelIntraDataManager(IntradayPath);
			foreach(Form f in MdiChildren) (f as ChartForm).ChartControl.IntraDataManager = nqidm;
			fswIntraday.Path = IntradayPath;
        }
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.pnSymbols = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCodeSearch = new System.Windows.Forms.Button();
			this.cbRenderType = new System.Windows.Forms.ComboBox();
			this.cbCycle = new System.Windows.Forms.ComboBox();
			this.ToolBar = new System.Windows.Forms.ToolBar();
			this.tbbFormulas = new System.Windows.Forms.ToolBarButton();
			this.cmAddFormula = new System.Windows.Forms.ContextMenu();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.tbbStatistic = new System.Windows.Forms.ToolBarButton();
			this.tbbShowObjectTool = new System.Windows.Forms.ToolBarButton();
			this.tbbShowCross = new System.Windows.Forms.ToolBarButton();
			this.tbbHideGrid = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tbbZoomIn = new System.Windows.Forms.ToolBarButton();
			this.tbbZoomOut = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbbReset = new System.Windows.Forms.ToolBarButton();
			this.tbbGotoStart = new System.Windows.Forms.ToolBarButton();
			this.tbbGotoEnd = new System.Windows.Forms.ToolBarButton();
			this.tbbShowAll = new System.Windows.Forms.ToolBarButton();
			this.tbbClear = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.tbprint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lSymbol = new System.Windows.Forms.Label();
			this.tbSymbol = new System.Windows.Forms.TextBox();
			this.mmMain = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miDownloader = new System.Windows.Forms.MenuItem();
			this.miLoadYahoo = new System.Windows.Forms.MenuItem();
			this.miCodeSearch = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.miHistorical = new System.Windows.Forms.MenuItem();
			this.miIntraday = new System.Windows.Forms.MenuItem();
			this.miSp1 = new System.Windows.Forms.MenuItem();
			this.miPrintSetup = new System.Windows.Forms.MenuItem();
			this.miPrintPreview = new System.Windows.Forms.MenuItem();
			this.miPrint = new System.Windows.Forms.MenuItem();
			this.miSp2 = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.miExitWithoutSave = new System.Windows.Forms.MenuItem();
			this.miExitSaveAll = new System.Windows.Forms.MenuItem();
			this.miSkins = new System.Windows.Forms.MenuItem();
			this.miView = new System.Windows.Forms.MenuItem();
			this.miObject = new System.Windows.Forms.MenuItem();
			this.miWindows = new System.Windows.Forms.MenuItem();
			this.miArrangeIcon = new System.Windows.Forms.MenuItem();
			this.miCascade = new System.Windows.Forms.MenuItem();
			this.miVertical = new System.Windows.Forms.MenuItem();
			this.miHorizontal = new System.Windows.Forms.MenuItem();
			this.miHelp = new System.Windows.Forms.MenuItem();
			this.miWebSite = new System.Windows.Forms.MenuItem();
			this.miRegister = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			this.tcObject = new System.Windows.Forms.TabControl();
			this.tpObjectTool = new System.Windows.Forms.TabPage();
			this.ObjectTool = new Easychart.Finance.Objects.ObjectToolPanel();
			this.tpProperties = new System.Windows.Forms.TabPage();
			this.pg = new System.Windows.Forms.PropertyGrid();
			this.spObjectTree = new System.Windows.Forms.Splitter();
			this.ObjectTree = new Easychart.Finance.Objects.ObjectTree();
			this.spRight = new System.Windows.Forms.Splitter();
			this.fbdData = new System.Windows.Forms.FolderBrowserDialog();
			this.tcList = new System.Windows.Forms.TabControl();
			this.tmActive = new System.Windows.Forms.Timer(this.components);
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.pnSymbols.SuspendLayout();
			this.tcObject.SuspendLayout();
			this.tpObjectTool.SuspendLayout();
			this.tpProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnSymbols
			// 
			this.pnSymbols.Controls.Add(this.label1);
			this.pnSymbols.Controls.Add(this.btnCodeSearch);
			this.pnSymbols.Controls.Add(this.cbRenderType);
			this.pnSymbols.Controls.Add(this.cbCycle);
			this.pnSymbols.Controls.Add(this.ToolBar);
			this.pnSymbols.Controls.Add(this.lSymbol);
			this.pnSymbols.Controls.Add(this.tbSymbol);
			this.pnSymbols.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnSymbols.Location = new System.Drawing.Point(0, 0);
			this.pnSymbols.Name = "pnSymbols";
			this.pnSymbols.Size = new System.Drawing.Size(804, 28);
			this.pnSymbols.TabIndex = 1;
			this.pnSymbols.Paint += new System.Windows.Forms.PaintEventHandler(this.pnSymbols_Paint);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(604, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(190, 15);
			this.label1.TabIndex = 5;
			// 
			// btnCodeSearch
			// 
			this.btnCodeSearch.BackColor = System.Drawing.SystemColors.Control;
			this.btnCodeSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCodeSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnCodeSearch.Image")));
			this.btnCodeSearch.Location = new System.Drawing.Point(118, 5);
			this.btnCodeSearch.Name = "btnCodeSearch";
			this.btnCodeSearch.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.btnCodeSearch.Size = new System.Drawing.Size(19, 20);
			this.btnCodeSearch.TabIndex = 4;
			this.btnCodeSearch.Click += new System.EventHandler(this.btnCodeSearch_Click);
			// 
			// cbRenderType
			// 
			this.cbRenderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRenderType.Location = new System.Drawing.Point(226, 5);
			this.cbRenderType.Name = "cbRenderType";
			this.cbRenderType.Size = new System.Drawing.Size(91, 21);
			this.cbRenderType.TabIndex = 3;
			// 
			// cbCycle
			// 
			this.cbCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCycle.Location = new System.Drawing.Point(143, 5);
			this.cbCycle.Name = "cbCycle";
			this.cbCycle.Size = new System.Drawing.Size(80, 21);
			this.cbCycle.TabIndex = 2;
			// 
			// ToolBar
			// 
			this.ToolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.tbbFormulas,
																					   this.toolBarButton3,
																					   this.tbbStatistic,
																					   this.tbbShowObjectTool,
																					   this.tbbShowCross,
																					   this.tbbHideGrid,
																					   this.toolBarButton2,
																					   this.tbbZoomIn,
																					   this.tbbZoomOut,
																					   this.toolBarButton1,
																					   this.tbbReset,
																					   this.tbbGotoStart,
																					   this.tbbGotoEnd,
																					   this.tbbShowAll,
																					   this.tbbClear,
																					   this.toolBarButton4,
																					   this.tbprint,
																					   this.toolBarButton5});
			this.ToolBar.ButtonSize = new System.Drawing.Size(30, 10);
			this.ToolBar.Divider = false;
			this.ToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.ToolBar.DropDownArrows = true;
			this.ToolBar.ImageList = this.imageList1;
			this.ToolBar.Location = new System.Drawing.Point(314, 4);
			this.ToolBar.Name = "ToolBar";
			this.ToolBar.ShowToolTips = true;
			this.ToolBar.Size = new System.Drawing.Size(482, 144);
			this.ToolBar.TabIndex = 2;
			this.ToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.ToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
			// 
			// tbbFormulas
			// 
			this.tbbFormulas.DropDownMenu = this.cmAddFormula;
			this.tbbFormulas.ImageIndex = 4;
			this.tbbFormulas.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbbFormulas.ToolTipText = "Add new formula";
			// 
			// cmAddFormula
			// 
			this.cmAddFormula.Popup += new System.EventHandler(this.cmAddFormula_Popup);
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbStatistic
			// 
			this.tbbStatistic.ImageIndex = 5;
			this.tbbStatistic.ToolTipText = "Hide/Show statistic window";
			// 
			// tbbShowObjectTool
			// 
			this.tbbShowObjectTool.ImageIndex = 0;
			this.tbbShowObjectTool.ToolTipText = "Hide/Show drawing tools";
			// 
			// tbbShowCross
			// 
			this.tbbShowCross.ImageIndex = 7;
			this.tbbShowCross.ToolTipText = "Hide/Show cross hair";
			// 
			// tbbHideGrid
			// 
			this.tbbHideGrid.ImageIndex = 6;
			this.tbbHideGrid.ToolTipText = "Hide/SHow Grid";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbZoomIn
			// 
			this.tbbZoomIn.ImageIndex = 2;
			this.tbbZoomIn.ToolTipText = "Zoom In";
			// 
			// tbbZoomOut
			// 
			this.tbbZoomOut.ImageIndex = 3;
			this.tbbZoomOut.ToolTipText = "Zoom Out";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbReset
			// 
			this.tbbReset.ImageIndex = 14;
			this.tbbReset.ToolTipText = "Reset";
			// 
			// tbbGotoStart
			// 
			this.tbbGotoStart.ImageIndex = 9;
			this.tbbGotoStart.ToolTipText = "Go to start";
			// 
			// tbbGotoEnd
			// 
			this.tbbGotoEnd.ImageIndex = 10;
			this.tbbGotoEnd.ToolTipText = "Go to end";
			// 
			// tbbShowAll
			// 
			this.tbbShowAll.ImageIndex = 11;
			this.tbbShowAll.ToolTipText = "Fit to one page";
			// 
			// tbbClear
			// 
			this.tbbClear.ImageIndex = 12;
			this.tbbClear.ToolTipText = "Clear All Objects and Areas";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbprint
			// 
			this.tbprint.ImageIndex = 13;
			this.tbprint.Text = "Print Chart";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(25, 14);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lSymbol
			// 
			this.lSymbol.AutoSize = true;
			this.lSymbol.Location = new System.Drawing.Point(1, 8);
			this.lSymbol.Name = "lSymbol";
			this.lSymbol.Size = new System.Drawing.Size(52, 17);
			this.lSymbol.TabIndex = 1;
			this.lSymbol.Text = "Symbol:";
			// 
			// tbSymbol
			// 
			this.tbSymbol.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.tbSymbol.Location = new System.Drawing.Point(57, 4);
			this.tbSymbol.MaxLength = 7;
			this.tbSymbol.Name = "tbSymbol";
			this.tbSymbol.Size = new System.Drawing.Size(56, 21);
			this.tbSymbol.TabIndex = 0;
			this.tbSymbol.Text = "";
			this.tbSymbol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSymbol_KeyDown);
			this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);
			this.tbSymbol.MouseEnter += new System.EventHandler(this.tbSymbol_GotFocus);
			this.tbSymbol.Enter += new System.EventHandler(this.tbSymbol_GotFocus);
			// 
			// mmMain
			// 
			this.mmMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miFile,
																				   this.miView,
																				   this.miWindows,
																				   this.miHelp});
			// 
			// miFile
			// 
			this.miFile.Index = 0;
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miDownloader,
																				   this.miLoadYahoo,
																				   this.miCodeSearch,
																				   this.menuItem5,
																				   this.miHistorical,
																				   this.miIntraday,
																				   this.miSp1,
																				   this.miPrintSetup,
																				   this.miPrintPreview,
																				   this.miPrint,
																				   this.miSp2,
																				   this.miExit,
																				   this.miExitWithoutSave,
																				   this.miExitSaveAll,
																				   this.miSkins});
			this.miFile.Text = "&File";
			// 
			// miDownloader
			// 
			this.miDownloader.Index = 0;
			this.miDownloader.Text = "&Data Manager";
			this.miDownloader.Click += new System.EventHandler(this.miDownloader_Click);
			// 
			// miLoadYahoo
			// 
			this.miLoadYahoo.Index = 1;
			this.miLoadYahoo.Text = "&Load from yahoo";
			this.miLoadYahoo.Visible = false;
			this.miLoadYahoo.Click += new System.EventHandler(this.miLoadYahoo_Click);
			// 
			// miCodeSearch
			// 
			this.miCodeSearch.Index = 2;
			this.miCodeSearch.Text = "ASX &Code Search";
			this.miCodeSearch.Click += new System.EventHandler(this.miCodeSearch_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.Text = "-";
			// 
			// miHistorical
			// 
			this.miHistorical.Index = 4;
			this.miHistorical.Text = "Set Historical Data Folder";
			this.miHistorical.Click += new System.EventHandler(this.miHistorical_Click);
			// 
			// miIntraday
			// 
			this.miIntraday.Index = 5;
			this.miIntraday.RadioCheck = true;
			this.miIntraday.Text = "Set Intraday Data Folder";
			this.miIntraday.Click += new System.EventHandler(this.miIntraday_Click);
			// 
			// miSp1
			// 
			this.miSp1.Index = 6;
			this.miSp1.Text = "-";
			// 
			// miPrintSetup
			// 
			this.miPrintSetup.Index = 7;
			this.miPrintSetup.Text = "Print &Setup";
			this.miPrintSetup.Click += new System.EventHandler(this.miPrintSetup_Click);
			// 
			// miPrintPreview
			// 
			this.miPrintPreview.Index = 8;
			this.miPrintPreview.Text = "Print Pre&view";
			this.miPrintPreview.Click += new System.EventHandler(this.miPrintPreview_Click);
			// 
			// miPrint
			// 
			this.miPrint.Index = 9;
			this.miPrint.Text = "&Print";
			this.miPrint.Click += new System.EventHandler(this.miPrint_Click);
			// 
			// miSp2
			// 
			this.miSp2.Index = 10;
			this.miSp2.Text = "-";
			// 
			// miExit
			// 
			this.miExit.Index = 11;
			this.miExit.Text = "&Exit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miExitWithoutSave
			// 
			this.miExitWithoutSave.Index = 12;
			this.miExitWithoutSave.Text = "Exit Without Saving";
			this.miExitWithoutSave.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miExitSaveAll
			// 
			this.miExitSaveAll.Index = 13;
			this.miExitSaveAll.Text = "Exit Save All";
			this.miExitSaveAll.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miSkins
			// 
			this.miSkins.Index = 14;
			this.miSkins.Text = "Skins";
			this.miSkins.Visible = false;
			this.miSkins.Click += new System.EventHandler(this.miSkins_Click);
			// 
			// miView
			// 
			this.miView.Index = 1;
			this.miView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miObject});
			this.miView.MergeOrder = 100;
			this.miView.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.miView.Text = "&View";
			// 
			// miObject
			// 
			this.miObject.Index = 0;
			this.miObject.MergeOrder = 100;
			this.miObject.Text = "Drawing Tools";
			this.miObject.Click += new System.EventHandler(this.miObject_Click);
			// 
			// miWindows
			// 
			this.miWindows.Index = 2;
			this.miWindows.MdiList = true;
			this.miWindows.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miArrangeIcon,
																					  this.miCascade,
																					  this.miVertical,
																					  this.miHorizontal});
			this.miWindows.MergeOrder = 200;
			this.miWindows.Text = "&Windows";
			// 
			// miArrangeIcon
			// 
			this.miArrangeIcon.Index = 0;
			this.miArrangeIcon.Text = "&Arrange Icons";
			this.miArrangeIcon.Click += new System.EventHandler(this.miCascade_Click);
			// 
			// miCascade
			// 
			this.miCascade.Index = 1;
			this.miCascade.Text = "&Cascade";
			this.miCascade.Click += new System.EventHandler(this.miCascade_Click);
			// 
			// miVertical
			// 
			this.miVertical.Index = 2;
			this.miVertical.Text = "Tile &Vertical";
			this.miVertical.Click += new System.EventHandler(this.miCascade_Click);
			// 
			// miHorizontal
			// 
			this.miHorizontal.Index = 3;
			this.miHorizontal.Text = "Tile &Horizontal";
			this.miHorizontal.Click += new System.EventHandler(this.miCascade_Click);
			// 
			// miHelp
			// 
			this.miHelp.Index = 3;
			this.miHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miWebSite,
																				   this.miRegister,
																				   this.miAbout});
			this.miHelp.MergeOrder = 300;
			this.miHelp.Text = "&Help";
			// 
			// miWebSite
			// 
			this.miWebSite.Index = 0;
			this.miWebSite.Text = "Online Help Files";
			this.miWebSite.Click += new System.EventHandler(this.miWebSite_Click);
			// 
			// miRegister
			// 
			this.miRegister.Index = 1;
			this.miRegister.Text = "Register";
			this.miRegister.Click += new System.EventHandler(this.miRegister_Click);
			// 
			// miAbout
			// 
			this.miAbout.Index = 2;
			this.miAbout.Text = "About";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// tcObject
			// 
			this.tcObject.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tcObject.Controls.Add(this.tpObjectTool);
			this.tcObject.Controls.Add(this.tpProperties);
			this.tcObject.Dock = System.Windows.Forms.DockStyle.Right;
			this.tcObject.Location = new System.Drawing.Point(572, 28);
			this.tcObject.Name = "tcObject";
			this.tcObject.SelectedIndex = 0;
			this.tcObject.Size = new System.Drawing.Size(232, 368);
			this.tcObject.TabIndex = 6;
			// 
			// tpObjectTool
			// 
			this.tpObjectTool.Controls.Add(this.ObjectTool);
			this.tpObjectTool.Location = new System.Drawing.Point(4, 25);
			this.tpObjectTool.Name = "tpObjectTool";
			this.tpObjectTool.Size = new System.Drawing.Size(224, 339);
			this.tpObjectTool.TabIndex = 0;
			this.tpObjectTool.Text = "Tools";
			// 
			// ObjectTool
			// 
			this.ObjectTool.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ObjectTool.Location = new System.Drawing.Point(0, 0);
			this.ObjectTool.Name = "ObjectTool";
			this.ObjectTool.ResetAfterEachDraw = true;
			this.ObjectTool.Size = new System.Drawing.Size(224, 339);
			this.ObjectTool.TabIndex = 0;
			// 
			// tpProperties
			// 
			this.tpProperties.Controls.Add(this.pg);
			this.tpProperties.Controls.Add(this.spObjectTree);
			this.tpProperties.Controls.Add(this.ObjectTree);
			this.tpProperties.Location = new System.Drawing.Point(4, 25);
			this.tpProperties.Name = "tpProperties";
			this.tpProperties.Size = new System.Drawing.Size(224, 339);
			this.tpProperties.TabIndex = 1;
			this.tpProperties.Text = "Properties";
			// 
			// pg
			// 
			this.pg.CommandsVisibleIfAvailable = true;
			this.pg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pg.HelpVisible = false;
			this.pg.LargeButtons = false;
			this.pg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pg.Location = new System.Drawing.Point(0, 132);
			this.pg.Name = "pg";
			this.pg.Size = new System.Drawing.Size(224, 207);
			this.pg.TabIndex = 5;
			this.pg.Text = "PropertyGrid";
			this.pg.ToolbarVisible = false;
			this.pg.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pg.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// spObjectTree
			// 
			this.spObjectTree.Dock = System.Windows.Forms.DockStyle.Top;
			this.spObjectTree.Location = new System.Drawing.Point(0, 128);
			this.spObjectTree.Name = "spObjectTree";
			this.spObjectTree.Size = new System.Drawing.Size(224, 4);
			this.spObjectTree.TabIndex = 7;
			this.spObjectTree.TabStop = false;
			this.spObjectTree.Visible = false;
			// 
			// ObjectTree
			// 
			this.ObjectTree.Dock = System.Windows.Forms.DockStyle.Top;
			this.ObjectTree.Location = new System.Drawing.Point(0, 0);
			this.ObjectTree.Name = "ObjectTree";
			this.ObjectTree.Size = new System.Drawing.Size(224, 128);
			this.ObjectTree.TabIndex = 8;
			this.ObjectTree.Visible = false;
			// 
			// spRight
			// 
			this.spRight.BackColor = System.Drawing.SystemColors.Control;
			this.spRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.spRight.Location = new System.Drawing.Point(564, 28);
			this.spRight.Name = "spRight";
			this.spRight.Size = new System.Drawing.Size(8, 368);
			this.spRight.TabIndex = 8;
			this.spRight.TabStop = false;
			this.fbdData.ShowNewFolderButton = false;
			// 
			// tcList
			// 
			this.tcList.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tcList.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tcList.Location = new System.Drawing.Point(0, 396);
			this.tcList.Name = "tcList";
			this.tcList.SelectedIndex = 0;
			this.tcList.Size = new System.Drawing.Size(804, 20);
			this.tcList.TabIndex = 10;
			this.tcList.Visible = false;
			this.tcList.SelectedIndexChanged += new System.EventHandler(this.tcList_SelectedIndexChanged);
			// 
			// tmActive
			// 
			this.tmActive.Enabled = true;
			this.tmActive.Interval = 1000;
			this.tmActive.Tick += new System.EventHandler(this.tmActive_Tick);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = -1;
			this.menuItem4.Text = "";
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(804, 416);
			this.Controls.Add(this.spRight);
			this.Controls.Add(this.tcObject);
			this.Controls.Add(this.pnSymbols);
			this.Controls.Add(this.tcList);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mmMain;
			this.Name = "MainForm";
			this.Text = "Quarovel Charts";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.MdiChildActivate += new System.EventHandler(this.MainForm_MdiChildActivate);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.pnSymbols.ResumeLayout(false);
			this.tcObject.ResumeLayout(false);
			this.tpObjectTool.ResumeLayout(false);
			this.tpProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		[STAThread]
		static void Main() 
		{
			Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Shows the full exception text, including its stack trace, in a warning box.
		/// </summary>
		static DialogResult ShowThreadExceptionDialog(Exception e) 
		{
			
			DialogResult result = MessageBox.Show(e.ToString(), "Messages!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return result;
            
		}
        

		/// <summary>
		/// If showing the normal dialog throws, a fixed fatal message is shown and the application
		/// exits whatever happens in that second box.
		/// </summary>
		public static void OnThreadException(object sender, ThreadExceptionEventArgs t) 
		{
			try 
			{
				
				ShowThreadExceptionDialog(t.Exception);
			} 
			catch 
			{
				try 
				{
					System.Windows.Forms.MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
				} 
				finally 
				{
					Application.Exit();

				}
			}
            
		}

		/// <summary>
		/// Rebuilds the formula drop-down from scratch: one item per formula name, labelled with
		/// the formula's ToString, then a closing "more formulas" entry.
		/// </summary>
		private void AddFavorite(string[] Formulas)
		{
			cmAddFormula.MenuItems.Clear();
			foreach(string s in Formulas)
			{
				FormulaBase fb = FormulaBase.GetFormulaByName(s);
				cmAddFormula.MenuItems.Add(new MenuItem(fb.ToString(), new EventHandler(tbbAddFormulas_Clicked)));
			}
			cmAddFormula.MenuItems.Add("more formulas", new EventHandler(tbbAddFormulas_Clicked));
		}

		/// <summary>
		/// Clearing EnableTab here and setting it again in MainForm_Activated keeps the restored
		/// charts from changing the symbol box while they are reopened.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			EnableTab = false;
			

			LoadMDIPosition();

			AddFavorite(new string[] {"VOLMA", "MACD", "RSI", "CMF", "TRIX", "CCI", "FastSTO", "SlowSTO", "ATR", "OBV", "ULT", "DPO", "WR", "PPO", "PVO", "StochRSI", "AD"});

		}

		/// <summary>
		/// The form stays disabled while its tab is added and its data is loaded; the finally block
		/// enables it again even if loading throws.
		/// </summary>
		public ChartForm ShowChart(string Symbol, string[] Position, string Cycle)
		{
			ChartForm cf = new ChartForm(this, Position, Symbol, Cycle);

			cf.Enabled = false;
			try
			{
				TabPage tp = new TabPage(Symbol);
				// The tab's Tag is the only link between a tab and its chart; ChildActive,
				// ChildClosed and tcList_SelectedIndexChanged all search or follow it.
				tp.Tag = cf;
				tcList.TabPages.Add(tp);
				tcList.SelectedTab = tp;

				cf.ChartControl.HistoryDataManager = nqdm;
				cf.ChartControl.IntraDataManager = nqidm;
				cf.LoadSymbol(Symbol);

				cf.Show();
				cf.LoadStartEndTime();

				tbSymbol.Focus();
				tbSymbol.SelectAll();

				tcList.Visible = true;
			}
			finally
			{
				cf.Enabled = true;
			}

			return cf;
		}

		public void ChildActive(ChartForm cf)
		{
			foreach(TabPage tp in tcList.TabPages) if (tp.Tag == cf)
			{
					tcList.SelectedTab = tp;
					break;
				}
		}

		public void ChildClosed(ChartForm cf)
		{
			foreach(TabPage tp in tcList.TabPages) if (tp.Tag == cf) 
			{
					tcList.TabPages.Remove(tp);
					break;
				}
			// The tab strip is hidden once the last chart is gone and shown again by ShowChart.
			tcList.Visible = (tcList.TabPages.Count != 0);
		}

		/// <summary>
		/// Returns the typed symbol, except that PRN and AUX, which are reserved device names on
		/// Windows, get their last letter doubled.
		/// </summary>
		private string CurrentSymbol
		{
			get
			{
				string s = tbSymbol.Text;
				if (s == "PRN") s = "PRNN";
				if (s == "AUX") s = "AUXX";
				return s;
			}
		}

		private void tbSymbol_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			int key;

			// In demo mode a symbol is accepted only if IndexOf finds it within this
			// space-separated list.
			string exCode = "ANZ BHP CBA LLC QAN NAB WOW TLS";
			
			if (e.KeyCode == Keys.Enter)
			{
				string s = CurrentSymbol;

				if (demo_mode)
				{
					key = exCode.IndexOf(s, 0);
					if (key < 0)
					{
						frmUnregistered_warning frm = new frmUnregistered_warning();
						// Retry starts timer1 again with a 10 ms interval, so the server check
						// runs almost at once.
						if (frm.ShowDialog() == DialogResult.Retry)
						{
							timer1.Interval = 10;
							timer1.Enabled = true;
						}
						else
						{
							label1.Visible = false;
							this.Text = "Quarovel Charts [ Demonstartion Mode ]";
						}
						return;
					}
				}

				//toevoegen van interval...
				//zoek of er interval is meegegeven...
				string Cycle = "DAY1";
				// A dash past the first character splits symbol and cycle letter; for example
				// "ABC-W" opens "ABC" with cycle WEEK1, and an unknown letter such as "ABC-Z"
				// falls back to DAY1.
				int dash =s.IndexOf('-');
				if (dash > 0)
				{	
					Cycle = s.Substring(dash+1);
					NameValueCollection nv = new NameValueCollection();
					nv["M"] = "MINUTE1";
					nv["F"] = "MINUTE5";
					nv["T"]= "MINUTE30"; 
					nv["H"] ="HOUR1"; 
					nv["W"]="WEEK1"; 
					nv["O"]="MONTH1";
					nv["Q"]="QUARTER1";           
					nv["Y"]="YEAR1";            
						
					Cycle = nv[Cycle];
					if (Cycle==null) Cycle = "DAY1";
					s = s.Substring(0,dash);
				}
    
				ChartForm cf = ShowChart(s, null, Cycle);
				// DAY1 is the default passed to ShowChart, so the cycle is parsed and set
				// explicitly only for other cycles.
				if (Cycle!="DAY1") cf.ChartControl.CurrentDataCycle = DataCycle.Parse(Cycle);
                
				cf.WindowState = FormWindowState.Maximized;
				tbSymbol.Focus();
			}
		}

		private void miArrangeIcon_Click(object sender, System.EventArgs e)
		{
			LayoutMdi((System.Windows.Forms.MdiLayout)Enum.Parse(typeof(MdiLayout), ((MenuItem)sender).Text.Replace(" ","").Replace("&",""), true));
		}

		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			C.Write("ToolVisible", ToolVisible);
			C.Write("ToolWidth", ToolWidth);
			C.Save();
		}

		private void SaveMDIPosition()
		{
			// The count is written even when it is zero, so that LoadMDIPosition restores nothing
			// after all charts were closed.
			C.Write("WindowsCount", MdiChildren.Length);
			if (MdiChildren.Length>0)
			{
				string[] l = WindowPos.GetMDIPositionZOrder(MdiChildren[0]);
				// The array is stored in reverse order; with three entries Window0 gets l[2],
				// Window1 gets l[1] and Window2 gets l[0].
				for(int i=0; i<l.Length; i++) C.Write("Window"+i, l[l.Length-1-i]);
			}
		}

		private void LoadMDIPosition()
		{
			int count = C.Read("WindowsCount", 0);
			for(int i=0; i<count; i++)
			{
				try
				{
					// Each entry is split on '_', with the symbol in the first part and the cycle
					// in the third; entries with fewer than three parts are skipped, and errors
					// only skip that one window.
					string s = C.Read("Window"+i);
					string[] strs = s.Split('_');
					if (strs.Length>2)
						this.ShowChart(strs[0], strs, strs[2]);
				}
				catch 
				{
				}

			}
		}

		private void miExit_Click(object sender, System.EventArgs e)
		{
			// A chart's menu merged in shows copies of these items: they are told apart by text.
			string text = ((MenuItem)sender).Text;
			if (text==miExit.Text) this.SaveMode = SolnoRex.SaveMode.Prompt;
			else if(text==miExitSaveAll.Text) this.SaveMode = SolnoRex.SaveMode.All;
			else this.SaveMode = SolnoRex.SaveMode.None;
			Close();
		}

		private void miLoadYahoo_Click(object sender, System.EventArgs e)
		{
			string quote = InputBox.ShowInputBox("Quote:", "MSFT");
			// An empty reply from the input box downloads nothing.
			if (quote != "") nqdm.SaveData(quote, new YahooDataManager()[quote, 730], false);
		}

		private void miObject_Click(object sender, System.EventArgs e)
		{
			ToolVisible = !ToolVisible;
		}

		private void miDownloader_Click(object sender, System.EventArgs e)
		{
			Process downloader = new Process();
			downloader.StartInfo.FileName = "nqdatamanager.exe";
			downloader.Start();
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Positions are saved before the children start closing, while MdiChildren still lists
			// every chart.
			SaveMDIPosition();
			foreach(Form f in MdiChildren) 
			{
				ChartForm cf = (ChartForm)f;
				cf.SaveMode = this.SaveMode;
			}
			if (this.ActiveMdiChild == null && MdiChildren.Length > 0) (MdiChildren[MdiChildren.Length - 1] as ChartForm).SaveMode = this.SaveMode;
		}

		/// <summary>
		/// The menu text becomes an MdiLayout name; for example "Tile &amp;Vertical" becomes
		/// "TileVertical" and "&amp;Arrange Icons" becomes "ArrangeIcons", matched without regard
		/// to case.
		/// </summary>
		private void miCascade_Click(object sender, System.EventArgs e)
		{
			LayoutMdi((System.Windows.Forms.MdiLayout)Enum.Parse(typeof(MdiLayout), ((MenuItem)sender).Text.Replace(" ","").Replace("&",""), true));
		}

		private void miWebSite_Click(object sender, System.EventArgs e)
		{
			Process libRef = new Process();
			libRef.StartInfo.FileName = "http://www.charts.example";
			libRef.Start();
		}

		/// <summary>
		/// Matches the changed file name, without its extension and ignoring case, against each
		/// chart's symbol; for example "abc.txt" marks the chart for "ABC" for rebinding and
		/// refreshes its caption.
		/// </summary>
		private void fsw_Changed(object sender, FileSystemEventArgs e)
		{
			foreach(Form f in MdiChildren) 
			{
				ChartWinControl cwc = (f as ChartForm).ChartControl;
				if (string.Compare(cwc.Symbol, Path.GetFileNameWithoutExtension(e.Name), true) == 0)
				{
					cwc.NeedRebind();
					(f as ChartForm).RefreshCaption();
				}
			}
		}

		/// <summary>
		/// HistoricalRoot takes the chosen folder as returned by the dialog, and the manager and
		/// watcher are rebuilt around it.
		/// </summary>
		private void miHistorical_Click(object sender, System.EventArgs e)
		{
			fbdData.SelectedPath = HistoricalRoot;
			if (fbdData.ShowDialog(this)==DialogResult.OK)
			{
				HistoricalRoot = fbdData.SelectedPath;
				RecreateHistoricalManager();
			}
		}

		private void miIntraday_Click(object sender, System.EventArgs e)
		{
			fbdData.SelectedPath = IntradayPath;
			if (fbdData.ShowDialog(this)==DialogResult.OK)
			{
				IntradayPath = fbdData.SelectedPath;
				RecreateIntradayManager();
			}
		}

		private void MainForm_Activated(object sender, System.EventArgs e)
		{
			tbSymbol.Focus();
			tbSymbol.SelectAll();

			EnableTab = true;
		}

        /// <summary>
        /// Selecting a tab copies its text into the symbol box and brings its chart to the front,
        /// unless EnableTab is false during start-up.
        /// </summary>
        private void tcList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (EnableTab && tcList.SelectedTab!=null)
			{
				ChartForm cf = tcList.SelectedTab.Tag as ChartForm;
				tbSymbol.Text = tcList.SelectedTab.Text;
				cf.Activate();
			}
		}

		/// <summary>
		/// The four view toggles work with no chart open; the later actions need the active chart's
		/// control and are skipped without one.
		/// </summary>
		private void ToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ChartWinControl cwc = null;
			ChartForm cf = this.ActiveMdiChild as ChartForm;
			if (cf != null) cwc = cf.ChartControl;

			if (e.Button == tbbShowObjectTool) ToolVisible = !ToolVisible;
			else if (e.Button == tbbStatistic) ShowStatistic = !ShowStatistic;
			else if (e.Button == tbbShowCross) ShowCross = !ShowCross;
			else if (e.Button == tbbHideGrid) HideGrid = !HideGrid;

			if (cwc != null)
				if (e.Button == tbbZoomIn) cwc.ScaleChart(0.2);
				else if (e.Button == tbbZoomOut) cwc.ScaleChart(-0.2);
				else if (e.Button == tbbGotoStart) cwc.HandleKeyEvent(this, new KeyEventArgs(Keys.Home));
				else if (e.Button == tbbGotoEnd) cwc.HandleKeyEvent(this, new KeyEventArgs(Keys.End));
				else if (e.Button == tbbReset) cwc.Reset(5);
				else if (e.Button == tbbShowAll) cwc.ShowAllBars();
				else if (e.Button == tbbClear) 
					{
						if (MessageBox.Show("Clear all formulas, areas, and drawing objects from this chart?", "Clear Chart?", MessageBoxButtons.YesNo)==DialogResult.Yes)
						{
							// Clearing resets the chart to the "MAIN;VOLMA" formula list and then
							// removes its drawing objects.
							cwc.DefaultFormulas = "MAIN;VOLMA";
							cf.ClearObject();
						}
					}
				else if (e.Button == tbprint)
					{
					if (ActiveMdiChild != null) {
						// Lets pending window messages be handled before printing starts.
						Application.DoEvents();
						((ActiveMdiChild as ChartForm).ChartControl).Print();
                        }
					}
		}

		/// <summary>
		/// Checks the menu item whose text equals the active chart's cycle name, and unchecks all
		/// others.
		/// </summary>
		private void cmCycle_Popup(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null)
			{
				string s = ChartForm.LookupCycleName((ActiveMdiChild as ChartForm).ChartControl.CurrentDataCycle.ToString());
				foreach(MenuItem mi in (sender as ContextMenu).MenuItems) mi.Checked = (mi.Text == s);
			}
		}

		private void cmRenderType_Popup(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null)
			{
				string s = ((ActiveMdiChild as ChartForm).ChartControl.StockRenderType).ToString();
				foreach(MenuItem mi in (sender as ContextMenu).MenuItems) mi.Checked = (mi.Text == s);
			}
		}

		/// <summary>
		/// Runs twice, once per second: the first tick activates the last MDI child, the second
		/// runs the Activated handler to focus the symbol box, and then the timer stops.
		/// </summary>
		private void tmActive_Tick(object sender, System.EventArgs e)
		{			
			
			if (TimerCount == 0)
			{
				if (this.MdiChildren.Length > 0) this.MdiChildren[this.MdiChildren.Length - 1].Activate();
			}
			else if (TimerCount == 1)
				this.MainForm_Activated(this, new EventArgs());
			
			TimerCount ++;
			
			if (TimerCount>1){
				tmActive.Enabled = false;				
			}



		}

		/// <summary>
		/// Makes both combo boxes show the new active chart's cycle and render type; EnableChange
		/// stays false meanwhile so that the selection handlers leave the chart alone.
		/// </summary>
		private void MainForm_MdiChildActivate(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null)
			{
				EnableChange = false;
				try
				{
					string s = ChartForm.LookupCycleName((ActiveMdiChild as ChartForm).ChartControl.CurrentDataCycle.ToString());
					cbCycle.SelectedItem = s;

					s = ((ActiveMdiChild as ChartForm).ChartControl.StockRenderType).ToString();
					cbRenderType.SelectedItem = s;
				}
				finally
				{
					EnableChange = true;
				}
			}
		}

		private void miPrintSetup_Click(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null) (ActiveMdiChild as ChartForm).ChartControl.PrintSetup();
		}

		private void miPrintPreview_Click(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null) (ActiveMdiChild as ChartForm).ChartControl.PrintPreview();
		}

		private void miPrint_Click(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null) (ActiveMdiChild as ChartForm).ChartControl.Print();
		}

		/// <summary>
		/// The "more" entry opens the chart's own formula picker; any other entry is looked up by
		/// name and, if found, appended to the default formulas after the current chart properties
		/// are saved.
		/// </summary>
		private void tbbAddFormulas_Clicked(object sender, System.EventArgs e)
		{
			if (ActiveMdiChild != null)
			{
				ChartWinControl cwc = (ActiveMdiChild as ChartForm).ChartControl;
				if (sender is MenuItem)
				{
					string text = (sender as MenuItem).Text;
                    
					if (text.StartsWith("more"))cwc.InsertNewFormula();
					else
					{
						FormulaBase fb = FormulaBase.GetFormulaByName(text);
						if (fb != null)
						{
							cwc.SaveChartProperties();
							// The first four characters of the formula's full name are dropped
							// before the name is appended after a ';' separator.
							cwc.DefaultFormulas = cwc.DefaultFormulas + ";" + fb.FullName.Substring(4);
						}
					}
				}
			}
		}

		/// <summary>
		/// timer1 first fires three seconds after start; each retry below sets a 10 ms interval, so
		/// the check repeats almost at once.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
            label1.Visible = true;
            label1.Text = "Connecting to Quarovel.";
            Application.DoEvents();
            timer1.Enabled = false;
			string line = null;
			string lic;
			string lu = null, lp = null;
			int loc;
			if (File.Exists("nqcdl.ini"))
			{
				StreamReader file3 = File.OpenText("nqcdl.ini");
				while((line = file3.ReadLine())!=null)
				{
					// Only lines longer than eight characters are read; the value starts at index
					// 9, skipping one separator, so "username=abc" gives "abc".
					if (line.Length > 8)
					{
						lic = line.Substring(0,8);
						if (lic == "username")
						{
							lu = line.Substring(9);
						}
						if (lic == "password")
						{
							lp = line.Substring(9);
						}
					}
				}
				file3.Close();
				// Without a username in the file, both credentials fall back to the built-in demo
				// values.
				if (string.IsNullOrEmpty(lu))
				{	lp="DEMO_PASSWORD"; lu="DEMO_USER";}
			}else
			{
				lp = "DEMO_PASSWORD";
				lu = "DEMO_USER";
			}

			// Both values are escaped before they are put into the query string.
			WebRequest req = WebRequest.Create("http://auth.charts.example/auth.asp?p="+Uri.EscapeDataString(lp ?? "")+"&u="+Uri.EscapeDataString(lu ?? "")+"");

			try
			{
				
				WebResponse resp = req.GetResponse();

				Stream respStm = resp.GetResponseStream();
				System.Text.Encoding enc = System.Text.ASCIIEncoding.ASCII;
				StreamReader respReader = new StreamReader(respStm, enc);

				string respTxt = respReader.ReadToEnd();

		        label1.Visible = false;

				// A '#' at index 1 or later marks the user as registered; a reply of just "n"
				// opens the registration form, and any other reply shows the unregistered warning.
				loc = respTxt.IndexOf("#",0);
				if (loc < 1&&respTxt!="n")
				{
					frmUnregistered_warning frm = new frmUnregistered_warning();
					if (frm.ShowDialog() == DialogResult.Retry)
					{
						timer1.Interval = 10;
						timer1.Enabled = true;
                                
					} else
					{
						this.Text = "Quarovel Charts [ Demonstartion Mode ]";
						return;
					}
				}
				if (respTxt=="n")
				{
					Form1 frmreg = new Form1();
					if (frmreg.ShowDialog() == DialogResult.Retry)
					{
						timer1.Interval = 10;
						timer1.Enabled= true;
					} else
					{
						frmUnregistered_warning frm = new frmUnregistered_warning();
						if (frm.ShowDialog() == DialogResult.Retry)
						{
							timer1.Interval = 10;
							timer1.Enabled = true;
                                
						} 
					}
				}
				// demo_mode is cleared only here; no other reply changes it.
				if (loc>0)
				{
					demo_mode=false;
				}
			}
			catch(WebException)
			{
				// A failed request leaves the program in demo mode and offers to retry the
				// connection.
				demo_mode=true;
		        label1.Visible = false;
				FrmConnectionProb frmcheckconnection = new FrmConnectionProb();
				if (frmcheckconnection.ShowDialog() == DialogResult.OK)
				{
					timer1.Interval = 10;
					timer1.Enabled = true;
                                
				} else 
				{
					frmUnregistered_warning frm = new frmUnregistered_warning();
					if (frm.ShowDialog() == DialogResult.Retry)
					{
						timer1.Interval = 10;
						timer1.Enabled = true;
					}
				}

			}
		}

		private void tbSymbol_GotFocus(object sender, System.EventArgs e)
		{
			tbSymbol.SelectAll();
		}

		private void tbSymbol_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void miSkins_Click(object sender, System.EventArgs e)
		{
		}

		private void miAbout_Click(object sender, System.EventArgs e)
		{
			new AboutForm().ShowDialog();
		}

		private void statusBar1_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{

		}

		private void button1_Click(object sender, System.EventArgs e)
		{

		}

		private void cmAddFormula_Popup(object sender, System.EventArgs e)
		{

		}

		private void miRegister_Click(object sender, System.EventArgs e)
		{
			Process libRef = new Process();
			libRef.StartInfo.FileName = "http://www.charts.example/register.asp";
			libRef.Start();
		}

		private void pnSymbols_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		private void btnCodeSearch_Click(object sender, System.EventArgs e)
		{
			Process libRef = new Process();
			libRef.StartInfo.FileName = "NQCL.exe";
			libRef.Start();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			ChartWinControl cwc = null;
			ChartForm cf = this.ActiveMdiChild as ChartForm;
			if (cf != null) cwc = cf.ChartControl;
		}

		/// <summary>
		/// Starts the external code search tool by file name, as the search button next to the
		/// symbol box does.
		/// </summary>
		private void miCodeSearch_Click(object sender, System.EventArgs e)
		{
			Application.DoEvents();
			Process newProcess = new Process();
			newProcess.StartInfo.FileName = "NQCL.exe";
			newProcess.Start();
		}
	}
    
}
