/*
 * Dialog that asks which record format the chosen file uses and reports the answer through izbor.
 * Loading sets izbor to "MPPP" or "MPI3" from the checked radio button, while cancelling clears
 * it. Either way the dialog closes and focus returns to the form passed to the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WindowsApplication1
{
	public class fileTypeDialog : System.Windows.Forms.Form
	{
        private Label label1;
        private GroupBox groupBox1;
        private Button vcitaj;
        private Button cancel;
        private RadioButton mpppRB;
        private RadioButton mpi3RB;
        private Form f;


		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Stays empty unless vcitaj_Click finds a checked button.
        /// </summary>
        public string izbor="";

        public fileTypeDialog(Form f1)
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
             f=f1;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mpppRB = new System.Windows.Forms.RadioButton();
            this.mpi3RB = new System.Windows.Forms.RadioButton();
            this.vcitaj = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.LightBlue;
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(416, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Одберете го форматот на запис во датотеката која ја одбравте за вчитување";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mpi3RB);
            this.groupBox1.Controls.Add(this.mpppRB);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(432, 128);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // mpppRB
            // 
            this.mpppRB.Location = new System.Drawing.Point(8, 56);
            this.mpppRB.Name = "mpppRB";
            this.mpppRB.Size = new System.Drawing.Size(416, 32);
            this.mpppRB.TabIndex = 1;
            this.mpppRB.Text = "стар формат на МПИН пријави според МПП правилата";
            // 
            // mpi3RB
            // 
            this.mpi3RB.Checked = true;
            this.mpi3RB.Location = new System.Drawing.Point(8, 88);
            this.mpi3RB.Name = "mpi3RB";
            this.mpi3RB.Size = new System.Drawing.Size(416, 32);
            this.mpi3RB.TabIndex = 2;
            this.mpi3RB.TabStop = true;
            this.mpi3RB.Text = "нов формат на МПИН пријави според МПИ3 правилата";
            // 
            // vcitaj
            // 
            this.vcitaj.Location = new System.Drawing.Point(104, 144);
            this.vcitaj.Name = "vcitaj";
            this.vcitaj.TabIndex = 2;
            this.vcitaj.Text = "Вчитај";
            this.vcitaj.Click += new System.EventHandler(this.vcitaj_Click);
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(272, 144);
            this.cancel.Name = "cancel";
            this.cancel.TabIndex = 3;
            this.cancel.Text = "Откажи";
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // fileTypeDialog
            // 
            this.AcceptButton = this.vcitaj;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(446, 178);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.vcitaj);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fileTypeDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Формат на МПП пријава";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private void vcitaj_Click(object sender, EventArgs e)
        {
            // mpi3RB starts checked and the two buttons share a group, so one branch applies
            // unless both are cleared in code.
            if (mpppRB.Checked) izbor = "MPPP";
            else if (mpi3RB.Checked) izbor = "MPI3";
            Close();
            f.Focus();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            izbor = "";
            Close();
            f.Focus();
        }
	}
}
