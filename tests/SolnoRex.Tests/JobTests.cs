/*
 * Drives the main window end to end. Each test runs through Ui.Run on the shared UI thread, writes
 * .nqd files under FormulaHelper.Root and opens a chart by typing a symbol and pressing Enter. It
 * then works the combos, toolbar, menus and dialogs, and checks the chart control, its data
 * provider and the main config. Any dialog a step will show is answered through Ui.Answer before
 * that step, because the polling timer cancels modal forms it has no answer for.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Easychart.Finance;
using Easychart.Finance.Win;
using Xunit;

namespace SolnoRex.Tests
{
	public class JobTests
	{
		/// <summary>
		/// In Ui.WriteNqd's field order these bars close at 46.00 and 47.00 with volumes 1000 and
		/// 1200 on 2 and 3 January 2024, which the closes and the weekly sum of 2200 below rely on.
		/// </summary>
		const string Bar1 = "46.50_1000_45.50_46.00_45.90_20240102", Bar2 = "47.50_1200_46.50_47.00_46.10_20240103";

		/// <summary>
		/// The header splits at its first underscore into code "BHP" and a name whose remaining
		/// underscores become spaces, which gives the title "BHP Group Limited".
		/// </summary>
		static ChartForm OpenBhp(out MainForm mf)
		{
			mf = Ui.Start();
			Ui.WriteNqd(Ui.Historical, "BHP", "BHP_BHP_Group_Limited", Bar1, Bar2);
			return Ui.Open(mf, "BHP");
		}

		[Fact]
		public void EnterInTheSymbolBoxOpensTheChartOfThatFile()
		{
			Ui.Run(() =>
			{
				ChartForm cf = OpenBhp(out MainForm mf);

				Assert.Equal(new[] { 46.0, 47.0 }, cf.ChartControl.Chart.DataProvider["CLOSE"]);
				Assert.Equal("BHP - Daily - BHP Group Limited", cf.Text);
			});
		}

		[Fact]
		public void AnIntradayCycleReadsTheNewestIntradayFolderAndBackToDailyReadsHistorical()
		{
			Ui.Run(() =>
			{
				string intraday = FormulaHelper.Root + "nqdata/IntraDay/";
				// There are two dated intraday folders, and only the later one, 20240105 with
				// closes 2 and 3, is expected to be read.
				Ui.WriteNqd(intraday + "20240104", "BHP", "BHP_BHP", "1_1_1_1.00_1_20240104100000");
				Ui.WriteNqd(intraday + "20240105", "BHP", "BHP_BHP", "1_1_1_2.00_1_20240105100000", "1_1_1_3.00_1_20240105160000");
				ChartForm cf = OpenBhp(out MainForm mf);
				ComboBox cbCycle = Ui.Field<ComboBox>(mf, "cbCycle");

				cbCycle.SelectedItem = "5 Minutes";
				Assert.Equal(new[] { 2.0, 3.0 }, cf.ChartControl.Chart.DataProvider["CLOSE"]);
				// The time frame spans the whole newest day, from midnight to 23:59:59.
				Assert.Equal(new DateTime(2024, 1, 5), cf.ChartControl.StartTime);
				Assert.Equal(new DateTime(2024, 1, 5, 23, 59, 59), cf.ChartControl.EndTime);
				Ui.Click(mf, "Chart", "Intraday Fixed Time Frame");
				Assert.True(cf.ChartControl.FixedTime);

				cbCycle.SelectedItem = "Daily";
				Assert.Equal(new[] { 46.0, 47.0 }, cf.ChartControl.Chart.DataProvider["CLOSE"]);
				Assert.Equal("BHP - Daily - BHP Group Limited", cf.Text);

				// Both days lie in one week: one bar, closing at its last day's close.
				cbCycle.SelectedItem = "Weekly";
				Assert.Equal(new[] { 47.0 }, cf.ChartControl.Chart.DataProvider["CLOSE"]);
				// The week's volume is the sum of its days, 1000 + 1200.
				Assert.Equal(new[] { 2200.0 }, cf.ChartControl.Chart.DataProvider["VOLUME"]);
			});
		}

		[Fact]
		public void TheRenderTypeComboChangesTheChart()
		{
			Ui.Run(() =>
			{
				ChartForm cf = OpenBhp(out MainForm mf);

				Ui.Field<ComboBox>(mf, "cbRenderType").SelectedItem = "Line";

				Assert.Equal(StockRenderType.Line, cf.ChartControl.StockRenderType);
			});
		}

		static void ClickToolBar(MainForm mf, string Button)
		{
			// The button click goes through the toolbar's OnButtonClick by reflection, and the
			// pump then lets the messages this raises reach the chart.
			Ui.Call(Ui.Field<ToolBar>(mf, "ToolBar"), "OnButtonClick", new ToolBarButtonClickEventArgs(Ui.Field<ToolBarButton>(mf, Button)));
			Ui.Pump();
		}

		[Fact]
		public void TheToolbarTogglesReachTheChartsAndTheMainConfig()
		{
			Ui.Run(() =>
			{
				ChartForm cf = OpenBhp(out MainForm mf);

				// Each button is clicked once, so the asserted states are the opposite of the
				// defaults.
				foreach (string button in new[] { "tbbStatistic", "tbbShowCross", "tbbHideGrid", "tbbShowObjectTool" })
					ClickToolBar(mf, button);

				Assert.False(cf.ChartControl.ShowStatistic);
				Assert.False(cf.ChartControl.ShowCrossCursor);
				Assert.Equal(ShowLineMode.Hidden, cf.ChartControl.ShowVerticalGrid);
				Assert.True(mf.ToolVisible);
				Config c = Ui.Field<Config>(mf, "C");
				// The toggles are written to the main config as well as applied to the open chart.
				Assert.Equal("False;False;True", c.Read("ChartControl.ShowStatistic") + ";" + c.Read("ChartControl.ShowCrossCursor") + ";" + c.Read("ChartControl.HideGrid"));
			});
		}

		[Fact]
		public void AFavouriteFormulaIsAddedAndClearResetsTheFormulas()
		{
			Ui.Run(() =>
			{
				ChartForm cf = OpenBhp(out MainForm mf);
				Menu.MenuItemCollection favourites = Ui.Field<ContextMenu>(mf, "cmAddFormula").MenuItems;

				favourites.Cast<MenuItem>().First(m => m.Text == "RSI").PerformClick();
				// "more formulas" opens an InputBox, and this answer types MACD into its only text
				// box before confirming.
				Ui.Answer("InputBox", f => { f.Controls.OfType<TextBox>().Single().Text = "MACD"; return DialogResult.OK; });
				favourites.Cast<MenuItem>().First(m => m.Text == "more formulas").PerformClick();
				Assert.Equal("MAIN;VOLMA;RSI;MACD", cf.ChartControl.DefaultFormulas);

				// Clear asks for confirmation. Without this Yes the unanswered box is cancelled
				// and the formulas stay.
				Ui.Answer("MessageBoxForm", DialogResult.Yes);
				ClickToolBar(mf, "tbbClear");
				Assert.Equal("MAIN;VOLMA", cf.ChartControl.DefaultFormulas);
			});
		}

		[Fact]
		public void ADataFileRewrittenOnDiskIsReadAgain()
		{
			Ui.Run(() =>
			{
				ChartForm cf = OpenBhp(out MainForm mf);
				int thread = 0;
				// The thread is recorded so the test can check that the title change raised by the
				// file reload reaches the form on the UI thread.
				cf.TextChanged += (s, e) => thread = Environment.CurrentManagedThreadId;

				Ui.WriteNqd(Ui.Historical, "BHP", "BHP_New_Name", Bar1, Bar2, "48.50_1300_47.50_48.00_47.10_20240104");
				// The reload is not immediate, so messages are pumped for up to five seconds until
				// the new header name shows.
				Ui.PumpUntil(() => cf.Text.EndsWith("New Name"));

				Assert.Equal("BHP - Daily - New Name", cf.Text);
				Assert.Equal(Environment.CurrentManagedThreadId, thread);
				Assert.Equal(3, cf.ChartControl.Chart.DataProvider.Count);
			});
		}

		[Fact]
		public void SetHistoricalDataFolderPointsTheChartAtTheNewFolder()
		{
			Ui.Run(() =>
			{
				ChartForm cf = OpenBhp(out MainForm mf);
				string other = FormulaHelper.Root + "Other";
				Ui.WriteNqd(other, "BHP", "BHP_Other", Bar1);

				// The folder browser's path is set before the dialog is confirmed, so the command
				// reads the Other folder and its single bar.
				Ui.Answer("DialogForm", f => { Ui.Field<FolderBrowserDialog>(mf, "fbdData").SelectedPath = other; return DialogResult.OK; });
				Ui.Click(mf, "File", "Set Historical Data Folder");

				Assert.Equal(1, cf.ChartControl.Chart.DataProvider.Count);
			});
		}

		[Fact]
		public void WithNoServerTheCheckEndsInDemonstrationModeWhereOtherSymbolsOpenNothing()
		{
			Ui.Run(() =>
			{
				MainForm mf = Ui.Start();
				Ui.WriteNqd(Ui.Historical, "XYZ", "XYZ_Xyz", Bar1);

				// With no server, two modal forms appear in order. Neither has an answer, so each
				// is cancelled.
				Ui.PumpUntil(() => Ui.Dialogs.Count == 2);
				Assert.Equal(new[] { "FrmConnectionProb", "frmUnregistered_warning" }, Ui.Dialogs);
				Assert.True(mf.demo_mode);

				// XYZ has a data file and BHP-M has none, yet in demonstration mode both only show
				// the warning again, which makes 2 + 2 = 4 dialogs.
				foreach (string symbol in new[] { "XYZ", "BHP-M" })
				{
					Ui.Open(mf, symbol);
					Assert.Equal("frmUnregistered_warning", Ui.Dialogs.Last());
					Assert.Empty(mf.MdiChildren);
				}
				Assert.Equal(4, Ui.Dialogs.Count);
			});
		}
	}
}
