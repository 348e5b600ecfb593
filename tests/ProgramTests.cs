using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AM_Registra_Impronte.Tests
{
	/// <summary>
	/// The program from its start against the reader's and the machines' stand-ins. The reader's
	/// port stays open once a test opened it, so these run in the order of their names.
	/// </summary>
	[TestCaseOrderer("AM_Registra_Impronte.Tests.ByName", "AM_Registra_Impronte.Tests")]
	public class ProgramTests : IClassFixture<Distributori>
	{
		private readonly Distributori distributori;
		private readonly string finger = Path.GetFullPath("dito.bmp");
		private readonly byte[] image = Enumerable.Range(0, 3000).Select(i => (byte)(i * i % 251)).ToArray();

		public ProgramTests(Distributori distributori)
		{
			this.distributori = distributori;
			MainForm.findList = null;
			EnrollForm.performClick = true;
			TGUtils.AudioActive = true;
			TGUtils.BorsellinoActive = false;
			Driver.Setting("COM", "1");
			Driver.Setting("DiscoveryAddress", "127.0.0.1");
			File.WriteAllBytes(finger, image);
			Environment.SetEnvironmentVariable("SFM_SDK_FINGER", finger);
			foreach (string png in new[] { "audio.png", "noaudio.png", "ok.png", "cancel.png" })
				new Bitmap(1, 1).Save(png);
		}

		/// <summary>
		/// Clicks the named controls of the form, one after the other.
		/// </summary>
		static void Press(Form f, params string[] names)
		{
			foreach (string name in names)
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f.Controls[name], new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// Answers the message boxes with OK, or with Yes when it is the given text.
		/// </summary>
		static bool Answer(Form f, string text, string yes = "Sei sicuro di voler uscire?")
		{
			if (f.GetType().Assembly != typeof(MainForm).Assembly)
				f.DialogResult = text == yes ? DialogResult.Yes : DialogResult.OK;
			return true;
		}

		[Fact]
		public void A1_WithoutInitDevice_TheReaderIsNotConfigured()
		{
			var seen = Driver.Run(new MainForm(), (f, text) => Answer(f, text));

			Assert.Contains("Lettore non configurato", seen);
			Assert.Null(MainForm.findList);
		}

		[Fact]
		public void A2_NoReaderOnThePort_ErrorAndTheProgramEnds()
		{
			Driver.Setting("COM", "0");

			var seen = Driver.Run(new InitDevice(), (f, text) => Answer(f, text));

			Assert.Contains("Impossibile aprire il lettore di impronte sulla porta COM0", seen);
			Assert.DoesNotContain("MainForm", seen);
		}

		[Fact]
		public void B_Start_ListsTheFirstThreeMachines_AudioToggle_ExitAfterConfirmation()
		{
			string[] labels = null;
			bool audioIcon = false;
			var seen = Driver.Run(new InitDevice(), (f, text) =>
			{
				if (text != "MainForm")
					return Answer(f, text);
				if (MainForm.findList == null)
					return false;
				labels = new[] { "label1", "label2", "label3" }.Select(l => f.Controls[l].Text).ToArray();
				Press(f, "pictureBox1");
				audioIcon = ((PictureBox)f.Controls["pictureBox1"]).Image == Driver.Field<Bitmap>(f, "noAudio");
				Press(f, "btnExit");
				return true;
			});

			Assert.Equal(new[] { "DA Matricola: 1001", "DA Matricola: 1002", "DA Matricola: 1003" }, labels);
			Assert.Equal(new[] { "1001", "1002", "1003" }, MainForm.findList.Select(d => d.Matricola));
			Assert.True(MainForm.findList[1].IsAndroid);
			Assert.False(TGUtils.AudioActive);
			Assert.True(audioIcon);
			Assert.Contains("Sei sicuro di voler uscire?", seen);
		}

		[Fact]
		public void C_NoMachineAnswers_TheProgramEnds()
		{
			Driver.Setting("DiscoveryAddress", "127.0.0.9");

			var seen = Driver.Run(new InitDevice(), (f, text) => Answer(f, text));

			Assert.Contains("Nessun distributore trovato", seen);
			Assert.Empty(MainForm.findList);
		}

		[Fact]
		public void D_Capture_NoFingerThenFinger_BackFromTheCodeWaitsForTheOperator()
		{
			Environment.SetEnvironmentVariable("SFM_SDK_FINGER", null);
			int enrollForms = 0;
			bool timedOut = false, secondWaits = false;
			var seen = Driver.Run(new InitDevice(), (f, text) =>
			{
				switch (text)
				{
					case "MainForm":
						if (MainForm.findList == null)
							return false;
						Press(f, "btnEnroll", "btnExit");
						return true;
					case "Timeout: nessun dito sul lettore":
						timedOut = true;
						return Answer(f, text);
					case "EnrollForm":
						if (!timedOut)
							return false;
						if (++enrollForms == 1)
						{
							Environment.SetEnvironmentVariable("SFM_SDK_FINGER", finger);
							Press(f, "button1");
							return true;
						}
						secondWaits = f.Visible && f.DialogResult == DialogResult.None;
						Press(f, "button2");
						return true;
					case "RichiediCodice":
						Press(f, "button2");
						return true;
				}
				return Answer(f, text);
			});

			Assert.True(timedOut);
			Assert.Equal(image, File.ReadAllBytes(TGUtils.LocalByteArrayFilePath));
			Assert.Equal(2, enrollForms);
			Assert.True(secondWaits);
			Assert.False(EnrollForm.performClick);
			Assert.Contains("Sei sicuro di voler uscire?", seen);
		}

		[Fact]
		public void E_Enrolment_WrongCodeThenRight_OnEachMachineFound()
		{
			bool[] icons = new bool[2];
			var seen = Driver.Run(new InitDevice(), (f, text) =>
			{
				switch (text)
				{
					case "MainForm":
						if (MainForm.findList == null)
							return false;
						Press(f, "btnEnroll");
						return true;
					case "RichiediCodice":
						f.Controls["boxCodice"].Text = "RSSMRA80A01H501X";
						icons[0] = ((PictureBox)f.Controls["pictureBox1"]).Image == Driver.Field<Bitmap>(f, "cancel");
						Press(f, "button1");
						f.Controls["boxCodice"].Text = "rssmra80a01h501u";
						icons[1] = ((PictureBox)f.Controls["pictureBox1"]).Image == Driver.Field<Bitmap>(f, "ok");
						Press(f, "button1");
						return true;
				}
				return Answer(f, text);
			});

			Assert.Equal(new[] { true, true }, icons);
			Assert.Contains("Codice Fiscale errato o non valido", seen);
			Assert.Contains("Vuoi abilitare il borsellino?", seen);
			Assert.Equal(3, seen.Count(s => s.StartsWith("Impronta Registrata - ID: 1 Q: ") && s.EndsWith(" Ripetitività Data Nascita: 0")));
			foreach (string da in new[] { "1001", "1002", "1003" })
			{
				Assert.Contains("DA " + da + ": RECFINGER codice xxxxxx80A01xxxxx borsellino 0 -> 0", distributori.Output);
				Assert.Equal(image, File.ReadAllBytes(Path.Combine(distributori.Root, da, "FingerDesk.bmp")));
			}
			Assert.DoesNotContain("DA 1004", distributori.Output);
		}

		[Fact]
		public void F_SameFingerAgain_ByBirthDate_WalletOn_IsAlreadyPresent()
		{
			var seen = Driver.Run(new InitDevice(), (f, text) =>
			{
				switch (text)
				{
					case "MainForm":
						if (MainForm.findList == null)
							return false;
						Press(f, "pictureBox2", "btnEnroll");
						return true;
					case "RichiediCodice":
						((RadioButton)f.Controls["radioButton2"]).Checked = true;
						DateTimePicker data = (DateTimePicker)f.Controls["boxData"];
						data.Value = DateTime.Today.AddYears(-18).AddDays(1);
						Press(f, "button1");
						data.Value = new DateTime(1980, 1, 1);
						Press(f, "button1");
						return true;
				}
				return Answer(f, text);
			});

			Assert.Contains("E' stata inserita la data di nascita di un minorenne", seen);
			Assert.DoesNotContain("Vuoi abilitare il borsellino?", seen);
			Assert.Equal(3, seen.Count(s => s == "L'impronta è già presente sul distributore"));
			foreach (string da in new[] { "1001", "1002", "1003" })
				Assert.Contains("DA " + da + ": RECFINGER codice xxxxxx80A01xxxxx borsellino 1 -> -115", distributori.Output);
		}

		[Fact]
		public void G_SecondMachineNeverAnswers_IsNotReportedAsEnrolled()
		{
			// The search reaches this test, which lists the stand-in's 1001 and a machine 1009
			// whose FTP works and whose reader never answers.
			Driver.Setting("DiscoveryAddress", "127.0.0.6");
			string root = Directory.CreateDirectory(Path.Combine(distributori.Root, "1009")).FullName;
			Process ftp = Process.Start("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.6 -p 21 -w -u distributore -P impronte -d " + root);
			UdpClient muto = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.6"), 51240));
			new Thread(() =>
			{
				IPEndPoint program = new IPEndPoint(IPAddress.Any, 0);
				muto.Receive(ref program);
				using (UdpClient da1001 = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0)))
					da1001.Send(Encoding.ASCII.GetBytes("AMDISCOVER;1001;6.0"), 19, program);
				muto.Send(Encoding.ASCII.GetBytes("AMDISCOVER;1009;6.0"), 19, program);
			}) { IsBackground = true }.Start();
			File.WriteAllBytes(finger, image.Reverse().ToArray());

			var seen = Driver.Run(new InitDevice(), (f, text) =>
			{
				switch (text)
				{
					case "MainForm":
						if (MainForm.findList == null)
							return false;
						Press(f, "btnEnroll");
						return true;
					case "RichiediCodice":
						f.Controls["boxCodice"].Text = "RSSMRA80A01H501U";
						Press(f, "button1");
						return true;
				}
				return Answer(f, text);
			});
			ftp.Kill();
			muto.Close();

			Assert.Equal(new[] { "1001", "1009" }, MainForm.findList.Select(d => d.Matricola));
			Assert.Single(seen, s => s.StartsWith("Impronta Registrata - ID: 2 "));
			Assert.Contains("Il DA non è riuscito a registrare l'impronta", seen);
			Assert.Equal(image.Reverse(), File.ReadAllBytes(Path.Combine(root, "FingerDesk.bmp")));
		}
	}
}
