/*
 * A small search dialog that passes the typed text and a running counter to the owning Form1
 * through barajMBG, started by either the Најди button or Enter in the text box. The counter lets
 * repeated presses on the same text carry on from the previous result, and it restarts whenever
 * the text changes.
 */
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
		private System.Windows.Forms.TextBox mbgTB;
		private System.Windows.Forms.Button najdiBtn;
		private System.Windows.Forms.Button otkaziBtn;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts at 1 and is raised by one after each press that barajMBG answers with true.
		/// </summary>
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
			this.mbgTB = new System.Windows.Forms.TextBox();
			this.najdiBtn = new System.Windows.Forms.Button();
			this.otkaziBtn = new System.Windows.Forms.Button();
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
			// mbgTB
			// 
			this.mbgTB.Location = new System.Drawing.Point(5, 30);
			this.mbgTB.Name = "mbgTB";
			this.mbgTB.Size = new System.Drawing.Size(240, 20);
			this.mbgTB.TabIndex = 1;
			this.mbgTB.Text = "";
			this.mbgTB.KeyDown+=new KeyEventHandler(mbgKeyDown);
			// 
			// najdiBtn
			// 
			this.najdiBtn.Location = new System.Drawing.Point(25, 60);
			this.najdiBtn.Name = "najdiBtn";
			this.najdiBtn.TabIndex = 2;
			this.najdiBtn.Text = "Најди";
			this.najdiBtn.Click += new System.EventHandler(this.najdiBtn_Click);
			// 
			// otkaziBtn
			// 
			this.otkaziBtn.Location = new System.Drawing.Point(150, 60);
			this.otkaziBtn.Name = "otkaziBtn";
			this.otkaziBtn.TabIndex = 3;
			this.otkaziBtn.Text = "Откажи";
			this.otkaziBtn.Click += new System.EventHandler(this.otkaziBtn_Click);
			// 
			// BarajMBG
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(254, 91);
			this.Controls.Add(this.otkaziBtn);
			this.Controls.Add(this.najdiBtn);
			this.Controls.Add(this.mbgTB);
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

		private void otkaziBtn_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void najdiBtn_Click(object sender, System.EventArgs e)
		{
			click();
		}

		private void mbgKeyDown(object sender, KeyEventArgs e)
		{
			// KeyData includes modifier bits, so only Enter pressed without Shift, Ctrl or Alt
			// matches.
			if(e.KeyData.Equals(Keys.Enter))
				click();
		}

		private void click()
		{
			// prev holds the text of the last press, so a changed text such as "123" after "12"
			// resets the counter to 1 before the call.
			if(!prev.Equals(mbgTB.Text))
			{
				findnext=1;
				prev=mbgTB.Text;
			}
			// On false the counter stays as it is and focus returns to the text box, so the next
			// press repeats the same counter value.
			if(parent.barajMBG(mbgTB.Text,findnext))
				findnext++;
			else
				mbgTB.Focus();
		}

	}
}
