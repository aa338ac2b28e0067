// Stand-in for the Easychart.Finance chart library (a third-party renderer and formula engine that no
// registry serves). It holds only the members Quarovel Charts calls; see README.md.
using System;
using System.IO;
using System.Reflection;
using Easychart.Finance.DataProvider;

namespace Easychart.Finance
{
	// The order matters: every base before Day is an intraday cycle.
	public enum CycleBase { Minute, Hour, Day, Week, Month, Quarter, Year }
	public enum StockRenderType { Bar, CandleStick, Line }
	public enum StickRenderType { CandleStick }
	public enum ChartDragMode { StockDataScroll }
	public enum LatestValueType { Mid }

	public class DataCycle
	{
		public CycleBase CycleBase;
		public int Repeat;

		/// <summary>
		/// "DAY1" is a cycle base followed by how many of it make one bar.
		/// </summary>
		public static DataCycle Parse(string Text)
		{
			int i = Text.IndexOfAny("0123456789".ToCharArray());
			if (i <= 0)
				throw new FormatException("Not a data cycle: " + Text);
			return new DataCycle { CycleBase = (CycleBase)Enum.Parse(typeof(CycleBase), Text.Substring(0, i), true), Repeat = int.Parse(Text.Substring(i)) };
		}
		public override string ToString() => CycleBase.ToString().ToUpperInvariant() + Repeat;

		/// <summary>
		/// The period of this cycle a time falls in: minutes and hours count from midnight, days
		/// and weeks from Monday 1 January of year 1, months, quarters and years by the calendar.
		/// </summary>
		internal long PeriodOf(DateTime Time)
		{
			int Minutes = (int)Time.TimeOfDay.TotalMinutes, Days = (Time.Date - DateTime.MinValue).Days, Months = (Time.Year - 1) * 12 + Time.Month - 1;
			switch (CycleBase)
			{
				case CycleBase.Minute: return Days * 1440L + Minutes / Repeat;
				case CycleBase.Hour: return Days * 1440L + Minutes / (60 * Repeat);
				case CycleBase.Day: return Days / Repeat;
				case CycleBase.Week: return Days / (7 * Repeat);
				case CycleBase.Month: return Months / Repeat;
				case CycleBase.Quarter: return Months / (3 * Repeat);
				default: return Months / (12 * Repeat);
			}
		}
	}

	public class FormulaHelper
	{
		/// <summary>
		/// The program's folder, ending in a separator.
		/// </summary>
		public static string Root => AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

		// The drawing-object store belongs to the object editor, which this stand-in does not have.
		public static void CreateObjectRoot()
		{
		}
	}

	/// <summary>
	/// A formula by name. The stand-in has no formula engine, so any name is a formula.
	/// </summary>
	public class FormulaBase
	{
		string Name;
		public string FullName => "FML." + Name;
		public static FormulaBase GetFormulaByName(string Name) => new FormulaBase { Name = Name };
		public override string ToString() => Name;
	}

	public class PluginManager
	{
		/// <summary>
		/// Loads every .dll in the folder, when the folder exists.
		/// </summary>
		public static void Load(string Folder)
		{
			if (Directory.Exists(Folder))
				foreach (string Dll in Directory.GetFiles(Folder, "*.dll"))
					Assembly.LoadFrom(Dll);
		}
	}

	public class ExchangeIntraday
	{
		public static readonly ExchangeIntraday ASXE = new ExchangeIntraday();
	}

	public class XFormatCollection
	{
		public static readonly XFormatCollection AsxFormat = new XFormatCollection();
	}

	public class FormulaSkin
	{
		public XFormatCollection AllXFormats;
	}

	public class ChartData
	{
		public IDataProvider DataProvider;
	}
}
