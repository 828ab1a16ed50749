using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

//параметарот mbg
namespace WindowsApplication1
{
	/// <summary>
	/// Summary description for BarajMBG.
	/// </summary>
	public class BarajMBG : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.ComponentModel.Container components = null;
		private Int32 findnext;
		private string prev;
		private Form1 parent;

		public BarajMBG(Form1 p)
		{
			parent=p;
			InitializeComponent();
			findnext=1;
			prev="";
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
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.LightBlue;
			this.label1.Location = new System.Drawing.Point(10, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(235, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Внесете го матичниот број на вработениот";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(5, 30);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(240, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "";
			this.textBox1.KeyDown+=new KeyEventHandler(mbgKeyDown);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(25, 60);
			this.button1.Name = "button1";
			this.button1.TabIndex = 2;
			this.button1.Text = "Најди";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(150, 60);
			this.button2.Name = "button2";
			this.button2.TabIndex = 3;
			this.button2.Text = "Откажи";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// BarajMBG
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(254, 91);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BarajMBG";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Пребарување по МБГ";
			this.ResumeLayout(false);

		}
		#endregion

		private void button2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			click();
		}

		private void mbgKeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyData.Equals(Keys.Enter))
				click();
		}

		private void click()
		{
			if(!prev.Equals(textBox1.Text))
			{
				findnext=1;
				prev=textBox1.Text;
			}
			if(parent.barajMBG(textBox1.Text,findnext))
				findnext++;
			else
				textBox1.Focus();
		}

	}
}
