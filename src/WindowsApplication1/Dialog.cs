/*
 * Keeps a table of check results, errors and warnings, and shows it in a read-only grid, filling
 * each row from a code looked up in a message table read from ErrorMsgs.xml in the startup folder.
 * The constructor runs loadErrors before initTabela, and both must finish before any addRow, since
 * addRow selects from err.Tables[0] and writes into greski.Tables[0]. A click on a row copies that
 * row into form1's grid, moves focus to the matching field on form1 and hides the dialog, while a
 * click in the last column opens help instead. The same table can be written to a tab-separated
 * text file or printed over several pages, with linesPrinted and brStr carrying the position from
 * one PrintPage call to the next.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace WindowsApplication1
{
	/// <summary>
	/// Summary description for Dialog.
	/// </summary>
	public class Dialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnZatvori;
		/// <summary>
		/// Holds the one results table, GreskiTabela, built in initTabela; every other method
		/// reaches it as Tables[0].
		/// </summary>
		private System.Data.DataSet greski = new System.Data.DataSet("Greski");
		/// <summary>
		/// Holds ErrorMsgs, the message table that addRow and the mouse handler search by the
		/// three-digit text in its first column.
		/// </summary>
		private System.Data.DataSet err =new System.Data.DataSet("Errors");
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Index of the next row to print; PrintPage resumes from it and sets it back to 0 when a
        /// job ends or fails.
        /// </summary>
        private int linesPrinted;

        /// <summary>
        /// Page number drawn at the bottom of each printed page, starting at 1.
        /// </summary>
        int brStr = 1;

        private Button btnZapisi;

        private DataGrid greskiDG;
        /// <summary>
        /// The owning form, whose grids, text boxes, header fields and field-mapping methods this
        /// dialog reads and drives.
        /// </summary>
        private Form1 form1;
	    private HelpProvider helpProvider1;
	    private Button btnPrint;
	    private PrintDialog printDialog1;
	    private PrintDocument printDocument1;
	    private PageSetupDialog pageSetupDialog1;
	

		/// <summary>
		/// Scales nine fixed widths, laid out for a 1024-pixel-wide screen, to the primary screen's
		/// width: on a 1280-wide screen the 340 of column 6 becomes 340*1280/1024 = 425. The loop
		/// runs to greski's column count of nine, so the grid passed in needs a first table style
		/// with at least nine column styles.
		/// </summary>
		private void setColWidth(System.Windows.Forms.DataGrid dg)
        {
			int[] ar=new int[9]{45,40,50,100,80,50,340,175,50};
			for(int i=0;i<greski.Tables[0].Columns.Count;i++)
				dg.TableStyles[0].GridColumnStyles[i].Width=System.Convert.ToInt16((ar[i]*System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width)*1.0/1024.0);
		}
		/// <summary>
		/// The columns are declared before ReadXml so each value read lands as a string under these
		/// names. Their order matters, because other methods read them by index: 1 field, 2
		/// description, 3 hint, 4 error-or-warning marker. A missing file makes ReadXml throw, and
		/// the constructor with it.
		/// </summary>
		private void loadErrors() 
		{
			DataTable errorMsgs=new System.Data.DataTable("ErrorMsgs");
			errorMsgs=createColumn(errorMsgs,"Inconsistency code");
			errorMsgs=createColumn(errorMsgs,"Field");
			errorMsgs=createColumn(errorMsgs,"Text – Description");
			errorMsgs=createColumn(errorMsgs,"Hint");
			errorMsgs=createColumn(errorMsgs,"Error or Warning");
			errorMsgs=createColumn(errorMsgs,"Field-code");
			errorMsgs=createColumn(errorMsgs,"Automatic_Elimination_Indicator");
			errorMsgs=createColumn(errorMsgs,"Number_Days_Expiry_For_Elimination");
           
            err.Tables.Add(errorMsgs);
			err.ReadXml(Application.StartupPath+@"\ErrorMsgs.xml");
		}
		/// <summary>
		/// Builds the nine result columns, the first two Int64 and the rest strings, then binds the
		/// grid to them and adds the single table style that setColWidth and Sort later reach as
		/// TableStyles[0].
		/// </summary>
		private void  initTabela()
		{
			DataTable grTable=new System.Data.DataTable("GreskiTabela");
			grTable=createColumn(grTable,"Ред број",1); //Redocier
			grTable=createColumn(grTable,"3.0",1); //P30
			grTable=createColumn(grTable,"Поле"); //field
			grTable=createColumn(grTable,"ЕМБГ");; //pin
			grTable=createColumn(grTable,"Грешка или предупредување");//errorwarning
			grTable=createColumn(grTable,"Шифра за проверка на неусогласеностите");//incons code
			grTable=createColumn(grTable,"Текст - Опис");//expl
			grTable=createColumn(grTable,"Пресметани Вредности");
			grTable=createColumn(grTable,"Помош");
           
            greski.Tables.Add(grTable);
            greskiDG.SetDataBinding(greski, "GreskiTabela"); 
			System.Windows.Forms.DataGridTableStyle dgs=new System.Windows.Forms.DataGridTableStyle();
			// The style takes its MappingName from DataMember, so the binding on the line above
			// must come first.
			dgs.MappingName=greskiDG.DataMember;
			greskiDG.TableStyles.Add(dgs);
			greskiDG.TableStyles[0].ForeColor=Color.Red;
			greskiDG.TableStyles[0].SelectionBackColor=Color.White;
			greskiDG.TableStyles[0].SelectionForeColor=Color.Red;
		}
		
		/// <summary>
		/// Adds a string column whose default is an empty string, so a row from NewRow holds ""
		/// rather than DBNull; it returns the same table so calls can be chained.
		/// </summary>
		private DataTable createColumn(DataTable myDataTable, string colName)
		{
			DataColumn c = new DataColumn();
			c.DataType = System.Type.GetType("System.String");
			c.ColumnName=colName;
			c.Caption=colName;
			c.ReadOnly=false;
			c.Unique=false;
			c.DefaultValue="";
			myDataTable.Columns.Add(c);
			
			return myDataTable;
		}

		/// <summary>
		/// Type 1 gives an Int64 column and any other value gives a string column, with a default
		/// of 0 either way; the calls shown pass only 1.
		/// </summary>
		private DataTable createColumn(DataTable myDataTable, string colName, int type)
		{
			DataColumn c = new DataColumn();
			if(type==1)
				c.DataType = System.Type.GetType("System.Int64");
			else
				c.DataType = System.Type.GetType("System.String");
			
			c.ColumnName=colName;
			c.Caption=colName;
			c.ReadOnly=false;
			c.Unique=false;
			c.DefaultValue=0;
			myDataTable.Columns.Add(c);
			return myDataTable;
		}
		public void Sort()
		{
			// Column 3 is a string column that addRow fills from pin, so the order is textual.
			greski.Tables[0].DefaultView.Sort = "[ЕМБГ] ASC";
			// Bound again, to the sorted view: Mono's DataGrid does not count the first row added
			// to an empty table, and the DataSet's own view of the table is not sorted.
			greskiDG.SetDataBinding(null, "");
			greskiDG.SetDataBinding(greski.Tables[0].DefaultView, "");
			// Mono's DataGrid does not hide an edit box that it closes while the dialog is hidden,
			// as after a click on an error, so the box would show its old text over the new list.
			foreach (DataGridColumnStyle kolona in greskiDG.TableStyles[0].GridColumnStyles)
				((DataGridTextBoxColumn)kolona).TextBox.Hide();
		}
		/// <summary>
		/// Returns true when the row counts as an error: either the code has no entry in err, or
		/// its entry's column 4 equals the marker compared at the end. The code is zero-padded to
		/// three digits before the lookup, so kod 7 becomes "007".
		/// </summary>
		public bool addRow(int kod, string p30, string row, string pin, string values)
		{
			bool grRedica=false;
			string kod3=kod.ToString();
			while(kod3.Length<3) kod3="0"+kod3;
			DataRow dr=greski.Tables[0].NewRow();
			//search somewhere in errors table
			DataRow[] drs=err.Tables[0].Select("[Inconsistency code]="+kod3);
			// The row number and the 3.0 value are set only when row is non-empty; otherwise both
			// keep their default of 0.
			if(row.Length>0)
			{
				dr[0]=row;
				// A p30 value that the Int64 column cannot store is dropped, and the cell stays 0.
				if(p30.Length>0)
					try{dr[1]=p30;}
					catch(Exception){}
			}
			if(drs.Length>0)
			{
				// The field normally comes from column 1 of the message entry; code 0 overrides it
				// just below.
				dr[2]=drs[0][1];
				dr[8]="";//"Помош"
				dr[7]=values;//numRows
                
                // Code 0 carries its own field: pin when there is no row number, values otherwise.
                // The PIN and computed-values cells are cleared here, but the next step refills
                // the PIN when row is non-empty.
                if (kod == 0)//numRows i kod 0
				{
					if (row.Length == 0)
						dr[2] = pin;
					else
						dr[2] = values;
					dr[3]="";//"ЕМБГ"
					dr[7]="";//"Пресметани Вредности"
					dr[8]="помош";//"Помош"
			    }
				if(row.Length>0)//proverka od 2015, da ne ima prazen EMBG, za tip Oarv, ne go polni
					dr[3]=pin;//"ЕМБГ"

				dr[4]=drs[0][4];//"Грешка или предупредување"
				dr[5]=kod3;//"Шифра за проверка на неусогласеностите"
				dr[6]=drs[0][2];//"Текст - Опис"
				// Column 8 shows the help marker only when the entry has hint text.
				if(drs[0][3].ToString().Length>0)
				dr[8]= "помош";// Text Hint												
			}
			else
			{
				// An unknown code still adds a row, with field "1" and a fixed description, and is
				// always counted as an error.
				dr[2] = "1";//"Поле"
				dr[3]=pin;
				dr[4]="Грешка";//"Грешка или предупредување" - Error or Warning
				dr[5]=kod3;//"Шифра за проверка на неусогласеностите" - Inconsistency
				dr[6]="Во вашите XML табели не постои опис за дадената грешка. Потребно е да земете ажурирани XML табели";//Text – Description
                dr[7]=values; 
				dr[8]="";//"Помош/Help" - Hint
				grRedica=true;
			}
			greski.Tables[0].Rows.Add(dr);
			setColWidth(greskiDG);
            if (drs.Length > 0 && drs[0][4].ToString().Equals("Грешка")) // Error
                grRedica = true;
			return grRedica;
		}
		/// <summary>
		/// Builds the row from the caller's field and text with no lookup in err, always sets the
		/// error and help markers, and always returns true. The view is sorted here, but only Sort
		/// rebinds the grid to that view.
		/// </summary>
		public bool addRow(int kod, string p30, string row, string pin, string values, string field, string text)
		{
			string kod3 = kod.ToString();
			while (kod3.Length < 3) kod3 = "0" + kod3;
			DataRow dr = greski.Tables[0].NewRow();
			
				dr[0] = row;
				if (p30.Length > 0)
					try { dr[1] = p30; }
					catch (Exception) { }
		
				dr[2] = field;
				dr[3] = pin;
				dr[4] = "Грешка";
				dr[5] = kod3;
				dr[6] = text;
				dr[7] = values;
				dr[8] = "помош";				
            
			greski.Tables[0].Rows.Add(dr);
			greski.Tables[0].DefaultView.Sort = "[ЕМБГ] ASC";

			setColWidth(greskiDG);
			return true;
		}
		/// <summary>
		/// Returns the live table rather than a copy, so the caller's changes show in the grid.
		/// </summary>
		public DataTable getGreskiTable() 
		{
			return greski.Tables[0];
		}

		/// <summary>
		/// Appends g's rows by column position after the rows already there, so call reset first to
		/// replace the contents. g must have at most nine columns, in greski's order.
		/// </summary>
		public void setGreskiTable(DataTable g)
		{
			for(int j=0;j<g.Rows.Count;j++)
			{
            DataRow dr=greski.Tables[0].NewRow();
				for(int i=0;i<g.Columns.Count;i++)
					dr[i]=g.Rows[j][i];
				greski.Tables[0].Rows.Add(dr);
			}
			setColWidth(greskiDG);
		}
		
		/// <summary>
		/// Copies one displayed row into a new one-row table of nine string columns and shows it in
		/// form1's grid. Cells are read through greskiDG, so rowNum is a position in the grid's
		/// current order, which after Sort is the sorted view.
		/// </summary>
		private void postaviGreskiFGvoForma(int rowNum) 
		{
			int i=0;
			DataSet tds=new DataSet("G");
			DataTable sourceTable = new DataTable("gt");
			
			sourceTable=createColumn(sourceTable,"Ред број");//Redocier
			sourceTable=createColumn(sourceTable,"3.0");//P30
			sourceTable=createColumn(sourceTable,"Поле");//field
			sourceTable=createColumn(sourceTable,"ЕМБГ");//pin
			sourceTable=createColumn(sourceTable,"Грешка или предупредување");//errorwarning
			sourceTable=createColumn(sourceTable,"Шифра за проверка на неусогласеностите");//incons code
			sourceTable=createColumn(sourceTable,"Текст - Опис");//expl
			sourceTable=createColumn(sourceTable,"Пресметани Вредности");//numRows
			sourceTable=createColumn(sourceTable,"Помош");
			tds.Tables.Add(sourceTable);
			DataRow dr=sourceTable.NewRow();
			for(i=0;i<greski.Tables[0].Columns.Count;i++) 
			{
				dr[i]=greskiDG[rowNum,i].ToString();
			}
			sourceTable.Rows.Add(dr);

			form1.greskiDG.SetDataBinding(tds,"gt");

			// A table style is added only on the first call; later calls reuse it and map it to
			// the new gt table.
			if (form1.greskiDG.TableStyles.Count == 0)
				form1.greskiDG.TableStyles.Add(new System.Windows.Forms.DataGridTableStyle());

			form1.greskiDG.TableStyles[0].MappingName = form1.greskiDG.DataMember;
			form1.greskiDG.TableStyles[0].AllowSorting = false;
			// Clearing the mapping of column 8, the help column, keeps it out of form1's grid.
			form1.greskiDG.TableStyles[0].GridColumnStyles[8].MappingName="";//kolona so button		
			// Mono's DataGrid leaves out a column without a MappingName only when it is bound again.
			form1.greskiDG.SetDataBinding(null, "");
			form1.greskiDG.SetDataBinding(tds, "gt");
			
			setColWidth(form1.greskiDG);
			form1.greskiDG.Visible=true;
 		}


		public Dialog(Form1 f)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Puts the startup folder in front of the designer's help file name, so help is found
            // whatever the working directory.
            helpProvider1.HelpNamespace=Application.StartupPath+@"\"+helpProvider1.HelpNamespace;
			form1=f;
			// initTabela needs greskiDG from InitializeComponent, and resetSize runs last so it
			// scales the final designer layout.
			loadErrors();
			initTabela();
			resetSize();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Hides form1's copied-row grid whenever the dialog is disposed, just as the close
			// button does.
			form1.greskiDG.Visible=false;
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
            this.btnZatvori = new System.Windows.Forms.Button();
            this.btnZapisi = new System.Windows.Forms.Button();
            this.greskiDG = new System.Windows.Forms.DataGrid();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.btnPrint = new System.Windows.Forms.Button();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            ((System.ComponentModel.ISupportInitialize)(this.greskiDG)).BeginInit();
            this.SuspendLayout();
            // 
            // btnZatvori
            // 
            this.btnZatvori.Location = new System.Drawing.Point(432, 432);
            this.btnZatvori.Name = "btnZatvori";
            this.btnZatvori.TabIndex = 2;
            this.btnZatvori.Text = "Затвори";
            this.btnZatvori.Click += new System.EventHandler(this.btnZatvori_Click);
            // 
            // btnZapisi
            // 
            this.btnZapisi.Location = new System.Drawing.Point(872, 432);
            this.btnZapisi.Name = "btnZapisi";
            this.btnZapisi.Size = new System.Drawing.Size(104, 23);
            this.btnZapisi.TabIndex = 3;
            this.btnZapisi.Text = "Запиши во фајл";
            this.btnZapisi.Click += new System.EventHandler(this.btnZapisi_Click);
            // 
            // greskiDG
            // 
            this.greskiDG.AllowNavigation = false;
            this.greskiDG.BackgroundColor = System.Drawing.SystemColors.Control;
            this.greskiDG.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.greskiDG.CaptionBackColor = System.Drawing.Color.LightBlue;
            this.greskiDG.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.greskiDG.CaptionText = "Грешки и предупредувања добиени од проверката на МПП пријавата";
            this.greskiDG.DataMember = "";
            this.greskiDG.ForeColor = System.Drawing.Color.Red;
            this.greskiDG.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.helpProvider1.SetHelpNavigator(this.greskiDG, System.Windows.Forms.HelpNavigator.Topic);
            this.greskiDG.Location = new System.Drawing.Point(8, 8);
            this.greskiDG.Name = "greskiDG";
            this.greskiDG.ReadOnly = true;
            this.helpProvider1.SetShowHelp(this.greskiDG, true);
            this.greskiDG.Size = new System.Drawing.Size(976, 416);
            this.greskiDG.TabIndex = 1;
            this.greskiDG.MouseDown += new System.Windows.Forms.MouseEventHandler(this.greskiDG_MouseDown);
            this.greskiDG.Navigate += new System.Windows.Forms.NavigateEventHandler(this.greskiDG_Navigate);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "MPINClient_Help.chm";
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(24, 432);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.TabIndex = 4;
            this.btnPrint.Text = "Печати";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // pageSetupDialog1
            // 
            this.pageSetupDialog1.Document = this.printDocument1;
            // 
            // Dialog
            // 
            this.ClientSize = new System.Drawing.Size(990, 466);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.greskiDG);
            this.Controls.Add(this.btnZapisi);
            this.Controls.Add(this.btnZatvori);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dialog";
            this.helpProvider1.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "gjsfdghbfjks";
            ((System.ComponentModel.ISupportInitialize)(this.greskiDG)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Closing only hides the dialog, so its rows stay for the next time it is shown.
		/// </summary>
		private void btnZatvori_Click(object sender, System.EventArgs e)
		{
			this.Hide();
			form1.greskiDG.Visible=false;
            
        }
		
		/// <summary>
		/// Scales the form's position and size by width/1024 and height/768, then does the same for
		/// each direct child control. On a 1280x1024 screen the factors are 1.25 and about 1.333,
		/// so the 976x416 grid becomes 1220x555, with 554.67 rounded by Convert.ToInt16.
		/// </summary>
		private void resetSize()
		{			

			int screenHeight=System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Height;
			int screenWidth=System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width;
			double ax=screenWidth*1.0/1024.0;
			double by=screenHeight*1.0/768.0;
			this.SetBounds(System.Convert.ToInt16((this.Location.X*ax)),System.Convert.ToInt16((this.Location.Y*by)),System.Convert.ToInt16((this.Size.Width*ax)),System.Convert.ToInt16((this.Size.Height*by)));
			int i;
			for(i=0;i<this.Controls.Count;i++)
			{
				this.Controls[i].SetBounds(System.Convert.ToInt16((this.Controls[i].Location.X*ax)),System.Convert.ToInt16((this.Controls[i].Location.Y*by)),System.Convert.ToInt16((this.Controls[i].Size.Width*ax)),System.Convert.ToInt16((this.Controls[i].Size.Height*by)));
				// Fonts change only when the width is not 1024; the new size is 8.25 times the
				// width factor, which gives 10.3125 points at 1280.
				if(screenWidth!=1024)
					this.Controls[i].Font=new System.Drawing.Font("Sans Serif",(float)(8.25*ax));
			}					
		}

        /// <summary>
        /// Returns false without writing anything when savePateka returns an empty string.
        /// Otherwise it replaces Greski_pri_proverka.txt in that folder with one UTF-8 line per
        /// row, each cell followed by a tab, the last cell included.
        /// </summary>
        private bool zapisi_vo_fajl()
        {
         
			string pateka=form1.savePateka();
			if(pateka=="")
				return false;
		
        string filePath = pateka+"\\Greski_pri_proverka.txt";

        // The file is removed and recreated empty before the writer opens it; there is no catch,
        // so a failure here throws out of the click handler.
        if (File.Exists(filePath))
            File.Delete(filePath);
        FileStream fs = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write);
        fs.Close();

        using (StreamWriter sw = new StreamWriter(filePath,false,System.Text.Encoding.UTF8))
        {
            // Rows are written in the table's insertion order, not in the sorted order the grid
            // shows.
            for (int i = 0; i < greski.Tables[0].Rows.Count; i++)
            {
                for (int j = 0; j < greski.Tables[0].Columns.Count; j++)
                    sw.Write(greski.Tables[0].Rows[i][j].ToString() + "\t");
                sw.WriteLine();
            }
            
        }
        return true;
        }

		private void btnZapisi_Click(object sender, System.EventArgs e)
		{
            // The message appears only when a file was actually written.
            if (zapisi_vo_fajl())
            MessageBox.Show(this, "Табелата со грешки е запишана во фајлот Greski_pri_proverka.txt", "УЈП-Запишување на грешки", MessageBoxButtons.OK, MessageBoxIcon.Information); 

		}
		public void reset()
		{
			// Clears the rows but keeps the columns, style and binding, so addRow or
			// setGreskiTable can fill the table again.
			greski.Tables[0].Rows.Clear();
		}

        /// <summary>
        /// Only clicks on cells do anything. In column 8 a click opens help. Anywhere else it works
        /// out which part of form1 holds the field, sets focus there, copies the row into form1's
        /// grid and hides the dialog.
        /// </summary>
        private void greskiDG_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.DataGrid grid = (System.Windows.Forms.DataGrid)sender;
			// Get the hit test info from the clickPoint  
			System.Windows.Forms.DataGrid.HitTestInfo hitTest = grid.HitTest(e.X, e.Y);
			int kod2=0;
			string p2="";
        DataRow[] wizcode;
        //proverka od 2015 za broj na ред
        int redZaGreska = 0;
        string help;
      
        if (hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                if(hitTest.Column ==8)
				{
					// Column 5 holds the zero-padded code, so "007" converts to 7.
					kod2=Convert.ToInt32(greskiDG[hitTest.Row, 5]);
					if(kod2>0)
					{
						wizcode=err.Tables[0].Select("[Inconsistency code]="+greskiDG[hitTest.Row, 5]);
						// A missing entry or a help topic that cannot be shown is caught, and the
						// click then does nothing.
						try
						{
							if(wizcode[0][3].ToString()!="")//Hint
							System.Windows.Forms.Help.ShowHelp(greskiDG,helpProvider1.HelpNamespace,wizcode[0][3].ToString()); 
						}
						catch(Exception)
						{
						}
					}
					else
					{
						// For code 0 the topic is the field text with its dots removed, plus
						// .html, so field 1.2.3 opens 123.html.
						help=greskiDG[hitTest.Row, 2].ToString();						
						string[] sz=help.Split('.');
						string s="";
						for(int i=0;i<sz.Length;i++)
							s+=sz[i];
						s=s+".html";
						try
						{
							System.Windows.Forms.Help.ShowHelp(greskiDG, helpProvider1.HelpNamespace, s); 
						}
						catch(Exception)
						{
						}
							
					}
				}
				else
				{
					//proverka od 2015 za broj na ред
					if (!(greskiDG[hitTest.Row, 0].ToString().Equals("0")))
					{
                        // A cell showing 0 skips this step, so redZaGreska stays 0.
                        redZaGreska = Convert.ToInt32(greskiDG[hitTest.Row, 0]);
                        if (redZaGreska > 0)
                            redZaGreska--; // indeks red vo detailDG e za 1 pomal od red vo t.p.01.1
					}
					kod2=Convert.ToInt32(greskiDG[hitTest.Row, 5]);
					// Sets where focus goes: 3 means a detail-grid cell, 2 a box in del2 and 1 a
					// box in del1. With -999 or 0 no focus moves, but the row is still copied and
					// the dialog hidden.
					int type=-999;
					if(kod2==0)
					{
						// For code 0, a row number makes the field a detail-grid field; otherwise
						// the first character of the field text selects type 1 or 2.
						p2=greskiDG[hitTest.Row, 2].ToString();
						if (!(greskiDG[hitTest.Row, 0].ToString().Equals("0")))
                            type = 3;
                        else
                        {
                            string tip = p2.Substring(0, 1);
                            if (tip == "1") //пцол
                                type = 1;
                            else
                                if (tip == "2")//осигурувањe
                                type = 2;
                        }
					}
					else
					{
						// For other codes the field is column 1 of the err entry and its first
						// digit is the type, so field 2.15 gives 2; a code with no entry gives 0.
						wizcode=err.Tables[0].Select("[Inconsistency code]="+greskiDG[hitTest.Row, 5]);
						if(wizcode.Length>0)
						{
							if(wizcode[0][1].ToString()!="")
							{
								p2=Convert.ToString(wizcode[0][1]);
								type=Convert.ToInt16(p2.Substring(0,1));
							}
						}
						else
							type=0;
					}
					if(type==3)//detailDG
					{
                        // The cell's row comes from redZaGreska and its column from mapping the
                        // field name.
                        int col = form1.mapField2Grid(p2);
                        form1.detailDG.CurrentCell =
                            new DataGridCell(redZaGreska, col);
					}
					else if(type==2)
					{
						int pos=form1.mapField2TxtBoxH2(p2);
						form1.del2[pos].Focus();
					}
					else if(type==1)
					{
						int pos=form1.mapField2TxtBoxH1(p2);
                        form1.del1[pos].Focus();
					}

					postaviGreskiFGvoForma(hitTest.Row);
					this.Hide();
                    form1.Focus();
				}			
		}

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Nothing is printed unless the print dialog is confirmed.
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                // The page settings throw as well when no printer is installed.
                try
                {
                    // Landscape with margins of 1, in hundredths of an inch, leaves almost the
                    // whole sheet to the 1050-unit-wide table.
                    printDocument1.DefaultPageSettings.Landscape = true;
                    printDocument1.DefaultPageSettings.Margins.Left = 1;
                    printDocument1.DefaultPageSettings.Margins.Top = 1;
                    printDocument1.DefaultPageSettings.Margins.Right= 1;
                    printDocument1.DefaultPageSettings.Margins.Bottom = 1;
                    printDocument1.Print();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Грешка при печатење: " + ex.Message, "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Setting the counters back makes the next job start at row 0 and page 1 after
                    // a failed one.
                    linesPrinted = 0;
                    brStr = 1;
                }
            }
        }

        /// <summary>
        /// Each call draws the title line, the column headings and a rule, then rows from
        /// linesPrinted on, until y comes within 100 of the bottom margin. Columns sit at fixed
        /// offsets, with an extra gap of p30 = 10 before the field column, so the description
        /// starts at x+30+30+30+80+30+50+10 = x+260 and the computed values at x+830.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            int x = e.MarginBounds.Left;
            int y = e.MarginBounds.Top;

            Brush brush = new SolidBrush(Color.Black);


            Brush br1 = new SolidBrush(Color.DarkGray);
            Pen upen = new Pen(br1, 1);

            Font f1 = new Font("Arial", 7.0F);
            Font f2 = new Font("Arial", 6.0F, FontStyle.Italic);
            Font f3 = new Font("Arial", 7.0F, FontStyle.Bold);
            int h = f1.Height;


            // red is the space after the title line; m is added to the font height between lines.
            int red = 50, p30 = 10, m = 10, red_w = 30, p30_w = 30, pole_w = 30, emb_w = 80, G_w = 30, sifra = 50, opis=570, pv = 150;

            Graphics g = e.Graphics;
            // Mono's printer graphics clip text drawn in a layout rectangle away entirely.
            StringFormat bezKlip = new StringFormat(StringFormatFlags.NoClip);


            RectangleF red_r, p30_r, pole_r, sifra_r, gp_r, embg_r, opis_r, pv_r;
           
            // The title joins form1's two header fields and Form1.gethdr20 into one string.
            string[] arr = new string[6] { "Грешки при проверка на МПИН-Пријава за:", form1.hdr1[0].getContentString(), "/", form1.hdr1[1].getContentString(), " за даночен број: ", Form1.gethdr20() };
            g.DrawString(String.Concat(arr), f2, br1, x, y);
            y = y + h + red;

            red_r = new RectangleF(x, y, red_w, h);
            p30_r = new RectangleF(x + red_w, y, p30_w, h);
            pole_r = new RectangleF(x + red_w + p30_w + p30, y, pole_w, h);

            embg_r = new RectangleF(x + red_w + p30_w + pole_w + p30, y, emb_w, h);
            gp_r = new RectangleF(x + red_w + p30_w + pole_w + emb_w + p30, y, G_w, h);
            sifra_r = new RectangleF(x + red_w + p30_w + pole_w + emb_w + G_w + p30, y, sifra, h);
            opis_r = new RectangleF(x + red_w + p30_w + pole_w + emb_w + sifra + G_w + p30, y, opis, h);
            pv_r = new RectangleF(x + red_w + p30_w + pole_w + emb_w + sifra + G_w + opis + p30, y, pv, h);


            string[] s1 = new string[] { "Ред", "3.0", "Поле", "ЕМБГ", "Г/П", "Шифра", "Опис", "Пресметани Вредности" };
            e.Graphics.DrawString(s1[0], f3, brush, red_r, bezKlip);
            e.Graphics.DrawString(s1[1], f3, brush, p30_r, bezKlip);
            e.Graphics.DrawString(s1[2], f3, brush, pole_r, bezKlip);         
            e.Graphics.DrawString(s1[3], f3, brush, embg_r, bezKlip);
            e.Graphics.DrawString(s1[4], f3, brush, gp_r, bezKlip);
            e.Graphics.DrawString(s1[5], f3, brush, sifra_r, bezKlip);
            e.Graphics.DrawString(s1[6], f3, brush, opis_r, bezKlip);
            e.Graphics.DrawString(s1[7], f3, brush, pv_r, bezKlip);
            y = y + h + m;
            e.Graphics.DrawLine(upen, x, y, x + 1050,y);
            y = y + h + m;

            for (int i = this.linesPrinted; i < greski.Tables[0].Rows.Count; i++)
            {
                linesPrinted++;
                red_r.Y = p30_r.Y = pole_r.Y = embg_r.Y = gp_r.Y = sifra_r.Y = opis_r.Y = pv_r.Y = y;
                // Only the first eight columns print; column 8, the help marker, is left out.
                for (int z = 0; z < greski.Tables[0].Columns.Count - 1; z++)
                    switch (z)
                    {
                        // Cells are read through greskiDG, so rows print in the grid's displayed
                        // order.
                        case 0: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, red_r, bezKlip); break;
                        case 1: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, p30_r, bezKlip); break;
                        case 2: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, pole_r, bezKlip); break;
                        case 3: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, embg_r, bezKlip); break;                      
                        case 4: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, gp_r, bezKlip); break;
                        case 5: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, sifra_r, bezKlip); break;
                        case 6: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, opis_r, bezKlip); break;
                        case 7: e.Graphics.DrawString(greskiDG[i, z].ToString(), f1, brush, pv_r, bezKlip); break;
                    }
                y = y + h + m;

                // Page break 100 units above the bottom margin leaves room for the page number
                // drawn at Bottom - 80; while rows remain, returning here keeps linesPrinted and
                // brStr for the next PrintPage call.
                if (y >= e.MarginBounds.Bottom - 100)
                {
                    e.Graphics.DrawString(brStr.ToString(), f1, brush, e.MarginBounds.Right - 100, e.MarginBounds.Bottom - 80);
                    // HasMorePages is set only when rows remain, so a page that ends exactly on
                    // the last row finishes the job without an empty page, and, as the last page
                    // below, starts the next Print again at row 0, page 1.
                    if (linesPrinted < greski.Tables[0].Rows.Count)
                    {
                        e.HasMorePages = true;
                        brStr++;
                    }
                    else
                    {
                        linesPrinted = 0;
                        brStr = 1;
                    }
                    // Brushes, pen and fonts are created afresh on each call, so each call
                    // disposes of them before returning.
                    brush.Dispose(); br1.Dispose(); upen.Dispose(); f1.Dispose(); f2.Dispose(); f3.Dispose();
                    return;
                }
            }
            // Reached when the remaining rows fit on this page; it ends the job and resets both
            // counters for the next Print.
            e.Graphics.DrawString(brStr.ToString(), f1,brush,e.MarginBounds.Right-100, e.MarginBounds.Bottom-80);
            e.HasMorePages = false;
            linesPrinted=0;
            brStr = 1;
            brush.Dispose(); br1.Dispose(); upen.Dispose(); f1.Dispose(); f2.Dispose(); f3.Dispose();
        }

        private void greskiDG_Navigate(object sender, NavigateEventArgs ne)
        {

        }




        /// <summary>
        /// For each of the first brRedoviOsigurenik entries of redoviOsigurenik, reads the row
        /// number shown in form1's detail grid for that row, then deletes every result row whose
        /// column 0 matches it as text.
        /// </summary>
        public void otstraniDadeniRedovi(int[,] redoviOsigurenik,int brRedoviOsigurenik)
        {
        for(int i=0;i<brRedoviOsigurenik;i++)
                {
                    int j = 0;
                    // j moves on only when nothing was deleted, because a deletion drops that row
                    // from the view and shifts the next row into position j.
                    while (j < greski.Tables[0].Rows.Count)
                        if (greski.Tables[0].DefaultView[j][0].ToString().Equals(form1.detailDG[redoviOsigurenik[i,0], form1.mapField2Grid("Ред")].ToString())) 
                        {
                            greski.Tables[0].DefaultView[j].Delete();
                        }
                        else
                            j++;
                }
        }
	   }
}
