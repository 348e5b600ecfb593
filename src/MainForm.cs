/*
 * Configures the fingerprint reader and finds vending machines on the local network by UDP
 * broadcast, then lets the operator enroll a fingerprint and send it to each machine found. The
 * constructor starts a one-shot timer whose tick runs the reader setup and discovery, fills the
 * static findList and shows up to three serial numbers. The enroll button opens EnrollForm; on OK,
 * UploadFingerprint asks for a tax code or birth date, copies the fingerprint file to each machine
 * in findList, sends a UDP command and waits for its RECFINGER reply. The application exits once
 * every machine has been handled. The audio and wallet toggles flip global TGUtils flags that the
 * upload and audio calls read.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Configuration;

using System.Media;
using System.Drawing;

namespace AM_Registra_Impronte
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Filled by t_Tick and capped at three entries there; UploadFingerprint visits the
		/// machines in list order.
		/// </summary>
		public static List<DAFind> findList = null;
		/// <summary>
		/// Number of 100 ms polls for each machine's reply, so the wait is at most about 20
		/// seconds.
		/// </summary>
		private const int TIMEOUT = 200;
		
		/// <summary>
		/// Icon pairs for the two toggle picture boxes. They are loaded once by InitGr and stay
		/// null if either file of a pair is missing, which leaves that picture box blank.
		/// </summary>
		private Bitmap audio = null;
		private Bitmap noAudio = null;
		private Bitmap borsellino = null;
		private Bitmap noBorsellino = null;
		
		private System.Windows.Forms.Timer t = null;
		
		public MainForm()
		{

			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// Ticks only through the form's message loop, so the blocking setup in t_Tick runs
			// after the constructor has returned, not inside it.
			t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Enabled = true;
			t.Tick += new EventHandler(t_Tick);
		}
		
		private void t_Tick(object sender, EventArgs e)
		{
			// Disabled at once so the setup runs a single time.
			t.Enabled = false;
			
			TFingerPrintInterface fpi = new TFingerPrintInterface();
 			int retcode;
 			//Setta la seriale 
 			retcode = fpi.SetDefault();
 			
 
 			// A reader that fails to configure ends the application before any network traffic is
 			// sent.
 			if (retcode != 0)
 			{
 				MessageBox.Show("Lettore non configurato", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
 				return;
 			}
 
 			//Calibrazione
 			retcode = fpi.Calibrate();
 
 			// Calibration parameters are saved only when calibration returns 0; in either case
 			// execution goes on to discovery.
 			if (retcode == 0)
 			{
 				//Salvataggio parametri di calibrazione
 				retcode = fpi.Save();
 			}
			
			
			TGUtils.PlayAudio("EV_SEARCHDA.wav");
			
			findList = new List<DAFind>();
			
			// Local port 53000 is bound here and closed before UploadFingerprint binds the same
			// port again.
			UdpClient udpClient = new UdpClient(53000);
			IPEndPoint bcast = new IPEndPoint(IPAddress.Parse(ConfigurationManager.AppSettings["DiscoveryAddress"]), 51240);

			
             // The tick count appended to the probe makes each probe's text different.
             String txtToSend = "AMDISCOVER;" + DateTime.Now.Ticks.ToString();
             Byte[] data = Encoding.ASCII.GetBytes(txtToSend);
             
             int timeout = 0;

             udpClient.Send(data, data.Length, bcast);
			
             // The pre-increment gives 49 polls of 50 ms (timeout takes the values 1 to 49), so
             // replies are collected for about 2.5 seconds. Each poll reads at most one datagram.
             while ((++ timeout) < 50)
             {
             	Thread.Sleep(50);
             	if (udpClient.Available > 0)
             	{
	             	IPEndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
	             	byte[] response = udpClient.Receive(ref remoteEP);
	             	string responseText = Encoding.ASCII.GetString(response, 0, response.Length); 
					
	             	string[] responseSplit = responseText.Split(';');
	             	
	             	// A reply of the form "AMDISCOVER;a;b" is added with Android set to false.
	             	// Replies that match neither prefix are read and discarded.
	             	if (responseSplit.Length >= 3 && responseSplit[0] == "AMDISCOVER")
	             	{
	             		findList.Add(new DAFind(responseSplit[1], remoteEP.Address, responseSplit[2], false));
	             	}
	             	// Android machines reply with only two fields, so their third value is stored
	             	// as an empty string.
	             	if (responseSplit.Length >= 2 && responseSplit[0] == "AndAMDISCOVER")
	             	{
	             		findList.Add(new DAFind(responseSplit[1], remoteEP.Address, string.Empty, true));
	             	}
             	}
             }
             
             udpClient.Close();
             
             // This branch has no return, so InitGr and the file cleanup below still run after
             // Application.Exit is called.
             if (findList.Count == 0)
             {
				TGUtils.PlayAudio("EV_NESSUNOTROVATO.wav");
             	MessageBox.Show("Nessun distributore trovato", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
             }
             else if (findList.Count == 1)
             {
             	label3.Text = "DA Matricola: " + findList[0].Matricola;
             	label3.Update();
				TGUtils.PlayAudio("EV_TROVATO.wav");
             }
             else if (findList.Count == 2)
             {
             	label3.Text = "DA Matricola: " + findList[0].Matricola;
             	label3.Update();
             	label2.Text = "DA Matricola: " + findList[1].Matricola;
             	label2.Update();
				TGUtils.PlayAudio("EV_TROVATI.wav");
             }
             else if (findList.Count == 3)
             {
             	label3.Text = "DA Matricola: " + findList[0].Matricola;
             	label3.Update();
             	label2.Text = "DA Matricola: " + findList[1].Matricola;
             	label2.Update();
             	label1.Text = "DA Matricola: " + findList[2].Matricola;
             	label1.Update();
				TGUtils.PlayAudio("EV_TROVATI.wav");
             }
             else
             {
             	label1.Text = "DA Matricola: " + findList[0].Matricola;
             	label1.Update();
             	label2.Text = "DA Matricola: " + findList[1].Matricola;
             	label2.Update();
             	label3.Text = "DA Matricola: " + findList[2].Matricola;
             	label3.Update();
				TGUtils.PlayAudio("EV_TROVATI.wav");
             	
             	// Keeps only the first three machines. For example, with 5 found, RemoveRange(3,
             	// 2) leaves indexes 0 to 2, so only the listed machines receive the upload.
             	findList.RemoveRange(3, findList.Count - 3);
             }
             
             InitGr();
             
             // The upload later reads this path, so removing it here means any file found there
             // was written after discovery.
             if (File.Exists(TGUtils.LocalByteArrayFilePath))
             {
             	File.Delete(TGUtils.LocalByteArrayFilePath);
             }
		}
		
		
		/// <summary>
		/// Brings the screen back to its idle state. It is called after discovery, after an input
		/// error and after each machine's result.
		/// </summary>
		private void InitGr()
		{
			if (audio == null && File.Exists("audio.png") && File.Exists("noaudio.png"))
			{
				audio = new Bitmap("audio.png");
				noAudio = new Bitmap("noaudio.png");
			}
           
			if (borsellino == null && File.Exists("borsellino.png") && File.Exists("noborsellino.png"))
			{
				borsellino = new Bitmap("borsellino.png");
				noBorsellino = new Bitmap("noborsellino.png");
			}
			
			btnEnroll.Enabled = true;
			labelProg.Text = "";
			labelProg.BackColor = Color.White;
			labelProg.Update();			
			
			SetAudioImage();
			SetBorsellinoImage();
		}
		
		
		/// <summary>
		/// Only an OK result from EnrollForm leads to the upload. Any other result leaves the main
		/// screen unchanged.
		/// </summary>
		void BtnEnrollClick(object sender, EventArgs e)
		{
			EnrollForm ef = new EnrollForm();
			DialogResult res = ef.ShowDialog();
			if (res == DialogResult.OK)
			{
				UploadFingerprint();
			}
		}
		
		
		private void UploadFingerprint()
		{
			RichiediCodice rc = new RichiediCodice();
			string cf = rc.GetMaggioreEta();
			
			// The "Indietro" answer reopens enrollment by clicking the button again, which nests a
			// new BtnEnrollClick call inside this one.
			if (cf == "Indietro")
			{
				btnEnroll.PerformClick();
			}
			else
			{
				string ripetitivita = "";
				// isCodice and isData are static flags on RichiediCodice that tell how to read cf.
				// When neither is set, ripetitivita stays empty and the error branch below is
				// taken.
				if (RichiediCodice.isCodice == true)
				{
					ripetitivita = cf.ToUpper();
				}
				else if (RichiediCodice.isData == true)
				{
					bool result = true;
					try
					{
						// The parse uses the current culture and only checks that cf is a date.
						// The value is converted by GetCodiceFiscaleFromData.
						DateTime.Parse(cf);
					}
					catch
					{
						result = false;
					}
					
					if (result == true)
					{
						ripetitivita = TGUtils.GetCodiceFiscaleFromData(cf);
					}
					else
					{
						ripetitivita = "";
					}
				}
				else
				{
					ripetitivita = "";
				}
				
				bool cfIsValido = true;
				// Only a typed code is checked here; on the date path cfIsValido stays true and
				// only the empty check applies.
				if (RichiediCodice.isCodice == true)
				{
					cfIsValido = TGUtils.CheckCodiceFiscale(ripetitivita);
				}
				
				if (ripetitivita == string.Empty || cfIsValido == false)
				{
					labelProg.Text = "Codice Fiscale/Data di Nascita errati o non validi";
					labelProg.BackColor = Color.Red;
					labelProg.Update();
					MessageBox.Show("Codice Fiscale/Data di Nascita errati o non validi", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// InitGr already clears labelProg, so the lines after it repeat that reset.
					InitGr();
					labelProg.Text = "";
					labelProg.BackColor = Color.White;
					labelProg.Update();
				}
				else
				{
					int abilita_borsellino = 0;
					
					// When the wallet toggle is on, the wallet is enabled without asking;
					// otherwise the operator answers a yes/no prompt.
					if (TGUtils.BorsellinoActive == true)
					{
						abilita_borsellino = 1;
					}
					else
					{
						TGUtils.PlayAudio("EV_ABILITABORS.wav");
						DialogResult dr = MessageBox.Show("Vuoi abilitare il borsellino?", "Abilita borsellino", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (dr == DialogResult.Yes)
						{
							abilita_borsellino = 1;
						}
					}
					
					labelProg.Text = "Upload in corso...";
					labelProg.BackColor = Color.White;
					labelProg.Update();
					
					UdpClient udpClient = new UdpClient(53000);
					
					for (int i = 0; i < findList.Count; i++)
					{
						// Set for each machine. -1000 matches none of the codes below, so if it is
						// never replaced it ends in the final generic failure.
						int retcodeDA = -1000;
						int quality2rec = 0;
						int rec_template_index = -1;
						int ripetitivitaPresente = 0;
						
						TGUtils.PlayAudio("EV_WAITREC.wav");
						// Non-Android machines get a directory listing and an optional delete
						// before the upload. Android machines get only the upload, to a separate
						// remote path.
						if (findList[i].IsAndroid == false)
						{
							string[] directoryListSimple = TGUtils.DirectoryListSimple(findList[i].Address.ToString(), "/");
							bool isRemoteFileExists = false;
							foreach (string item in directoryListSimple)
							{
								if (item == "FingerDesk.bmp")
								{
									isRemoteFileExists = true;
								}
							}
							
							int ret = 0;
							if (isRemoteFileExists == true)
							{
								ret = TGUtils.DeleteSingleFile(findList[i].Address.ToString(), TGUtils.RemoteByteArrayFilePath);
							}
							// Any transfer failure closes the socket and returns from the whole
							// method. The remaining machines are skipped and the application does
							// not exit.
							if (ret != 0)
							{
								labelProg.Text = "Connessione interrotta, riprovare";
								labelProg.BackColor = Color.Red;
								labelProg.Update();
								udpClient.Close();
								return;
							}
							
							int ret2 = TGUtils.UploadSingleFile(findList[i].Address.ToString(), TGUtils.RemoteByteArrayFilePath, TGUtils.LocalByteArrayFilePath);
							if (ret2 != 0)
							{
								labelProg.Text = "Connessione interrotta, riprovare";
								labelProg.BackColor = Color.Red;
								labelProg.Update();
								udpClient.Close();
								return;
							}
							
							labelProg.Text = "Upload terminato, in attesa della risposta del DA...";
							labelProg.BackColor = Color.White;
							labelProg.Update();
						}
						else
						{
							int ret2 = TGUtils.UploadSingleFileAndroid(findList[i].Address.ToString(), TGUtils.RemoteByteArrayFilePathAnd, TGUtils.LocalByteArrayFilePath);
							if (ret2 != 0)
							{
								labelProg.Text = "Connessione interrotta, riprovare";
								labelProg.BackColor = Color.Red;
								labelProg.Update();
								udpClient.Close();
								return;
							}
						}
						
						// Keeps only the five characters at zero-based positions 6 to 10 and masks
						// the rest. For example, a 16-character code becomes six x's, those five
						// characters and five x's, which is still 16 characters. Because those
						// positions are kept, masking again on later loop passes gives the same
						// string.
						ripetitivita = "xxxxxx" + ripetitivita.Substring(6, 5) + "xxxxx";
						
						// The command is TGUtils.CmdToSend followed by the masked code, a
						// semicolon and 1 or 0 for the wallet.
						byte[] bytesToSendCommand = Encoding.ASCII.GetBytes(TGUtils.CmdToSend + ripetitivita + ";" + abilita_borsellino.ToString());
						IPEndPoint daEndPoint = new IPEndPoint(findList[i].Address, 51240);
						
						udpClient.Send(bytesToSendCommand, bytesToSendCommand.Length, daEndPoint);
						
			            int timeout = 0;

			            for (; timeout < TIMEOUT; timeout++)
			            {
			            	Thread.Sleep(100);
			            	if (udpClient.Available > 0)
			            	{
				             	IPEndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
				             	byte[] response = udpClient.Receive(ref remoteEP);
				             	string responseText = Encoding.ASCII.GetString(response, 0, response.Length); 
								
				             	string[] responseSplit = responseText.Split(';');
				             	
				             	// Only RECFINGER replies end the wait. A four-field reply reports
				             	// no repetition value, and any other datagram is read and dropped.
				             	if (responseSplit.Length == 4 && responseSplit[0] == "RECFINGER")
				             	{
				             		retcodeDA = Convert.ToInt32(responseSplit[1]);
				             		rec_template_index = Convert.ToInt32(responseSplit[2]);
				             		quality2rec = Convert.ToInt32(responseSplit[3]);
				             		ripetitivitaPresente = 0;
				            		break;
				             	}
				             	else if (responseSplit.Length >= 5 && responseSplit[0] == "RECFINGER")
				             	{
				             		retcodeDA = Convert.ToInt32(responseSplit[1]);
				             		rec_template_index = Convert.ToInt32(responseSplit[2]);
				             		quality2rec = Convert.ToInt32(responseSplit[3]);
				             		ripetitivitaPresente = Convert.ToInt32(responseSplit[4]);
				             		break;
				             	}
			            	}
			            }

			            string message = "";
			            
			            // Codes -1 to -8 are serial errors inside the machine and all play the
			            // same sound. -107 and -115 both mean the fingerprint is already stored.
			            if (retcodeDA != 0)
			            {
							if (retcodeDA == -1)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Apertura Seriale Fallita]";
							}
							else if (retcodeDA == -2)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Setup Seriale Fallito]";
							}
							else if (retcodeDA == -3)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Scrittura Seriale Fallita]";
							}
							else if (retcodeDA == -4)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Timeout Scrittura Seriale]";
							}
							else if (retcodeDA == -5)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Lettura Seriale Fallita]";
							}
							else if (retcodeDA == -6)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Timeout Lettura Seriale]";
							}
							else if (retcodeDA == -7)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Errore Checksum]";
							}
							else if (retcodeDA == -8)
							{
								TGUtils.PlayAudio("EV_COMMERROR.wav");
								message = "Errore di comunicazione [Errore Set Timeout]";
							}
							else if (retcodeDA == -101)
							{
								message = "Scansione fallita";
							}
							else if (retcodeDA == -104)
							{
								message = "Impronta con qualità troppa bassa per essere registrata";
							}
							else if (retcodeDA == -105)
							{
								TGUtils.PlayAudio("EV_TIMEOUT.wav");
								message = "Timeout";
							}
							else if (retcodeDA == -106)
							{
								message = "Memoria piena";
							}
							else if (retcodeDA == -115 || retcodeDA == -107)
							{
								TGUtils.PlayAudio("EV_IMPRONTAPRESENTE.wav");
								message = "L'impronta è già presente sul distributore";
							}
							else if (retcodeDA == -9999)
							{
								TGUtils.PlayAudio("EV_ERRGENERIC.wav");
								message = "Errore generico";
							}
							else
							{
								TGUtils.PlayAudio("EV_NOENROLLED.wav");
								message = "Il DA non è riuscito a registrare l'impronta";
							}
			            	
			            	labelProg.Text = message;
			            	labelProg.BackColor = Color.Red;
			            	labelProg.Update();
			            }
			            else
			            {
			            	TGUtils.PlayAudio("EV_ENROLLED.wav");
			            	
			            	// A success shows the template index, the quality and the repetition
			            	// value sent by the machine.
			            	message = "Impronta Registrata - ID: " + rec_template_index + " Q: " + quality2rec + " Ripetitività Data Nascita: " + ripetitivitaPresente;
			            	labelProg.Text = message;
			            	labelProg.BackColor = Color.Lime;
			            	labelProg.Update();
			            }
						
			            MessageBox.Show(message, "Distributore Matricola: " + findList[i].Matricola, MessageBoxButtons.OK, MessageBoxIcon.Information);

            			// Resets the screen after each machine, so the next machine's upload
            			// starts from the idle state.
            			InitGr();
					}
			            
					udpClient.Close();
					// After every machine has been handled, the application ends, so each run
					// enrolls one fingerprint.
					Application.Exit();
				}
			}
		}
		
		
		private void btnExit_Click(object sender, EventArgs e)
		{
			DialogResult res = MessageBox.Show("Sei sicuro di voler uscire?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (res == DialogResult.Yes)
			{
				Application.Exit();
			}
		}
		
		/// <summary>
		/// Flips the global audio flag that TGUtils.PlayAudio calls read, then updates the icon.
		/// </summary>
		private void pictureBox1_Click(object sender, EventArgs e)
		{
			TGUtils.AudioActive = !TGUtils.AudioActive;
			SetAudioImage();
		}
		
		private void SetAudioImage()
		{
			if (TGUtils.AudioActive == true)
			{
				pictureBox1.Image = audio;
			}
			else
			{
				pictureBox1.Image = noAudio;
			}
		}
		
		private void SetBorsellinoImage()
		{
			if (TGUtils.BorsellinoActive == true)
			{
				pictureBox2.Image = borsellino;
			}
			else
			{
				pictureBox2.Image = noBorsellino;
			}
		}
		
		void MainFormLoad(object sender, EventArgs e)
		{
			
		}
		
		/// <summary>
		/// Flips the global wallet flag; when it is on, UploadFingerprint enables the wallet
		/// without asking.
		/// </summary>
		void PictureBox2Click(object sender, EventArgs e)
		{
			TGUtils.BorsellinoActive = !TGUtils.BorsellinoActive;
			SetBorsellinoImage();
		}
	}
}
