using System.ComponentModel;
using System.Windows.Forms;

namespace EncodingTags
{
	public partial class EncodingForm : Form
	{
		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncodingForm));
            this.lblIdentifiant = new System.Windows.Forms.Label();
            this.pctboxResultEncoding = new System.Windows.Forms.PictureBox();
            this.lblTextEPC = new System.Windows.Forms.Label();
            this.lblEPC = new System.Windows.Forms.Label();
            this.btnEncoding = new System.Windows.Forms.Button();
            this.lrtxtLog = new CustomControl.LogRichTextBox();
            this.pctboxResultLocking = new System.Windows.Forms.PictureBox();
            this.lblStateEncoding = new System.Windows.Forms.Label();
            this.lblStateLocking = new System.Windows.Forms.Label();
            this.btnLocking = new System.Windows.Forms.Button();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.txtBoxIdentifiant = new System.Windows.Forms.TextBox();
            this.ltvOperate = new System.Windows.Forms.ListView();
            this.ID = new System.Windows.Forms.ColumnHeader();
            this.PC = new System.Windows.Forms.ColumnHeader();
            this.CRC = new System.Windows.Forms.ColumnHeader();
            this.EPC = new System.Windows.Forms.ColumnHeader();
            this.Header = new System.Windows.Forms.ColumnHeader();
            this.Type = new System.Windows.Forms.ColumnHeader();
            this.Identifiant = new System.Windows.Forms.ColumnHeader();
            this.GIAI = new System.Windows.Forms.ColumnHeader();
            this.IdentifiantDatamatrix = new System.Windows.Forms.ColumnHeader();
            this.Client = new System.Windows.Forms.ColumnHeader();
            this.btnReading = new System.Windows.Forms.Button();
            this.pctboxResultReading = new System.Windows.Forms.PictureBox();
            this.btnConnexionToLecteur = new System.Windows.Forms.Button();
            this.lblStateReading = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pctboxResultEncoding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctboxResultLocking)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctboxResultReading)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIdentifiant
            // 
            this.lblIdentifiant.AutoSize = true;
            this.lblIdentifiant.Location = new System.Drawing.Point(22, 169);
            this.lblIdentifiant.Name = "lblIdentifiant";
            this.lblIdentifiant.Size = new System.Drawing.Size(174, 25);
            this.lblIdentifiant.TabIndex = 0;
            this.lblIdentifiant.Text = "Code Identifiant :";
            // 
            // pctboxResultEncoding
            // 
            this.pctboxResultEncoding.BackColor = System.Drawing.Color.White;
            this.pctboxResultEncoding.Location = new System.Drawing.Point(27, 453);
            this.pctboxResultEncoding.Name = "pctboxResultEncoding";
            this.pctboxResultEncoding.Size = new System.Drawing.Size(457, 160);
            this.pctboxResultEncoding.TabIndex = 3;
            this.pctboxResultEncoding.TabStop = false;
            // 
            // lblTextEPC
            // 
            this.lblTextEPC.AutoSize = true;
            this.lblTextEPC.Location = new System.Drawing.Point(251, 227);
            this.lblTextEPC.Name = "lblTextEPC";
            this.lblTextEPC.Size = new System.Drawing.Size(30, 25);
            this.lblTextEPC.TabIndex = 5;
            this.lblTextEPC.Text = "...";
            // 
            // lblEPC
            // 
            this.lblEPC.AutoSize = true;
            this.lblEPC.Location = new System.Drawing.Point(22, 227);
            this.lblEPC.Name = "lblEPC";
            this.lblEPC.Size = new System.Drawing.Size(124, 25);
            this.lblEPC.TabIndex = 4;
            this.lblEPC.Text = "Code EPC :";
            // 
            // btnEncoding
            // 
            this.btnEncoding.Location = new System.Drawing.Point(27, 280);
            this.btnEncoding.Name = "btnEncoding";
            this.btnEncoding.Size = new System.Drawing.Size(457, 97);
            this.btnEncoding.TabIndex = 6;
            this.btnEncoding.Text = "Encoder tag";
            this.btnEncoding.UseVisualStyleBackColor = true;
            this.btnEncoding.Click += new System.EventHandler(this.btnEncoding_Click);
            // 
            // lrtxtLog
            // 
            this.lrtxtLog.Location = new System.Drawing.Point(12, 864);
            this.lrtxtLog.Name = "lrtxtLog";
            this.lrtxtLog.Size = new System.Drawing.Size(1942, 279);
            this.lrtxtLog.TabIndex = 7;
            this.lrtxtLog.Text = "";
            // 
            // pctboxResultLocking
            // 
            this.pctboxResultLocking.BackColor = System.Drawing.Color.White;
            this.pctboxResultLocking.Location = new System.Drawing.Point(753, 453);
            this.pctboxResultLocking.Name = "pctboxResultLocking";
            this.pctboxResultLocking.Size = new System.Drawing.Size(457, 160);
            this.pctboxResultLocking.TabIndex = 9;
            this.pctboxResultLocking.TabStop = false;
            // 
            // lblStateEncoding
            // 
            this.lblStateEncoding.AutoSize = true;
            this.lblStateEncoding.Location = new System.Drawing.Point(161, 405);
            this.lblStateEncoding.Name = "lblStateEncoding";
            this.lblStateEncoding.Size = new System.Drawing.Size(153, 25);
            this.lblStateEncoding.TabIndex = 10;
            this.lblStateEncoding.Text = "Etat Encodage";
            // 
            // lblStateLocking
            // 
            this.lblStateLocking.AutoSize = true;
            this.lblStateLocking.Location = new System.Drawing.Point(913, 405);
            this.lblStateLocking.Name = "lblStateLocking";
            this.lblStateLocking.Size = new System.Drawing.Size(102, 25);
            this.lblStateLocking.TabIndex = 11;
            this.lblStateLocking.Text = "Etat Lock";
            // 
            // btnLocking
            // 
            this.btnLocking.Location = new System.Drawing.Point(753, 280);
            this.btnLocking.Name = "btnLocking";
            this.btnLocking.Size = new System.Drawing.Size(457, 97);
            this.btnLocking.TabIndex = 12;
            this.btnLocking.Text = "Lock tag";
            this.btnLocking.UseVisualStyleBackColor = true;
            this.btnLocking.Click += new System.EventHandler(this.btnLockTag_Click);
            // 
            // txtBoxIdentifiant
            // 
            this.txtBoxIdentifiant.Location = new System.Drawing.Point(256, 163);
            this.txtBoxIdentifiant.Name = "txtBoxIdentifiant";
            this.txtBoxIdentifiant.Size = new System.Drawing.Size(366, 31);
            this.txtBoxIdentifiant.TabIndex = 13;
            this.txtBoxIdentifiant.TextChanged += new System.EventHandler(this.txtBoxIdentifiant_TextChanged);
            // 
            // ltvOperate
            // 
            this.ltvOperate.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ID,
            this.PC,
            this.CRC,
            this.EPC,
            this.Header,
            this.Type,
            this.Identifiant,
            this.GIAI,
            this.IdentifiantDatamatrix,
            this.Client});
            this.ltvOperate.HideSelection = false;
            this.ltvOperate.Location = new System.Drawing.Point(12, 668);
            this.ltvOperate.Name = "ltvOperate";
            this.ltvOperate.Size = new System.Drawing.Size(1942, 166);
            this.ltvOperate.TabIndex = 14;
            this.ltvOperate.UseCompatibleStateImageBehavior = false;
            this.ltvOperate.View = System.Windows.Forms.View.Details;
            // 
            // ID
            // 
            this.ID.Text = "ID";
            this.ID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ID.Width = 0;
            // 
            // PC
            // 
            this.PC.Text = "PC";
            this.PC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // CRC
            // 
            this.CRC.Text = "CRC";
            this.CRC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // EPC
            // 
            this.EPC.Text = "EPC";
            this.EPC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.EPC.Width = 200;
            // 
            // Header
            // 
            this.Header.Text = "Header";
            this.Header.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Type
            // 
            this.Type.Text = "Type";
            this.Type.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Type.Width = 80;
            // 
            // Identifiant
            // 
            this.Identifiant.Text = "Identifiant";
            this.Identifiant.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Identifiant.Width = 100;
            // 
            // GIAI
            // 
            this.GIAI.Text = "GIAI ou Code libre";
            this.GIAI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.GIAI.Width = 100;
            // 
            // IdentifiantDatamatrix
            // 
            this.IdentifiantDatamatrix.Text = "Identifiant Datamatrix";
            this.IdentifiantDatamatrix.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.IdentifiantDatamatrix.Width = 200;
            // 
            // Client
            // 
            this.Client.Text = "CLIENT";
            this.Client.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Client.Width = 100;
            // 
            // btnReading
            // 
            this.btnReading.Location = new System.Drawing.Point(1479, 280);
            this.btnReading.Name = "btnReading";
            this.btnReading.Size = new System.Drawing.Size(457, 97);
            this.btnReading.TabIndex = 15;
            this.btnReading.Text = "Lire EPC ";
            this.btnReading.UseVisualStyleBackColor = true;
            this.btnReading.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // pctboxResultReading
            // 
            this.pctboxResultReading.BackColor = System.Drawing.Color.White;
            this.pctboxResultReading.Location = new System.Drawing.Point(1479, 453);
            this.pctboxResultReading.Name = "pctboxResultReading";
            this.pctboxResultReading.Size = new System.Drawing.Size(457, 160);
            this.pctboxResultReading.TabIndex = 16;
            this.pctboxResultReading.TabStop = false;
            // 
            // btnConnexionToLecteur
            // 
            this.btnConnexionToLecteur.Location = new System.Drawing.Point(27, 27);
            this.btnConnexionToLecteur.Name = "btnConnexionToLecteur";
            this.btnConnexionToLecteur.Size = new System.Drawing.Size(1909, 107);
            this.btnConnexionToLecteur.TabIndex = 17;
            this.btnConnexionToLecteur.Text = "Connexion au lecteur";
            this.btnConnexionToLecteur.UseVisualStyleBackColor = true;
            this.btnConnexionToLecteur.Click += new System.EventHandler(this.btnConnexionToLecteur_Click);
            // 
            // lblStateReading
            // 
            this.lblStateReading.AutoSize = true;
            this.lblStateReading.Location = new System.Drawing.Point(1651, 405);
            this.lblStateReading.Name = "lblStateReading";
            this.lblStateReading.Size = new System.Drawing.Size(128, 25);
            this.lblStateReading.TabIndex = 18;
            this.lblStateReading.Text = "Etat Lecture";
            // 
            // EncodingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1977, 1229);
            this.Controls.Add(this.lblStateReading);
            this.Controls.Add(this.btnConnexionToLecteur);
            this.Controls.Add(this.pctboxResultReading);
            this.Controls.Add(this.btnReading);
            this.Controls.Add(this.ltvOperate);
            this.Controls.Add(this.txtBoxIdentifiant);
            this.Controls.Add(this.btnLocking);
            this.Controls.Add(this.lblStateLocking);
            this.Controls.Add(this.lblStateEncoding);
            this.Controls.Add(this.pctboxResultLocking);
            this.Controls.Add(this.lrtxtLog);
            this.Controls.Add(this.btnEncoding);
            this.Controls.Add(this.lblTextEPC);
            this.Controls.Add(this.lblEPC);
            this.Controls.Add(this.pctboxResultEncoding);
            this.Controls.Add(this.lblIdentifiant);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EncodingForm";
            this.Text = "Encodage Tags";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EncodingForm_FormClosing);
            this.Load += new System.EventHandler(this.EncodingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pctboxResultEncoding)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctboxResultLocking)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctboxResultReading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
