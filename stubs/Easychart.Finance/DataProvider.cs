// Stand-in for the Easychart.Finance chart library (a third-party renderer and formula engine that no
// registry serves). It holds only the members Quarovel Charts calls; see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Easychart.Finance.DataProvider
{
	public interface IDataProvider
	{
		int Count { get; }
		double[] this[string Name] { get; }
		string GetStringData(string Name);
	}

	public class CommonDataProvider : IDataProvider
	{
		static readonly string[] Fields = { "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME", "DATE", "PRE" };
		readonly Dictionary<string, double[]> Data = new Dictionary<string, double[]>();
		readonly Dictionary<string, string> Strings = new Dictionary<string, string>();

		public CommonDataProvider(DataManagerBase DataManager)
		{
		}
		public static CommonDataProvider Empty => new CommonDataProvider(null);

		/// <summary>
		/// Values come in the order open, high, low, close, volume, date, pre.
		/// </summary>
		public void LoadBinary(double[][] Values)
		{
			for (int i = 0; i < Values.Length; i++)
				Data[Fields[i]] = Values[i];
		}
		public double[] this[string Name] => Data.TryGetValue(Name, out double[] Values) ? Values : new double[0];
		public int Count => this["DATE"].Length;
		public void SetStringData(string Name, string Value) => Strings[Name] = Value;
		public string GetStringData(string Name) => Strings.TryGetValue(Name, out string Value) ? Value : null;

		/// <summary>
		/// One bar per period of the cycle: the open of its first bar, the highest high, the lowest
		/// low, the close (and pre) of its last bar, the volume summed, the date of its first bar.
		/// </summary>
		internal CommonDataProvider Merge(DataCycle Cycle)
		{
			double[] Dates = this["DATE"];
			List<double[]> Bars = new List<double[]>();
			long Last = long.MinValue;
			for (int i = 0; i < Dates.Length; i++)
			{
				// In the order of Fields: open, high, low, close, volume, date, pre.
				double[] Bar = Fields.Select(f => this[f][i]).ToArray();
				long Period = Cycle.PeriodOf(DateTime.FromOADate(Dates[i]));
				if (Period != Last)
					Bars.Add(Bar);
				else
				{
					double[] Merged = Bars[Bars.Count - 1];
					Merged[1] = Math.Max(Merged[1], Bar[1]);
					Merged[2] = Math.Min(Merged[2], Bar[2]);
					Merged[3] = Bar[3];
					Merged[4] += Bar[4];
					Merged[6] = Bar[6];
				}
				Last = Period;
			}
			CommonDataProvider cdp = new CommonDataProvider(null);
			cdp.LoadBinary(Fields.Select((f, j) => Bars.Select(b => b[j]).ToArray()).ToArray());
			foreach (KeyValuePair<string, string> s in Strings)
				cdp.Strings[s.Key] = s.Value;
			return cdp;
		}
	}

	public abstract class DataManagerBase
	{
		public abstract IDataProvider GetData(string Code, int Count);
		public virtual void SaveData(string Symbol, IDataProvider idp, Stream OutStream, DateTime Start, DateTime End, bool Intraday)
		{
			throw new NotSupportedException(GetType().Name + " does not save data.");
		}
		public void SaveData(string Symbol, IDataProvider idp, bool Intraday) => SaveData(Symbol, idp, null, DateTime.MinValue, DateTime.MaxValue, Intraday);
		public IDataProvider this[string Code, int Count] => GetData(Code, Count);
	}

	/// <summary>
	/// The quote service this manager downloads from can't be reached from here.
	/// </summary>
	public class YahooDataManager : DataManagerBase
	{
		public override IDataProvider GetData(string Code, int Count)
		{
			throw new WebException("The quote service for " + Code + " can't be reached.");
		}
	}
}
