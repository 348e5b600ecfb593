/*
 * Shows a modal dialog that asks for either a fiscal code or a birth date, checks it, and hands
 * the value back as a string. GetMaggioreEta opens the dialog and reads the result. BtnGoClick
 * closes it with OK only after the input passes its check, and Button2Click closes it with Cancel.
 * The two radio handlers switch which input is visible, and the Enter and Leave handlers manage
 * the gray placeholder text.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;





namespace AM_Registra_Impronte
{
	public class RichiediCodice : System.Windows.Forms.Form
	{
		/// <summary>
		/// These are static, so they are shared by every instance. BtnGoClick sets them to record
		/// which option was last submitted.
		/// </summary>
		public static bool isCodice;
		public static bool isData;
		private System.Windows.Forms.TextBox boxCodice;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.DateTimePicker boxData;
		private PictureBox pictureBox1;
		private Button button2;
		private Button button1;
		private Bitmap ok = null;
		private Bitmap cancel = null;
		private System.ComponentModel.IContainer components = null;
		
		public RichiediCodice()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			//CONFIGURA FORM
			boxData.MinDate = new DateTime((DateTime.Now.Year - 99),1,1);
			radioButton1.Checked = true;
			boxData.Visible = false;
			
			
			// BoxCodiceEnter and BoxCodiceLeave match this exact placeholder string, so all three
			// copies must stay identical.
			boxCodice.ForeColor = System.Drawing.SystemColors.GrayText;
			boxCodice.Text = "Inserisci qui il tuo codice fiscale";
			
			// Both images are optional. If a file is missing, its field stays null and the
			// validity icon shows nothing.
			if(File.Exists("ok.png"))
				ok = new Bitmap("ok.png");
			if(File.Exists("cancel.png"))
				cancel = new Bitmap("cancel.png");
			TGUtils.PlayAudio("EV_INSCODDATE.wav");
			
		}
		
		public string GetMaggioreEta()
		{
			DialogResult res = ShowDialog();
			
			// Any result other than OK returns "Indietro", and callers tell a cancel apart by that
			// string.
			if(res == DialogResult.OK)
			{
				if(radioButton1.Checked)
					return boxCodice.Text;
				else if(radioButton2.Checked)
				{
					return boxData.Value.ToString("dd/MM/yyyy");
				}
			}
			else
				return "Indietro";
			// This is reached only on OK with neither option checked.
			return string.Empty;
		}
		
		void BtnGoClick(object sender, EventArgs e)
		{
			if(radioButton1.Checked)
			{
				// The flags change before validation, so they are updated even when the input is
				// rejected.
				isCodice = true;
				isData = false;
				
				bool cfIsValido = TGUtils.CheckCodiceFiscale(boxCodice.Text);
				
				if(!cfIsValido)
				{
					TGUtils.PlayAudio("EV_CODICEERRATO.wav");
					MessageBox.Show("Codice Fiscale errato o non valido","Errore",MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			else if(radioButton2.Checked)
			{
				isCodice = false;
				isData = true;
				
				// This drops the picker's time part so that only the calendar date is passed to
				// Age.
				DateTime dataNascita = new DateTime(boxData.Value.Year,boxData.Value.Month,boxData.Value.Day);
				int age = TGUtils.Age(dataNascita,DateTime.Today);
					
				// The check uses today's date. Someone who turns 18 tomorrow is rejected and the
				// form stays open.
				if(age < 18)
				{
					TGUtils.PlayAudio("EV_DATAMINORENNE.wav");
					MessageBox.Show("E' stata inserita la data di nascita di un minorenne","Errore",MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			
			// Assigning DialogResult closes the modal form, and ShowDialog then returns OK.
			if(radioButton1.Checked || radioButton2.Checked)
				DialogResult = DialogResult.OK;
			else
			{
				TGUtils.PlayAudio("EV_OPZIONI.wav");
				MessageBox.Show("Errore","Seleziona almeno una delle due opzioni",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}
		
		void RadioButton1CheckedChanged(object sender, EventArgs e)
		{
			if(radioButton1.Checked)
			{
				radioButton2.Checked = false;
				pictureBox1.Visible = true;
				boxData.Visible = false;
				boxCodice.Visible = true;
			}
		}
		
		void RadioButton2CheckedChanged(object sender, EventArgs e)
		{
			if(radioButton2.Checked)
			{
				pictureBox1.Visible = false;
				radioButton1.Checked = false;
				boxCodice.Visible = false;
				boxData.Visible = true;
			}
		}
		
		void BoxCodiceLeave(object sender, EventArgs e)
		{
			if(boxCodice.Text.Length == 0)
			{
				boxCodice.Text = "Inserisci qui il tuo codice fiscale";
				boxCodice.ForeColor = System.Drawing.SystemColors.GrayText;
			}
		}
		
		void BoxCodiceEnter(object sender, EventArgs e)
		{
			if(boxCodice.Text == "Inserisci qui il tuo codice fiscale")
			{
				boxCodice.Text = string.Empty;
				boxCodice.ForeColor = System.Drawing.SystemColors.WindowText;
			}
		}
		
		void BoxCodiceTextChanged(object sender, EventArgs e)
		{
			// This runs on every text change, including when the placeholder is set, so the
			// placeholder shows the cancel image.
			bool cfIsValido = TGUtils.CheckCodiceFiscale(boxCodice.Text);
			if(cfIsValido)
				pictureBox1.Image = ok;
			else
				pictureBox1.Image = cancel;
		}
		
		void Button2Click(object sender, EventArgs e)
		{
			EnrollForm.performClick  = false;
			DialogResult = DialogResult.Cancel;
		}
	
		

		
		 
		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// The bitmaps loaded in the constructor belong to this form and are released here.
				if (ok != null)
					ok.Dispose();
				if (cancel != null)
					cancel.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RichiediCodice));
			this.boxCodice = new System.Windows.Forms.TextBox();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.boxData = new System.Windows.Forms.DateTimePicker();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// boxCodice
			// 
			this.boxCodice.Location = new System.Drawing.Point(115, 148);
			this.boxCodice.Name = "boxCodice";
			this.boxCodice.Size = new System.Drawing.Size(525, 20);
			this.boxCodice.TabIndex = 14;
			this.boxCodice.TextChanged += new System.EventHandler(this.BoxCodiceTextChanged);
			this.boxCodice.Leave += new System.EventHandler(this.BoxCodiceLeave);
			this.boxCodice.Enter += new System.EventHandler(this.BoxCodiceEnter);
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButton1.Location = new System.Drawing.Point(115, 107);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(130, 24);
			this.radioButton1.TabIndex = 16;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Codice Fiscale";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.RadioButton1CheckedChanged);
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButton2.Location = new System.Drawing.Point(275, 107);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(133, 24);
			this.radioButton2.TabIndex = 17;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "Data di nascita";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.RadioButton2CheckedChanged);
			// 
			// boxData
			// 
			this.boxData.Location = new System.Drawing.Point(115, 174);
			this.boxData.MinDate = new System.DateTime(1920, 1, 1, 0, 0, 0, 0);
			this.boxData.Name = "boxData";
			this.boxData.Size = new System.Drawing.Size(525, 20);
			this.boxData.TabIndex = 18;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Location = new System.Drawing.Point(674, 148);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(20, 20);
			this.pictureBox1.TabIndex = 19;
			this.pictureBox1.TabStop = false;
			// 
			// button2
			// 
			this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
			this.button2.Location = new System.Drawing.Point(17, 504);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(85, 85);
			this.button2.TabIndex = 21;
			this.button2.Text = "Indietro";
			this.button2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.Button2Click);
			// 
			// button1
			// 
			this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
			this.button1.Location = new System.Drawing.Point(648, 504);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(85, 85);
			this.button1.TabIndex = 20;
			this.button1.Text = "Continua";
			this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.BtnGoClick);
			// 
			// RichiediCodice
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(750, 607);
			this.ControlBox = false;
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.boxData);
			this.Controls.Add(this.radioButton2);
			this.Controls.Add(this.radioButton1);
			this.Controls.Add(this.boxCodice);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "RichiediCodice";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
