using System.Windows.Forms;
using Xunit;

namespace SolnoRex.Tests
{
	public class JobTests
	{
		[Fact]
		public void EnterInTheSymbolBoxOpensTheChartOfThatFile()
		{
			Ui.Run(() =>
			{
				MainForm mf = Ui.Start();
				Ui.WriteNqd(Ui.Historical, "BHP", "BHP_BHP_Group_Limited", "46.50_1000_45.50_46.00_45.90_20240102", "47.50_1200_46.50_47.00_46.10_20240103");

				ChartForm cf = Ui.Open(mf, "BHP");

				Assert.Equal(new[] { 46.0, 47.0 }, cf.ChartControl.Chart.DataProvider["CLOSE"]);
				Assert.Equal("BHP - Daily - BHP Group Limited", cf.Text);
			});
		}
	}
}
