using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Easychart.Finance;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SolnoRex.Tests
{
	/// <summary>
	/// Runs the tests' window work on one thread, as the program's own UI thread, and answers the
	/// modal dialogs the program opens.
	/// </summary>
	static class Ui
	{
		static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
		static readonly List<KeyValuePair<string, Func<Form, DialogResult>>> Answers = new List<KeyValuePair<string, Func<Form, DialogResult>>>();
		public static readonly List<string> Dialogs = new List<string>();

		static Ui()
		{
			Thread t = new Thread(() =>
			{
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
				timer.Tick += (s, e) => AnswerDialog();
				timer.Start();
				foreach (Action a in Work.GetConsumingEnumerable())
					a();
			});
			t.IsBackground = true;
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
		}

		/// <summary>
		/// Runs the test body on the UI thread in a clean program folder.
		/// </summary>
		public static void Run(Action Body)
		{
			Exception error = null;
			using (ManualResetEvent done = new ManualResetEvent(false))
			{
				Work.Add(() =>
				{
					try
					{
						Clean();
						Body();
					}
					catch (Exception e)
					{
						error = e;
					}
					finally
					{
						foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
							f.Dispose();
						Answers.Clear();
						done.Set();
					}
				});
				done.WaitOne();
			}
			if (error != null)
				throw new Exception(error.Message, error);
		}

		static void Clean()
		{
			Dialogs.Clear();
			foreach (string d in new[] { "nqdata", "Config", "Other" })
				if (Directory.Exists(FormulaHelper.Root + d))
					Directory.Delete(FormulaHelper.Root + d, true);
			File.Delete(Application.ExecutablePath + ".dat");
		}

		/// <summary>
		/// The next modal dialog of that type is answered so; one no answer is given for is cancelled.
		/// </summary>
		public static void Answer(string Type, Func<Form, DialogResult> Answer) => Answers.Add(new KeyValuePair<string, Func<Form, DialogResult>>(Type, Answer));
		public static void Answer(string Type, DialogResult Result) => Answer(Type, f => Result);

		static void AnswerDialog()
		{
			Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
			if (f == null || f.DialogResult != DialogResult.None)
				return;
			Dialogs.Add(f.GetType().Name);
			DialogResult result = DialogResult.Cancel;
			int i = Answers.FindIndex(a => a.Key == f.GetType().Name);
			if (i >= 0)
			{
				result = Answers[i].Value(f);
				Answers.RemoveAt(i);
			}
			f.DialogResult = result;
		}

		/// <summary>
		/// Pumps messages until the condition holds, for at most five seconds.
		/// </summary>
		public static void PumpUntil(Func<bool> Condition)
		{
			for (DateTime end = DateTime.Now.AddSeconds(5); !Condition() && DateTime.Now < end;)
				Pump(50);
		}

		public static void Pump(int Milliseconds = 200)
		{
			DateTime end = DateTime.Now.AddMilliseconds(Milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public static MainForm Start()
		{
			MainForm mf = new MainForm();
			mf.Show();
			Pump();
			return mf;
		}

		/// <summary>
		/// Writes a data file: a header, then one bar a day "high_volume_low_close_open_date".
		/// </summary>
		public static void WriteNqd(string Folder, string Symbol, string Header, params string[] Bars)
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(Path.Combine(Folder, Symbol + ".nqd"), Header + "\n" + string.Join("\n", Bars) + "\n");
		}
		public static string Historical => FormulaHelper.Root + "nqdata/Historical";

		public static ChartForm Open(MainForm mf, string Text)
		{
			mf.tbSymbol.Text = Text;
			Call(mf.tbSymbol, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Pump();
			return mf.ActiveMdiChild as ChartForm;
		}

		public static object Call(object Target, string Method, params object[] Args) =>
			Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Target, Args);
		public static T Field<T>(object Target, string Name) =>
			(T)Target.GetType().GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Target);

		/// <summary>
		/// Clicks a menu item of the menu the window shows (merged with the active chart's, whose
		/// items are copies), found by its path of texts, '&' left out.
		/// </summary>
		public static void Click(Form Window, params string[] Path)
		{
			Menu Menu = Window.ActiveMdiChild?.MergedMenu ?? Window.Menu;
			foreach (string text in Path)
				Menu = Menu.MenuItems.Cast<MenuItem>().First(m => m.Text.Replace("&", "") == text);
			((MenuItem)Menu).PerformClick();
			Pump();
		}
	}
}
