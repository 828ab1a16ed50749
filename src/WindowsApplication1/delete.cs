/*
 * A confirmation dialog that deletes data on the owning Form1: with site checked, which is the
 * default, ok calls izbrisi_se, otherwise izbrisi_del3. Both buttons close the dialog, and with
 * ControlBox off there is no title-bar close button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

//форма за бришење
namespace WindowsApplication1
{
	/// <summary>
	/// Summary description for delete.
	/// </summary>
	public class delete : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.RadioButton site;
		private System.Windows.Forms.RadioButton del3;
		private Form1 glForma;

		private System.ComponentModel.Container components = null;


		public delete(Form1 f)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			glForma=f;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.site = new System.Windows.Forms.RadioButton();
			this.del3 = new System.Windows.Forms.RadioButton();
			this.cancel = new System.Windows.Forms.Button();
			this.ok = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.LightBlue;
			this.groupBox1.Controls.Add(this.del3);
			this.groupBox1.Controls.Add(this.site);
			this.groupBox1.Location = new System.Drawing.Point(2, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(354, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// site
			// 
			this.site.BackColor = System.Drawing.SystemColors.Control;
			this.site.Checked = true;
			this.site.Location = new System.Drawing.Point(12, 22);
			this.site.Name = "site";
			this.site.Size = new System.Drawing.Size(332, 24);
			this.site.TabIndex = 0;
			this.site.TabStop = true;
			this.site.Text = "Избриши ги сите податоци во МПП пријавата";
			// 
			// del3
			// 
			this.del3.BackColor = System.Drawing.SystemColors.Control;
			this.del3.Location = new System.Drawing.Point(12, 46);
			this.del3.Name = "del3";
			this.del3.Size = new System.Drawing.Size(332, 24);
			this.del3.TabIndex = 1;
			this.del3.Text = "Избриши ги податоците за вработените во МПП пријавата";
			// 
			// cancel
			// 
			this.cancel.Location = new System.Drawing.Point(202, 98);
			this.cancel.Name = "cancel";
			this.cancel.TabIndex = 1;
			this.cancel.Text = "откажи";
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// ok
			// 
			this.ok.Location = new System.Drawing.Point(76, 98);
			this.ok.Name = "ok";
			this.ok.TabIndex = 2;
			this.ok.Text = "избриши";
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// delete
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ControlBox = false;
			this.Controls.Add(this.ok);
			this.Controls.Add(this.cancel);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "delete";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Бришење на тековните податоци";
			// Set after ControlBox and Text: without a control box, Mono takes the caption off a
			// client size that is set before them.
			this.ClientSize = new System.Drawing.Size(356, 126);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void cancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void ok_Click(object sender, System.EventArgs e)
		{
			// Both radio buttons sit in groupBox1, so exactly one is checked and del3 never needs
			// its own test.
			if(site.Checked == true)
				glForma.izbrisi_se();
			else
				glForma.izbrisi_del3();
			this.Close();
		}
	}
}
