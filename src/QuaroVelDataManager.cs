/*
 * Reads and writes per-symbol price-history text files in one folder for the charting library's
 * data manager. GetData builds the path with GetFileName, retries opening the file and passes the
 * reader to LoadNQD. LoadNQD parses each bar line into column arrays, then calls SetStockName on
 * the header line. SaveData writes the same underscore-separated field order that LoadNQD reads,
 * so the two must change together.
 */
using System;
using System.IO;
using Easychart.Finance.DataProvider;
using System.Collections;
using System.Threading;
using System.Globalization;

namespace SolnoRex
{
	public class QuaroVelDataManager: DataManagerBase
	{
		protected string FilePath;
		public QuaroVelDataManager(string FilePath)
			:base()
		{
			// Adds a trailing backslash so GetFileName can concatenate directly; for example,
			// "data" becomes "data\" and symbol ABC maps to "data\ABC.nqd".
			if (!FilePath.EndsWith("\\"))
				FilePath += "\\";
			this.FilePath = FilePath;
		}
		public virtual string GetFileName(string Symbol)
		{
			return FilePath + Symbol + ".nqd";
		}
		public bool SymbolExist(string Symbol)
		{
			return File.Exists(GetFileName(Symbol));
		}

		public virtual CommonDataProvider LoadNQD(StreamReader sr)
		{
			string sText = sr.ReadToEnd().Trim();
			string[] Lines = sText.Split('\n');
			ArrayList al = new ArrayList();
			// Starts at 1 because the first line is the header, which SetStockName handles.
			for (int i = 1; i < Lines.Length; i++)
				al.Add(Lines[i].Trim());

			int n = al.Count;
			double[] C = new double[n];
			double[] O = new double[n];
			double[] H = new double[n];
			double[] L = new double[n];
			double[] V = new double[n];
			double[] T = new double[n];
			double[] PRE = new double[n];
			DateTimeFormatInfo dtfi = DateTimeFormatInfo.InvariantInfo;
			NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
			for (int i = 0; i < n; i++)
			{
				string one = (string)al[i];
				// Each bar line holds high, volume, low, close, open and a yyyyMMdd date, in that
				// order; for 10.5_300_9.8_10.2_10.0_<date>, H is 10.5, V is 300, L is 9.8, C is
				// 10.2 and O is 10.0.
				string[] items = one.Split('_');
				H[i] = double.Parse(items[0], nfi);
				V[i] = double.Parse(items[1], nfi);
				L[i] = double.Parse(items[2], nfi);
				C[i] = double.Parse(items[3], nfi);
				O[i] = double.Parse(items[4], nfi);
				T[i] = DateTime.ParseExact(items[5], "yyyyMMdd", dtfi).ToOADate();
				PRE[i] = double.Parse(items[3], nfi);
			}
			CommonDataProvider cdp = new CommonDataProvider(this);
			cdp.LoadBinary(new double[][] { O, H, L, C, V, T, PRE });
			SetStockName(cdp, Lines);
			return cdp;
		}
		public void SetStockName(CommonDataProvider cdp, string[] ss)
		{
			if (ss.Length > 0)
			{
				// Code is the first underscore field, and Name is the remaining fields joined by
				// spaces, so X1_Foo_Bar gives Code X1 and Name "Foo Bar".
				string[] items = ss[0].Trim().Split('_');
				if (items.Length > 0)
					cdp.SetStringData("Code", items[0]);
				if (items.Length > 1)
					cdp.SetStringData("Name", string.Join(" ", items, 1, items.Length - 1));
			}
		}

		public override IDataProvider GetData(string Code, int Count)
		{
			string fn = GetFileName(Code);
			CommonDataProvider cdp = CommonDataProvider.Empty;
			// Makes up to five attempts and pauses 10 ms after a missing file or an IOException.
			// FileShare.ReadWrite lets the read go ahead while another process still holds the
			// file open for writing. If no attempt succeeds, the Empty provider is returned.
			for (int i = 0; i < 5; i++)
			{
				try
				{
					if (File.Exists(fn))
					{
						using (FileStream fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						using (StreamReader sr = new StreamReader(fs))
						{
							cdp = LoadNQD(sr);
							break;
						}
					}
					Thread.Sleep(10);
				}
				catch (IOException)
				{
					Thread.Sleep(10);
				}
			}
			// Replaces any code read from the header with the requested one.
			cdp.SetStringData("Code", Code);

			return cdp;
		}

		public override void SaveData(string Symbol, IDataProvider idp, Stream OutStream, DateTime Start, DateTime End, bool Intraday)
		{
			if (!Directory.Exists(FilePath))
				Directory.CreateDirectory(FilePath);
			string fn = GetFileName(Symbol);
			int n = idp.Count;
			double[] T = idp["DATE"];
			double[] O = idp["OPEN"];
			double[] H = idp["HIGH"];
			double[] L = idp["LOW"];
			double[] C = idp["CLOSE"];
			double[] V = idp["VOLUME"];
			NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
			DateTimeFormatInfo dtfi = DateTimeFormatInfo.InvariantInfo;
			using (StreamWriter sw = new StreamWriter(fn, false))
			{
				sw.WriteLine(Symbol + " " + Symbol);
				for (int i = 0; i < n; i++)
				{
					sw.WriteLine(H[i].ToString("f2", nfi) + "_" + V[i].ToString("f2", nfi)+"_"
						+ L[i].ToString("f2", nfi) + "_" + C[i].ToString("f2", nfi) + "_" + O[i].ToString("f2", nfi)
						+"_" + DateTime.FromOADate(T[i]).ToString(Intraday ? "yyyyMMddHHmmss" : "yyyyMMdd", dtfi));
				}
			}
		}
	}
}
