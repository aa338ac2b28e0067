/*
 * Shows one chart for a symbol and data cycle inside the MDI main window. Chart settings are kept
 * in a config file per symbol and cycle, and drawn objects are kept through an ObjectManager under
 * a symbol-and-cycle key. The constructor builds the controls and calls InitChart to read saved
 * settings, with BeginInit making the cycle-change handlers skip their work meanwhile. It then
 * creates the ObjectManager from panels owned by the main form. On Load the stored window position
 * is applied and the menus are built; on close, SaveMode decides whether objects and settings are
 * written before the main form is told.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;

using Easychart.Finance;
using Easychart.Finance.Win;
using Easychart.Finance.Objects;
using Easychart.Finance.DataProvider;

namespace SolnoRex
{
	public class ChartForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Public so the static key handler can forward keys to it; the size tool control is bound
		/// to the same instance.
		/// </summary>
		public ChartWinControl ChartControl;
		private Panel pnTop;
		private ComboBox cbLineType;
		private ComboBox cbCycle;
		private System.ComponentModel.Container components = null;
		private ObjectManager om;
		private MainMenu mmChart;
		private Easychart.Finance.Win.SizeToolControl sizeToolControl1;

		/// <summary>
		/// AdjustPosition uses this only when it has exactly five entries: window state name at
		/// index 1, cycle code at 2, a Point string at 3 and a Size string at 4; index 0 is not
		/// read here.
		/// </summary>
		private string[] Position;

		/// <summary>
		/// Write-only: true hides both grids, false draws both over the center area.
		/// </summary>
		public bool HideGrid
		{
			set{
				if(value)
				{
					ChartControl.ShowHorizontalGrid = Easychart.Finance.Win.ShowLineMode.Hidden;
					ChartControl.ShowVerticalGrid   = Easychart.Finance.Win.ShowLineMode.Hidden;
				}
				else
				{
					ChartControl.ShowHorizontalGrid = Easychart.Finance.Win.ShowLineMode.CenterArea;
					ChartControl.ShowVerticalGrid   = Easychart.Finance.Win.ShowLineMode.CenterArea;
				}
			}
		}
		/// <summary>
		/// ChartForm_Closed reads this; by default the user is asked before saving.
		/// </summary>
		public SaveMode SaveMode = SaveMode.Prompt;

		/// <summary>
		/// For symbol XYZ and cycle DAY1 this gives Root + "Config\XYZ_DAY1.dat"; reading and
		/// saving both go through here, so a chart is saved under its current symbol and cycle.
		/// </summary>
		private string GetConfigFile(string Symbol,string Cycle)
		{
			return Easychart.Finance.FormulaHelper.Root+@"Config\"+Symbol+"_"+Cycle+".dat";
		}
		/// <summary>
		/// Does nothing until InitChart has created C. A stored value of MinValue (the missing-key
		/// default) or 0 counts as unset; an unset end time resets EndTime to MinValue, while an
		/// unset start time leaves StartTime as it is.
		/// </summary>
		public void LoadStartEndTime()
		{
			if(C == null)
				return;
			double time = C.Read("ChartControl.StartTime",double.MinValue);
			if(time != double.MinValue && time != 0)
				this.ChartControl.StartTime = DateTime.FromOADate(time);

			time = C.Read("ChartControl.EndTime",double.MinValue);
			if(time != double.MinValue && time != 0)
				this.ChartControl.EndTime = DateTime.FromOADate(time);
			else
				this.ChartControl.EndTime = DateTime.MinValue;

			this.ChartControl.StockBars = C.Read("ChartControl.StockBars",120);
		}
		/// <summary>
		/// Config for the current symbol and cycle file; null until InitChart runs.
		/// </summary>
		Config C;
		/// <summary>
		/// Its check state decides whether intraday cycles use a fixed time frame; it is saved
		/// under the IntradayFixedTime key.
		/// </summary>
		MenuItem miIntradayTime = new MenuItem("Intraday Fixed Time Frame");
		/// <summary>
		/// True while InitChart runs, so the cycle-change handlers return early; om does not exist
		/// yet at that point in the constructor.
		/// </summary>
		bool BeginInit = false;
		/// <summary>
		/// Applies fixed defaults first, then reads each stored setting from the file for this
		/// symbol and cycle, using the given default where a key is missing.
		/// </summary>
		private void InitChart(string Symbol,string Cycle)
		{
			BeginInit = true;
			try
			{
				this.ChartControl.ChartDragMode			= Easychart.Finance.ChartDragMode.StockDataScroll;
				this.ChartControl.LatestValueType		= Easychart.Finance.LatestValueType.Mid;
				this.ChartControl.ShowTopLine			= false;
				this.ChartControl.StockRenderType		= Easychart.Finance.StockRenderType.CandleStick;
				// If this raises the cycle-change events, the handlers see BeginInit and leave om,
				// still null here, alone.
				this.ChartControl.CurrentDataCycle		= Easychart.Finance.DataCycle.Parse(Cycle);

				string ConfigRoot = Easychart.Finance.FormulaHelper.Root+@"Config\";
				// The config folder is created on first use so that later saves can write into it.
				if(!System.IO.Directory.Exists(ConfigRoot))
					System.IO.Directory.CreateDirectory(ConfigRoot);

				C = new Config(GetConfigFile(Symbol,Cycle));

				this.ChartControl.AreaPercent			= C.Read("ChartControl.AreaPercent","3;1");
				this.ChartControl.DefaultFormulas		= C.Read("ChartControl.DefaultFormulas","MAIN;VOLMA");
				this.ChartControl.DefaultFormulas		= C.Read("ChartControl.DefaultFormulas");
				this.ChartControl.FavoriteFormulas		= C.Read("ChartControl.FavoriteFormulas","VOLMA;RSI;CCI;OBV;ATR;FastSTO;SlowSTO;ROC;TRIX;WR;AD;CMF;PPO;StochRSI;ULT;BBWidth;PVO");
				this.ChartControl.ShowCrossCursor		= C.Read("ChartControl.ShowCrossCursor",true);
				this.ChartControl.ShowCursorLabel		= C.Read("ChartControl.ShowCursorLabel",true);
				this.ChartControl.ShowIndicatorValues	= C.Read("ChartControl.ShowIndicatorValues",true);
				this.ChartControl.ShowOverlayValues		= C.Read("ChartControl.ShowOverlayValues",true);
				this.ChartControl.ShowStatistic			= C.Read("ChartControl.ShowStatistic",true);
				this.ChartControl.Skin					= C.Read("ChartControl.Skin","RedWhite");
				// Stored as an int and cast back, which overrides the candlestick default set
				// above.
				this.ChartControl.StockRenderType		= (StockRenderType)C.Read("ChartControl.StockRenderType",(int)StockRenderType.CandleStick);
				this.HideGrid							= C.Read("ChartControl.HideGrid",false);
				ChartControl.IntradayInfo				= ExchangeIntraday.ASXE;
				miIntradayTime.Checked					= C.Read("IntradayFixedTime",false);
			}
			finally
			{
				// Reset in finally so the cycle-change handlers work again even if reading a
				// setting throws.
				BeginInit = false;
			}
		}
		/// <summary>
		/// Writes the keys InitChart reads plus the StartTime, EndTime and StockBars keys that
		/// LoadStartEndTime reads.
		/// </summary>
		private void SaveChartConfig()
		{
			this.ChartControl.SaveChartProperties();
			C.Write("ChartControl.AreaPercent",				this.ChartControl.AreaPercent);
			C.Write("ChartControl.DefaultFormulas",			this.ChartControl.DefaultFormulas);
			C.Write("ChartControl.FavoriteFormulas",		this.ChartControl.FavoriteFormulas);
			C.Write("ChartControl.ShowCrossCursor",			this.ChartControl.ShowCrossCursor);
			C.Write("ChartControl.ShowCursorLabel",			this.ChartControl.ShowCursorLabel);
			C.Write("ChartControl.ShowIndicatorValues",		this.ChartControl.ShowIndicatorValues);
			C.Write("ChartControl.ShowOverlayValues",		this.ChartControl.ShowOverlayValues);
			C.Write("ChartControl.ShowStatistic",			this.ChartControl.ShowStatistic);
			// Times are stored as OLE Automation dates; an unset DateTime.MinValue becomes 0,
			// which LoadStartEndTime treats as unset.
			C.Write("ChartControl.StartTime",				this.ChartControl.StartTime.ToOADate());
			C.Write("ChartControl.EndTime",					this.ChartControl.EndTime.ToOADate());
			C.Write("ChartControl.StockBars",				this.ChartControl.StockBars);
			C.Write("ChartControl.StockRenderType",			(int)this.ChartControl.StockRenderType);
			C.Write("ChartControl.Skin",					this.ChartControl.Skin);
			C.Write("IntradayFixedTime",					this.miIntradayTime.Checked);
			C.Save(GetConfigFile(this.ChartControl.Symbol,this.ChartControl.CurrentDataCycle.ToString()));
		}		
		/// <summary>
		/// InitializeComponent must run before InitChart because InitChart sets properties on the
		/// controls it creates, and om is created after InitChart with the main form's property
		/// grid, object tool and object tree.
		/// </summary>
		public ChartForm(MainForm MdiParent,string[] Position,string Symbol,string Cycle)
		{
			this.Position = Position;
			this.Icon = MdiParent.Icon;
			this.InitializeComponent();
			this.InitChart(Symbol,Cycle);
			this.MdiParent   = MdiParent;
			om = new ObjectManager(this.ChartControl ,MdiParent.pg,MdiParent.ObjectTool,MdiParent.ObjectTree);

			// The filter is static, so HandleKey itself finds which chart form should get the key.
			Easychart.Finance.Win.KeyMessageFilter.AddMessageFilter(new KeyEventHandler(HandleKey));
			// Index 4 is DAY1; the change handler switches the chart to it if the chart's current
			// cycle differs.
			this.cbCycle.SelectedIndex = 4;
			cbLineType.Items.AddRange(Enum.GetNames(typeof(Easychart.Finance.StockRenderType)));
		}
		public void ClearObject()=>om.Clear();

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartForm));
			this.ChartControl = new ChartWinControl();
			this.pnTop = new System.Windows.Forms.Panel();
			this.cbLineType = new System.Windows.Forms.ComboBox();
			this.cbCycle = new System.Windows.Forms.ComboBox();
			this.mmChart = new System.Windows.Forms.MainMenu();
			this.sizeToolControl1 = new Easychart.Finance.Win.SizeToolControl();
			this.pnTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// ChartControl
			// 
			this.ChartControl.CausesValidation = false;
			this.ChartControl.DefaultFormulas = null;
			this.ChartControl.Designing = false;
			this.ChartControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ChartControl.EndTime = new System.DateTime(((long)(0)));
			this.ChartControl.FavoriteCycles = "MINUTE1;MINUTE5;MINUTE30;HOUR1;DAY1;WEEK1;MONTH1;YEAR1";
			this.ChartControl.FavoriteFormulas = "VOLMA;RSI;CCI;OBV;ATR;FastSTO;SlowSTO;ROC;TRIX;WR;AD;CMF;PPO;StochRSI;ULT;BBWi" +
    "dth;PVO";
			this.ChartControl.Location = new System.Drawing.Point(0, 27);
			this.ChartControl.MaxPrice = 0;
			this.ChartControl.MinPrice = 0;
			this.ChartControl.Name = "ChartControl";
			this.ChartControl.PriceLabelFormat = "";
			this.ChartControl.ShowStatistic = false;
			this.ChartControl.Size = new System.Drawing.Size(632, 374);
			this.ChartControl.Skin = "GreenRed";
			this.ChartControl.StartTime = new System.DateTime(((long)(0)));
			this.ChartControl.StickRenderType = Easychart.Finance.StickRenderType.CandleStick;
			this.ChartControl.StockBars = 120;
			this.ChartControl.Symbol = "";
			this.ChartControl.TabIndex = 0;
			this.ChartControl.BeforeCycleChange += new System.EventHandler(this.ChartControl_BeforeCycleChange);
			this.ChartControl.Load += new System.EventHandler(this.ChartControl_Load);
			this.ChartControl.AfterBindData += new Easychart.Finance.Win.AfterBindData(this.ChartControl_AfterBindData);
			this.ChartControl.AfterCycleChange += new System.EventHandler(this.ChartControl_AfterCycleChange);
			this.ChartControl.BeforeApplySkin += new Easychart.Finance.Win.ApplySkinHandler(this.ChartControl_BeforeApplySkin);
			this.ChartControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChartControl_MouseMove);
			this.ChartControl.DataChanged += new System.EventHandler(this.ChartControl_DataChanged);
			// 
			// pnTop
			// 
			this.pnTop.Controls.Add(this.cbLineType);
			this.pnTop.Controls.Add(this.cbCycle);
			this.pnTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnTop.Location = new System.Drawing.Point(0, 0);
			this.pnTop.Name = "pnTop";
			this.pnTop.Size = new System.Drawing.Size(632, 27);
			this.pnTop.TabIndex = 1;
			this.pnTop.Visible = false;
			this.pnTop.Paint += new System.Windows.Forms.PaintEventHandler(this.pnTop_Paint);
			// 
			// cbLineType
			// 
			this.cbLineType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLineType.Location = new System.Drawing.Point(128, 2);
			this.cbLineType.Name = "cbLineType";
			this.cbLineType.Size = new System.Drawing.Size(88, 21);
			this.cbLineType.TabIndex = 10;
			this.cbLineType.Visible = false;
			this.cbLineType.SelectedIndexChanged += new System.EventHandler(this.cbLineType_SelectedIndexChanged);
			// 
			// cbCycle
			// 
			this.cbCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCycle.Items.AddRange(new object[] {
            "MINUTE1",
            "MINUTE5",
            "MINUTE15",
            "MINUTE30",
            "DAY1",
            "WEEK1",
            "MONTH1",
            "YEAR1"});
			this.cbCycle.Location = new System.Drawing.Point(16, 2);
			this.cbCycle.Name = "cbCycle";
			this.cbCycle.Size = new System.Drawing.Size(96, 21);
			this.cbCycle.TabIndex = 9;
			this.cbCycle.SelectedIndexChanged += new System.EventHandler(this.cbCycle_SelectedIndexChanged);
			// 
			// sizeToolControl1
			// 
			this.sizeToolControl1.ChartControl = this.ChartControl;
			this.sizeToolControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.sizeToolControl1.Location = new System.Drawing.Point(0, 401);
			this.sizeToolControl1.Name = "sizeToolControl1";
			this.sizeToolControl1.Size = new System.Drawing.Size(632, 20);
			this.sizeToolControl1.TabIndex = 2;
			this.sizeToolControl1.Load += new System.EventHandler(this.sizeToolControl1_Load);
			// 
			// ChartForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(632, 421);
			this.Controls.Add(this.ChartControl);
			this.Controls.Add(this.sizeToolControl1);
			this.Controls.Add(this.pnTop);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mmChart;
			this.Name = "ChartForm";
			this.ShowInTaskbar = false;
			this.Text = "ChartForm";
			this.Opacity = 0.55;
			this.Load += new System.EventHandler(this.ChartForm_Load);
			this.Closed += new System.EventHandler(this.ChartForm_Closed);
			this.Activated += new System.EventHandler(this.ChartForm_Activated);
			this.pnTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Finds the active chart: the main form's active MDI child, or a chart form that is itself
		/// active. Keys are forwarded only when that form contains the focus.
		/// </summary>
		public static void HandleKey(object sender,KeyEventArgs e)
		{
			Form fm = ActiveForm;
			ChartForm cf = null;
			if(fm != null)
			{
				if(fm is MainForm)
					cf = (ChartForm)fm.ActiveMdiChild;
				else if(fm is ChartForm)
					cf = fm as ChartForm;
			}
			if(cf != null && cf.ContainsFocus)
				cf.ChartControl.HandleKeyEvent(sender,e);
		}

		/// <summary>
		/// Caption is symbol, cycle display name and the provider's Name, e.g. "XYZ - Daily -
		/// name"; a cycle code with no display name leaves an empty middle part.
		/// </summary>
		public void RefreshCaption()
		{
			IDataProvider idp = this.ChartControl.Chart.DataProvider;
			string Name = idp.GetStringData("Name");

			this.Text = this.ChartControl.Symbol+" - "+LookupCycleName(this.ChartControl.CurrentDataCycle.ToString())+" - "+Name;
		}
		private void ChartControl_DataChanged(object sender, System.EventArgs e)=>this.RefreshCaption();

		/// <summary>
		/// Objects are saved under the current ObjectName and then the settings; the main form is
		/// notified whether or not anything was saved.
		/// </summary>
		private void ChartForm_Closed(object sender, System.EventArgs e)
		{
			bool Save = true;
			// Any mode other than None or Prompt saves without asking.
			switch(this.SaveMode)
			{
				case SolnoRex.SaveMode.None:
					Save = false;
					break;
				case SolnoRex.SaveMode.Prompt:
					Save = MessageBox.Show("Save Chart "+this.ChartControl.Symbol+"?","Save Chart.",MessageBoxButtons.YesNo) == DialogResult.Yes;
					break;
			}
			if(Save)
			{
				om.SaveObject(this.ChartControl.Symbol,this.ObjectName);
				SaveChartConfig();
			}
			((this.MdiParent) as MainForm).ChildClosed(this);
		}
		/// <summary>
		/// Drawn objects are stored per symbol and cycle under this key, the symbol and the cycle's
		/// string form joined by a hyphen.
		/// </summary>
		public string ObjectName
		{
			get
			{
				return this.ChartControl.Symbol+"-"+this.ChartControl.CurrentDataCycle;
			}
		}
		
		public void LoadSymbol(string Symbol)
		{
			// Set first because ObjectName reads the symbol.
			this.ChartControl.Symbol = Symbol;
			om.LoadObject(Symbol,this.ObjectName);
		}
		private void cbCycle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string val = this.cbCycle.SelectedItem.ToString();
			// Skips the assignment when the cycle is already current, so no needless cycle change
			// is raised.
			if(val != this.ChartControl.CurrentDataCycle.ToString())
				this.ChartControl.CurrentDataCycle = Easychart.Finance.DataCycle.Parse(val);
		}

		private void cbLineType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.ChartControl.StockRenderType = (Easychart.Finance.StockRenderType)Enum.Parse(typeof(Easychart.Finance.StockRenderType),this.cbLineType.SelectedItem.ToString());
		}
		/// <summary>
		/// Saves the objects under the old cycle's ObjectName before the cycle changes, and only
		/// when om reports changes.
		/// </summary>
		private void ChartControl_BeforeCycleChange(object sender, System.EventArgs e)
		{
			if(!BeginInit)
				if(om.Changed)
					om.SaveObject(this.ChartControl.Symbol,this.ObjectName);
		}

		/// <summary>
		/// Cycles below a day follow the intraday menu check, with the mouse wheel disabled while
		/// the time frame is fixed. Daily and longer cycles clear the time range and show 100 bars.
		/// The objects for the new ObjectName are then loaded.
		/// </summary>
		private void ChartControl_AfterCycleChange(object sender, System.EventArgs e)
		{
			if(BeginInit)
				return;
			CycleBase cb = ChartControl.CurrentDataCycle.CycleBase;
			if(cb < CycleBase.Day)
			{
				ChartControl.FixedTime = this.miIntradayTime.Checked;
				ChartControl.EnableMouseWheel = !ChartControl.FixedTime;
			}
			else
			{
				ChartControl.EnableMouseWheel = true;
				ChartControl.FixedTime = false;
				ChartControl.EndTime = DateTime.MinValue;
				ChartControl.StartTime = DateTime.MinValue;
				ChartControl.StockBars = 100;
			}
			om.LoadObject(this.ChartControl.Symbol,this.ObjectName);
		}
		/// <summary>
		/// Called from Load; a missing array or one of any length other than five leaves the window
		/// as designed.
		/// </summary>
		void AdjustPosition()
		{
			if(this.Position == null)
				return;
			if(this.Position.Length != 5)
				return;

			this.WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState),Position[1]);
			this.ChartControl.CurrentDataCycle= Easychart.Finance.DataCycle.Parse(Position[2]);
			TypeConverter tc = TypeDescriptor.GetConverter(typeof(Point));
			// Strings use the TypeConverter format, e.g. "10, 20" for a location and "640, 480"
			// for a size.
			this.Location = (Point)tc.ConvertFromString(Position[3]);
			tc = TypeDescriptor.GetConverter(typeof(Size));
			this.Size = (Size)tc.ConvertFromString(Position[4]);
		}
		/// <summary>
		/// Fills the shared name-to-code collection on the first call, then builds one menu item
		/// per display name in the order added. LookupCycleName and GetCycle depend on this having
		/// run.
		/// </summary>
		public static MenuItem[] GetCycleMenus(EventHandler eh)
		{
			ArrayList ar = new ArrayList();
			if(nvcCycle.Count == 0)
			{
				nvcCycle["1 Minute"] = "MINUTE1";
				nvcCycle["5 Minutes"] = "MINUTE5";
				nvcCycle["30 Minutes"] = "MINUTE30";
				nvcCycle["Hourly"] = "HOUR1";
				nvcCycle["Daily"] = "DAY1";
				nvcCycle["Weekly"] = "WEEK1";
				nvcCycle["Monthly"] = "MONTH1";
				nvcCycle["Quarterly"] = "QUARTER1";
				nvcCycle["Yearly"] = "YEAR1";
			}
			foreach(string Item in nvcCycle.Keys)
				ar.Add(new MenuItem(Item,eh));
			return ar.ToArray(typeof(MenuItem)) as MenuItem[];
		}
		public static MenuItem GetCycleMenu(EventHandler eh)
		{
			return new MenuItem("Cycle",GetCycleMenus(eh));
		}
		/// <summary>
		/// One item per StockRenderType name, so GetRenderType can parse a clicked item's text
		/// back.
		/// </summary>
		public static MenuItem[] GetRenderTypeMenus(EventHandler eh)
		{
			string[] items = Enum.GetNames(typeof(Easychart.Finance.StockRenderType));
			ArrayList ar = new ArrayList();
			foreach(string Item in items)
				ar.Add(new MenuItem(Item,eh));
			return ar.ToArray(typeof(MenuItem)) as MenuItem[];
		}
		/// <summary>
		/// The View menu merges with merge order 100; the Chart menu gains Render Type, Cycle and
		/// intraday time frame items.
		/// </summary>
		private void ChartForm_Load(object sender, System.EventArgs e)
		{
			AdjustPosition();
			MenuItem mi = ChartControl.GetViewMenu();
			mi.MergeType = MenuMerge.Add;
			mi.MergeOrder = 100;
			mmChart.MenuItems.Add(mi);

			MenuItem miChart = ChartControl.GetChartMenu(true,false,true,true);
			MenuItem miRenderType = new MenuItem("Render Type",GetRenderTypeMenus(new EventHandler(OnRenderTypeChanged)));
			miChart.MenuItems.Add(miRenderType);
			miChart.MenuItems.Add(GetCycleMenu(new EventHandler(OnCycleChanged)));
			this.miIntradayTime.Click += new EventHandler(OnIntradayTimeChanged);
			
			miChart.MenuItems.Add(miIntradayTime);
			mmChart.MenuItems.Add(miChart);
		}
		/// <summary>
		/// Linear reverse lookup from cycle code to display name; returns an empty string when the
		/// code is not listed.
		/// </summary>
		public static string LookupCycleName(string Value)
		{
			foreach(string name in nvcCycle.Keys)
				if(nvcCycle[name] == Value)
					return name;
			return "";
		}
		/// <summary>
		/// Enum.Parse throws ArgumentException for a name that is not a StockRenderType.
		/// </summary>
		public static Easychart.Finance.StockRenderType GetRenderType(string RenderTypeText)
		{
			return (StockRenderType)Enum.Parse(typeof(StockRenderType),RenderTypeText);

		}
		void OnRenderTypeChanged(object sender,EventArgs e)=>this.ChartControl.StockRenderType = GetRenderType((sender as MenuItem).Text);
		public static  Easychart.Finance.DataCycle GetCycle(string CycleText)
		{
			return DataCycle.Parse(nvcCycle[CycleText]);
		}
		/// <summary>
		/// Shared by all chart forms and empty until GetCycleMenus first runs.
		/// </summary>
		private static NameValueCollection nvcCycle = new NameValueCollection();
		void OnCycleChanged(object sender,EventArgs e)=>this.ChartControl.CurrentDataCycle = GetCycle((sender as MenuItem).Text);
		void OnIntradayTimeChanged(object sender,EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			// A merged menu may hand on a copy of the item: the chart's own item keeps the state.
			this.miIntradayTime.Checked = mi.Checked = !mi.Checked;
			// The cycle is unchanged, but its settings are reapplied so the new check state takes
			// effect at once; the drawn objects are saved before they are loaded again.
			ChartControl_BeforeCycleChange(this,null);
			ChartControl_AfterCycleChange(this,null);
		}

		/// <summary>
		/// Each applied skin gets ASX axis formats, matching the ASXE intraday info set in
		/// InitChart.
		/// </summary>
		private void ChartControl_BeforeApplySkin(object sender, Easychart.Finance.FormulaSkin fs)=>fs.AllXFormats = Easychart.Finance.XFormatCollection.AsxFormat;

		/// <summary>
		/// Lets the main form track which chart child is active.
		/// </summary>
		private void ChartForm_Activated(object sender, System.EventArgs e)=> (this.MdiParent as MainForm).ChildActive(this);

		/// <summary>
		/// For intraday data from QuaroVelIntraDataManager the range is set to whole days. The int
		/// cast drops the time fraction, so a first date of 45000.4 starts at midnight of day
		/// 45000, and a last date of 45002.7 ends at 23:59:59 of day 45002.
		/// </summary>
		private void ChartControl_AfterBindData(object sender, Easychart.Finance.Win.BindDataEventArgs e)
		{
			if(e.cdp != null)
				if(e.dmb is QuaroVelIntraDataManager)
				{
					double[] dates = e.cdp["DATE"];
					if(dates != null)
						if(dates.Length>0)
						{
							this.ChartControl.StartTime = DateTime.FromOADate((int)dates[0]);
							this.ChartControl.EndTime = DateTime.FromOADate((int)dates[dates.Length-1]).AddDays(1).AddSeconds(-1);
						}
				}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Wired to the hidden top panel's Paint event in InitializeComponent; it takes no action.
		/// </summary>
		private void pnTop_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		private void sizeToolControl1_Load(object sender, System.EventArgs e)
		{
		}

		private void ChartControl_Load(object sender, System.EventArgs e)
		{
		}

		private void ChartControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
		}
	}
}
