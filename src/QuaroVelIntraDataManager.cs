/*
 * Loads intraday versions of the same files. It reuses the base path handling, the GetData retry
 * loop and SetStockName; only the timestamp pattern parsed from each bar line differs.
 */
using System;
using System.IO;
using Easychart.Finance.DataProvider;
using System.Collections;
using System.Globalization;

namespace SolnoRex
{
	public class QuaroVelIntraDataManager : QuaroVelDataManager
	{
		public QuaroVelIntraDataManager(string FilePath)
			: base(FilePath)
		{
		}
		/// <summary>
		/// Returns the same path as the base implementation.
		/// </summary>
		public override string GetFileName(string Symbol)
		{
			return FilePath + Symbol + ".nqd";
		}
		public override CommonDataProvider LoadNQD(StreamReader sr)
		{
			string sText = sr.ReadToEnd().Trim();
			string[] Lines = sText.Split('\n');
			ArrayList al = new ArrayList();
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
				string[] items = one.Split('_');
				H[i] = double.Parse(items[0], nfi);
				V[i] = double.Parse(items[1], nfi);
				L[i] = double.Parse(items[2], nfi);
				C[i] = double.Parse(items[3], nfi);
				O[i] = double.Parse(items[4], nfi);
				// Timestamps include the time of day as yyyyMMddHHmmss, the format SaveData writes
				// when Intraday is true. A daily yyyyMMdd value makes ParseExact throw a
				// FormatException.
				T[i] = DateTime.ParseExact(items[5], "yyyyMMddHHmmss", dtfi).ToOADate();
				PRE[i] = double.Parse(items[3], nfi);
			}
			CommonDataProvider cdp = new CommonDataProvider(this);
			cdp.LoadBinary(new double[][] { O, H, L, C, V, T, PRE });
			SetStockName(cdp, Lines);
			return cdp;
		}
	}
}
