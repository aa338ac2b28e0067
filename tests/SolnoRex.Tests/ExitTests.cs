using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Easychart.Finance;
using Xunit;

namespace SolnoRex.Tests
{
	public class ExitTests
	{
		[Fact]
		public void ExitSaveAllSavesTheChartAndTheNextStartReopensIt()
		{
			Ui.Run(() =>
			{
				MainForm mf = Ui.Start();
				Ui.WriteNqd(Ui.Historical, "BHP", "BHP_BHP", "46.50_1000_45.50_46.00_45.90_20240102");
				ChartForm opened = Ui.Open(mf, "BHP");
				Ui.Field<ComboBox>(mf, "cbCycle").SelectedItem = "Weekly";
				// Partly outside the window: the window shows its scroll bars.
				opened.WindowState = FormWindowState.Normal;
				opened.Location = new Point(600, 300);
				Ui.Pump();

				Ui.Click(mf, "File", "Exit Save All");

				Assert.True(File.Exists(FormulaHelper.Root + "Config/BHP_WEEK1.dat"));
				Assert.StartsWith("BHP_Normal_WEEK1_600, 300_", new Config().Read("Window0"));
				ChartForm cf = (ChartForm)Ui.Start().MdiChildren.Single();
				Assert.Equal("BHP", cf.ChartControl.Symbol);
				Assert.Equal("WEEK1", cf.ChartControl.CurrentDataCycle.ToString());
			});
		}
	}
}
