/*
 * Checks pieces of the program in isolation: the config file parser, the daily and intraday .nqd
 * managers, the mapping of reserved names typed in the symbol box, and reopening chart windows
 * from the saved position file. Folder gives each data test an empty temporary directory, while
 * the window tests go through Ui.Run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Easychart.Finance;
using Easychart.Finance.DataProvider;
using Xunit;

namespace SolnoRex.Tests
{
	public class RuleTests
	{
		static string Folder(string Name)
		{
			// Any leftover from an earlier run is deleted. The trailing slash lets callers append
			// a file name directly.
			string folder = Path.Combine(Path.GetTempPath(), "SolnoRex.Tests", Name) + "/";
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			return folder;
		}

		[Fact]
		public void ConfigPassesOverABlankLineSplitsAtTheFirstEqualsAndSavesTheDefaultOfAnEmptyValue()
		{
			string file = Folder("Config") + "c.dat";
			// The input holds a value containing '=', an empty value "c=" and a blank line before
			// "d=4".
			File.WriteAllText(file, "a=1\nb=x=y\nc=\n\nd=4\n");
			Config c = new Config(file);

			Assert.Equal(1, c.Read("a", 0));
			Assert.Equal("x=y", c.Read("b"));
			Assert.Equal(4, c.Read("d", 7));
			// An empty value counts as missing, so the default is returned and Save then writes it
			// to the file.
			Assert.Equal("def", c.Read("c", "def"));
			c.Save();
			Assert.Contains("c=def", File.ReadAllLines(file));
		}

		[Fact]
		public void TheDataManagerKeepsTwoDecimalsAndTheFieldOrderAndReadsTheHeader()
		{
			string folder = Folder("Daily");
			QuaroVelDataManager dm = new QuaroVelDataManager(folder);
			CommonDataProvider saved = new CommonDataProvider(dm);
			// open, high, low, close, volume, date, pre
			saved.LoadBinary(new[] { new[] { 1.111 }, new[] { 2.226 }, new[] { 3.0 }, new[] { 4.0 }, new[] { 5.0 }, new[] { new DateTime(2024, 1, 2).ToOADate() }, new[] { 4.0 } });
			dm.SaveData("ABC", saved, false);

			IDataProvider loaded = dm.GetData("ABC", 100);
			// Prices are rounded to two places (1.111 to 1.11, 2.226 to 2.23) and come back in the
			// fields they were saved under.
			Assert.Equal("1.11 2.23 3 4 5", string.Join(" ", new[] { "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME" }.Select(f => loaded[f][0])));
			Assert.Equal(new DateTime(2024, 1, 2), DateTime.FromOADate(loaded["DATE"][0]));

			// An unknown symbol gives an empty provider that still carries the symbol as its Code,
			// with no exception.
			IDataProvider missing = dm.GetData("NONE", 100);
			Assert.Equal(0, missing.Count);
			Assert.Equal("NONE", missing.GetStringData("Code"));

			// A header with no bars loads zero bars, while LoadNQD still splits its code from its
			// name.
			File.WriteAllText(folder + "HDR.nqd", "600000_Some_Name\n");
			Assert.Equal(0, dm.GetData("HDR", 100).Count);
			CommonDataProvider named = dm.LoadNQD(new StreamReader(folder + "HDR.nqd"));
			Assert.Equal("600000 Some Name", named.GetStringData("Code") + " " + named.GetStringData("Name"));
		}

		[Fact]
		public void TheIntradayManagerSavesAndLoadsFourteenDigitStampsAndRefusesADailyDate()
		{
			string folder = Folder("Intraday");
			QuaroVelIntraDataManager dm = new QuaroVelIntraDataManager(folder);
			// Intraday stamps are fourteen digits, year to second, so this one reads as 9:30:00.
			File.WriteAllText(folder + "ABC.nqd", "ABC_Abc\n1_1_1_1_1_20240105093000\n");
			File.WriteAllText(folder + "DAY.nqd", "DAY_Day\n1_1_1_1_1_20240105\n");

			Assert.Equal(new DateTime(2024, 1, 5, 9, 30, 0), DateTime.FromOADate(dm.GetData("ABC", 100)["DATE"][0]));
			// An eight-digit daily date is rejected with a FormatException.
			Assert.Throws<FormatException>(() => dm.GetData("DAY", 100));

			// What it saves, it reads back with the time of day.
			dm.SaveData("SAV", dm.GetData("ABC", 100), true);
			Assert.Equal(new DateTime(2024, 1, 5, 9, 30, 0), DateTime.FromOADate(dm.GetData("SAV", 100)["DATE"][0]));
		}

		[Fact]
		public void TheSymbolBoxMapsPrnAndAuxToTheirFileNames()
		{
			Ui.Run(() =>
			{
				MainForm mf = Ui.Start();
				foreach (string symbol in new[] { "PRN", "AUX" })
				{
					mf.tbSymbol.Text = symbol;
					// PRN and AUX are reserved device names on Windows, so the symbol gets its
					// third letter appended, giving PRNN and AUXX.
					Assert.Equal(symbol + symbol[2], Ui.Call(mf, "get_CurrentSymbol"));
				}
			});
		}

		[Fact]
		public void LoadMdiPositionPassesOverAMalformedEntryAndOpensTheGoodOnes()
		{
			Ui.Run(() =>
			{
				Ui.WriteNqd(Ui.Historical, "BHP", "BHP_BHP", "1_1_1_1_1_20240102");
				// Each entry reads symbol, state, cycle, location and size. Window1 has an unknown
				// cycle and is skipped, and ANZ has no data file but still opens.
				File.WriteAllText(Application.ExecutablePath + ".dat", "WindowsCount=3\nWindow0=BHP_Normal_DAY1_10, 20_400, 300\nWindow1=BAD_Normal_NOCYCLE_0, 0_400, 300\nWindow2=ANZ_Normal_WEEK1_30, 40_400, 300\n");

				MainForm mf = Ui.Start();

				// The titles are sorted so the check does not depend on the order the windows open
				// in.
				Assert.Equal(new[] { "ANZ WEEK1", "BHP DAY1" }, mf.MdiChildren.Cast<ChartForm>().Select(cf => cf.ChartControl.Symbol + " " + cf.ChartControl.CurrentDataCycle).OrderBy(s => s));
				Assert.Equal(new Point(10, 20), mf.MdiChildren.Cast<ChartForm>().Single(cf => cf.ChartControl.Symbol == "BHP").Location);
			});
		}
	}
}
