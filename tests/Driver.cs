using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AM_Registra_Impronte.Tests
{
	/// <summary>
	/// Plays the operator: runs a form as the program's main form and hands each form the program
	/// shows (message boxes as their text, the others as their Name) to answer, until it returns true.
	/// </summary>
	static class Driver
	{
		public static List<string> Run(Form main, Func<Form, string, bool> answer)
		{
			List<string> seen = new List<string>();
			HashSet<Form> busy = new HashSet<Form>();
			Stopwatch clock = Stopwatch.StartNew();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				if (clock.Elapsed > TimeSpan.FromSeconds(60))
				{
					Console.WriteLine("The program is stuck on: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(Text)));
					Environment.Exit(1);
				}
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (!f.Visible || !busy.Add(f))
						continue;
					string text = Text(f);
					f.BeginInvoke((MethodInvoker)delegate
					{
						int at = seen.Count;
						seen.Add(text);
						if (!answer(f, text))
						{
							seen.RemoveAt(at);
							busy.Remove(f);
						}
					});
				}
			};
			timer.Start();
			Application.Run(main);
			timer.Dispose();
			return seen;
		}

		public static string Text(Form f)
		{
			FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return text != null ? (string)text.GetValue(f) : f.Name;
		}

		public static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>
		/// Changes a setting of the test's App.config for this run, in the configuration that
		/// Mono keeps once read.
		/// </summary>
		public static void Setting(string key, string value)
		{
			ConfigurationManager.GetSection("appSettings");
			object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Field<Configuration>(system, "cfg").AppSettings.Settings[key].Value = value;
		}

		public static string Stubs([CallerFilePath] string here = "")
		{
			return Path.Combine(Path.GetDirectoryName(here), "..", "stubs");
		}
	}

	/// <summary>
	/// stubs/distributore.py playing four machines, the second an Android one.
	/// </summary>
	public class Distributori : IDisposable
	{
		public readonly string Root = Path.Combine(Path.GetTempPath(), "distributori-" + Guid.NewGuid().ToString("N"));
		private readonly Process process;
		private readonly StringBuilder output = new StringBuilder();

		public Distributori()
		{
			ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-u " + Path.Combine(Driver.Stubs(), "distributore.py") + " --root " + Root
				+ " 1001,127.0.0.2,windows 1002,127.0.0.3,android 1003,127.0.0.4,windows 1004,127.0.0.5,windows");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			process = Process.Start(start);
			// Its first line tells that every socket is bound.
			output.AppendLine(process.StandardOutput.ReadLine());
			new System.Threading.Thread(() =>
			{
				string line;
				while ((line = process.StandardOutput.ReadLine()) != null)
					lock (output) output.AppendLine(line);
			}) { IsBackground = true }.Start();
		}

		public string Output
		{
			get { lock (output) return output.ToString(); }
		}

		public void Dispose()
		{
			process.Kill();
		}
	}

	public class ByName : ITestCaseOrderer
	{
		public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
		{
			return testCases.OrderBy(t => t.TestMethod.Method.Name);
		}
	}
}
