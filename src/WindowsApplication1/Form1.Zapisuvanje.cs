/*
 * Writes the form's current data to a text file in a folder per tax number and year, and handles
 * the grid's sorting, horizontal scrolling, clearing, employee search and copying to a removable
 * drive. savePateka supplies the save folder and installs key files on first use.
 * zapisi_megu_sostojba and disketa_Click both build file names from hdr2[0] and hdr1 fields 1, 0,
 * 2 and 3. hdr1 and hdr2 are kept in step with the del1 and del2 labels through the mapH1 and
 * mapH2 tables. The scrolling methods share firstVisibleColumn, lastVisibleColumn, range and
 * pozicijaPanel2X, and move panel2 and panel3 together with the grid's column mappings.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;

namespace WindowsApplication1
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{

    /// <summary>
    /// Saves the current state as a text file in code page 1251. It first syncs the header fields
    /// from their labels and picks a free file name. After the user confirms, it writes one
    /// parameter line, one line for part 1, one for part 2 and one line per detail row. Any
    /// exception, including those rethrown by the inner checks, reaches the outer catch, which
    /// closes the progress dialog and appends the error to log.txt.
    /// </summary>
    private void zapisi_megu_sostojba(object sender, System.EventArgs e)
		{
			try
			{
				// An empty path means the user declined or cancelled a folder or key step in
				// savePateka, so nothing is written.
				string path=savePateka();
				if(path=="")
					return;
				int i=0;
				int count=mapH1.Rows.Count;
				for(int row = 0; row < count; row++)
				{
					// Each mapH1 row maps to a del1 label index, and rows whose index is past the
					// end of the label array are skipped. The label text is stored into hdr1 and
					// then replaced by the field's own string form, so the label shows what will
					// be written.
					int id=mapH1data2label(row);
					if(id<this.del1.Length)
					{
						hdr1[row].setContent(del1[id].Text);
					this.del1[id].Text=this.hdr1[row].getContentString();}
				}
			
			hdr2[0].setContent(this.del2[mapH2data2label(0)].Text);
                // The name is priv_MPI3_ followed by hdr2[0] and hdr1 fields 1, 0, 2 and 3, joined
                // by underscores.
                string f = "priv_MPI3_" + hdr2[0].getContentString() + "_" + this.hdr1[1].getContentString() + "_" + this.hdr1[0].getContentString() + "_" + this.hdr1[2].getContentString() + "_" + this.hdr1[3].getContentString() + ".txt";
				// While the name is taken, a counter suffix is added and raised: if the plain name
				// and _1 both exist, the loop settles on _2.
				while(System.IO.File.Exists(path+"\\"+f))
				{
					Console.WriteLine("{0} already exists.", f);
					i++;
					f = "priv_MPI3_" + hdr2[0].getContentString() + "_" + hdr1[1].getContentString() + "_" + hdr1[0].getContentString() + "_" + hdr1[2].getContentString() + "_" + hdr1[3].getContentString() + "_" + i + ".txt";
				}
				if(MessageBox.Show("Дали сакате да се запише фајлот "+f+"?","УЈП",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
				{
					f=path+"\\"+f;
					this.updatefields("Интерно ажурирање на податоците. Причекајте ....",false);
                    // Creates or truncates the file and closes the handle before the StreamWriter
                    // reopens it in overwrite mode.
                    System.IO.File.CreateText(f).Close();
					this.progresDijalog = new Progres("Запишување во излезни фајлови");
					using(System.IO.StreamWriter outfile=new System.IO.StreamWriter(f,false,System.Text.Encoding.GetEncoding(1251)))
					{
						string strFileLine="";
						this.progresDijalog.faza("Запишување на месечни параметри",5);
						try
						{
							// Probe only: if the strukturaB table is missing or its row 2, column
							// 1 is not a number in this.culture, the table is reloaded, and if the
							// reload fails the save is aborted.
							System.Convert.ToDouble(this.strukturaB.Tables[0].Rows[2][1], this.culture);
						}
						catch (System.Exception e1)
						{
							if(!this.loadStrukturaB())
							{
								System.Windows.Forms.MessageBox.Show("Не постои структурата во која се внесени даночните граници. Прво е потребно да се направи валидација на податоците");
								throw e1;
							}
						}
						try
						{
							// A zero A3, C3 or E2 is treated as not yet loaded, and the values are
							// fetched for the year and month held in hdr1[1] and hdr1[0].
							// mpp_promena sets E2 to 0 when mppTB is empty or cannot be parsed.
							if(this.A3==0||this.C3==0)
								this.parametri.loadFinancialDataACD(this.hdr1[1].getContentString(),this.hdr1[0].getContentString());
							if(this.E2==0)
							{
								this.parametri.loadFinancialDataGrossSalaryIndicator();
								this.parametri.loadFinancialDataE(this.hdr1[1].getContentString(),this.hdr1[0].getContentString(),monCode);
							}
						}
						catch (System.Exception e1)
						{
							System.Windows.Forms.MessageBox.Show("Не постои структурата во која се внесени даночните вредности. Прво е потребно да се направи валидација на податоците");
							throw e1;
						}
						

						// The first line holds E2, A3, C3, D5, C4, C5, C6 and the gross salary
						// indicator, each followed by a semicolon and formatted with this.culture.
						string strChangeLine = this.E2.ToString(this.culture)+ ";" + this.A3.ToString(this.culture) + ";" +
							this.C3.ToString(this.culture) + ";" + this.D5.ToString(this.culture) + ";" + this.C4.ToString(this.culture) + ";" + C5.ToString(this.culture)
							+ ";" + C6.ToString(this.culture) + ";" + this.parametri.loadFinancialDataGrossSalaryIndicator().ToString(this.culture)+";";
						// Four limits follow, from column 1 of rows 2 to 5. A value of 0 or
						// 99999999 leaves its slot empty, so the values 100, 99999999, 0, 250 give
						// "100;;;250;".
						for(int rw=0;rw<4;rw++)
						{
							if(System.Convert.ToDouble(this.strukturaB.Tables[0].Rows[2+rw][1],this.culture)!=99999999&&System.Convert.ToDouble(this.strukturaB.Tables[0].Rows[2+rw][1],this.culture)!=0)
								strChangeLine+=this.strukturaB.Tables[0].Rows[2+rw][1].ToString();
							strChangeLine+=";";
						}
						// Five values follow, from column 2 of rows 2 to 6, and each is left empty
						// when it is 0.
						for(int rw=0;rw<5;rw++)
						{
							if(System.Convert.ToDouble(this.strukturaB.Tables[0].Rows[2+rw][2],this.culture)!=0)
								strChangeLine+=this.strukturaB.Tables[0].Rows[2+rw][2].ToString();
							strChangeLine+=";";
						}

						outfile.WriteLine(strChangeLine);
						// Each mapH1 row becomes a mapItem pairing a data field index with an
						// output position, and the list is then ordered by mapItem's own
						// comparison.
						ArrayList mapList = new ArrayList();
						foreach(DataRow row in this.mapH1.Rows)
						{
							mapItem item = new mapItem();
							item.data_block_cell = System.Convert.ToInt32(row["data_block_cell"]);
							item.output_file_cell = System.Convert.ToInt32(row["output_file_cell"]);
							mapList.Add(item);
						}
						mapList.Sort();
						this.progresDijalog.faza("Запишување на полињата од дел 1",5);

						foreach(mapItem item in mapList)
						{
							// The walk stops at the first item whose output position is 5, so that
							// item and every item ordered after it are left out of the part 1
							// line.
							if(item.output_file_cell==5)
								//broj na red od del 1 od filmata za presmetka da ne se zema
								break;
							// Fields are joined with no separator; each izlez() gives the field's
							// output form.
							strFileLine+=this.hdr1[item.data_block_cell].izlez();
						}
						outfile.WriteLine(strFileLine);

						mapList.Clear();
						this.progresDijalog.faza("Запишување на полињата од дел 2",5);
						strFileLine="";
						// Part 2 uses the same map-and-sort step on mapH2, with no cut-off.
						foreach(DataRow row in this.mapH2.Rows)
						{
							mapItem item = new mapItem();
							item.data_block_cell = System.Convert.ToInt32(row["data_block_cell"]);
							item.output_file_cell = System.Convert.ToInt32(row["output_file_cell"]);
							mapList.Add(item);
						}
						mapList.Sort();
						foreach(mapItem item in mapList)
							strFileLine+=hdr2[item.data_block_cell].izlez();
						outfile.WriteLine(strFileLine);

						// Integer division: with more than 85 employee rows the step is 0, and
						// with no rows at all there is no step.
						int increment=this.detaillist.Length>0 ? 85/this.detaillist.Length : 0;

						this.progresDijalog.faza("Запишување на полињата од дел 3 ред ",0);

						mapList.Clear();
						foreach(DataRow row in this.map.Rows)
						{
							mapItem item = new mapItem();
							item.data_block_cell = System.Convert.ToInt32(row["data_block_cell"]);
							item.output_file_cell = System.Convert.ToInt32(row["output_file_cell"]);
							// Map rows whose data_block_cell is -1 have no source field, so they
							// are left out of every detail line.
							if(item.data_block_cell==-1)
								continue;
							mapList.Add(item);
						}
						mapList.Sort();


						// Writes one line per detail row from the same sorted map, and the
						// progress dialog advances by increment for each row.
						for(int i2=0;i2<this.detaillist.Length;i2++)
						{

							strFileLine="";

							this.progresDijalog.oneRow("Обработка на ред:"+(i2+1),increment);
							foreach(mapItem item in mapList)
								strFileLine += ((DetailItem[])this.detaillist[i2])[item.data_block_cell].izlez();
							outfile.WriteLine(strFileLine);
						}

					}
					this.progresDijalog.faza("Крај на запишувањето",100);
					this.progresDijalog.Close();
					System.Windows.Forms.MessageBox.Show("Фајлот е успешно запишан");
				}
			}
			catch (System.Exception e2)
			{
                // The error path closes progresDijalog and appends the message and stack trace to
                // log.txt in the user's local application data folder; FileMode.Append creates the
                // file if it does not exist.
                Console.WriteLine(e2.Message);
                this.progresDijalog.Close();
                MessageBox.Show("Грешка при запишување на фајлот", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
                using(System.IO.FileStream fs = System.IO.File.Open(Application.LocalUserAppDataPath +"\\log.txt", System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.None))
                {
                    using(StreamWriter log = new StreamWriter(fs))
                    {
                        log.WriteLine("zapisuvanje na megu sostojba");
                        log.WriteLine("---------------------------");
                        log.WriteLine(e2.Message);
                        log.WriteLine(e2.StackTrace);
                        log.WriteLine("********************");
                    }
                }
                return;
			}
		}
		/// <summary>
		/// Shows DetailsTable in the grid and orders the default view of Tables[0] by column 3.1.
		/// descending, then by 3.30. and Ред ascending.
		/// </summary>
		private void sortPINrow()
		{
			this.detailDG.DataSource=myDataSet.Tables["DetailsTable"];
			myDataSet.Tables[0].DefaultView.Sort = "[3.1.] DESC, [3.30.] ASC,[Ред] ASC";
			updatefields("Подредување на податоците по матичен број. Причекајте ....",false);
		}
		/// <summary>
		/// Shows Tables[0] in the grid again, ordered by Ред.
		/// </summary>
		private void sortBack()
		{
			this.detailDG.DataSource=myDataSet.Tables[0];
			myDataSet.Tables[0].DefaultView.Sort = "[Ред] ASC";
			updatefields("Подредување на податоците по реден број. Причекајте ....",false);
		}
		/// <summary>
		/// Sorts detaillist in place by the integer value of each row's first field, then rebuilds
		/// the data tables in that order. Array.Sort's key/item overload moves each row with its
		/// key, and rows with equal keys may change their relative order.
		/// </summary>
		private void sortPIN()
		{
			updatefields("Подредување на податоците по матичен број. Причекајте ....",false);
			int []pins = new int[this.detaillist.Length];
			for(int i=0;i<this.detaillist.Length;i++)
                pins[i] = ((DetailItem[])this.detaillist[i])[0].getContentInt();
			System.Array.Sort(pins,this.detaillist);
			this.MakeDataTables(false);
		}

		private void sortBtn_Click(object sender, System.EventArgs e)
		{
			this.sortPIN();
		}

		#region boiler-plate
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
		#endregion

		#region layout
		/// <summary>
		/// Turns a scroll percentage into the first and last visible detail columns. lastColumn is
		/// found by summing column widths from the right until they fill the scroll bar's width,
		/// then adding six to the index where that stops. The pixel offset is u =
		/// percent/100*range, so 50 percent with a range of 2000 gives u = 1000. The column under u
		/// is picked, moving to the next column when u lies past half its width, and one more
		/// column is taken at 100 percent.
		/// </summary>
		void skoliraj(double percent)
		{
			int vcs = this.hScrollBar1.Width;
			
			// Moves panel2 back to its base X first; setFirstVisibleColumnInDG shifts it again at
			// the end.
			this.panel2.Location = new System.Drawing.Point(this.pozicijaPanel2X, this.panel2.Location.Y);
									
			int numberofcols;
			int realvcs;
			
			numberofcols = this.myDataSet.Tables["DetailsTable"].Columns.Count-1;
			realvcs = 0;
			for(;realvcs < vcs; numberofcols--)
				realvcs += this.detailDG.TableStyles[0].GridColumnStyles[numberofcols].Width;
			numberofcols+=6;
			int lastColumn=numberofcols;

			double u = percent/100.0*this.range;

			this.firstVisibleColumn = brojFiksniPolinja;
			int sum=0;
			int i=0;
			// i ends one past the column whose width carries the running sum past u: with every
			// column 80 pixels wide and u = 200, the loop stops at i = 3.
			for(;sum <= u;i++)
			{
				sum+=this.detailDG.TableStyles[0].GridColumnStyles[i].Width;
			}
			double x=0;
			// x is u measured from the X of the panel2 control for column i; that control's index
			// is the column count minus twice brojFiksniPolinja, plus i.
			x=u-this.panel2.Controls[this.myDataSet.Tables["DetailsTable"].Columns.Count-2*brojFiksniPolinja+i].Location.X ;
			if(x>this.detailDG.TableStyles["DetailsTable"].GridColumnStyles[i].Width/2.0)
				this.firstVisibleColumn = i+1;
			else
				this.firstVisibleColumn = i;

			if(u==this.range)
				this.firstVisibleColumn++;
			if(this.firstVisibleColumn>lastColumn)
				this.firstVisibleColumn = lastColumn;
			this.lastVisibleColumn  = this.firstVisibleColumn;

			sum = 0;
			// Counts columns from the first visible one until their widths reach the scroll bar's
			// width or the columns run out; the loop's increment leaves i one past the last
			// column, hence --i.
			for(i=this.firstVisibleColumn;sum < vcs;i++)
			{
					if(i == this.myDataSet.Tables["DetailsTable"].Columns.Count)
					{
						break;
					}
					sum+=this.detailDG.TableStyles[0].GridColumnStyles[i].Width;
			}
			this.lastVisibleColumn = --i;
			

			setFirstVisibleColumnInDG(this.firstVisibleColumn);
			
		}
		private void skroliranje(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Adds LargeChange - 1 so the value follows the far end of the thumb, which lets it
			// reach the maximum because a scroll bar's user-set value stops at Maximum -
			// LargeChange + 1. NewValue 50 with LargeChange 10 gives 59, and anything above 100 is
			// capped.
			double value = e.NewValue + this.hScrollBar1.LargeChange - 1;
			if(value>100)
				value=100;
			skoliraj(value);
		}
		/// <summary>
		/// Hides the non-fixed columns before fvc + brojFiksniPolinja/2 by clearing their
		/// MappingName and binds the rest to their DataTable column names. It then moves panel2 and
		/// panel3 left by the X of that column's panel2 control, so they stay aligned with the
		/// grid.
		/// </summary>
		private void setFirstVisibleColumnInDG(int fvc)
		{
			fvc+=brojFiksniPolinja/2;
			for(int i=brojFiksniPolinja;i<this.myDataSet.Tables["DetailsTable"].Columns.Count;i++)
			{
				if(i<fvc)
					this.detailDG.TableStyles[0].GridColumnStyles[i].MappingName= "";
				else
					this.detailDG.TableStyles[0].GridColumnStyles[i].MappingName = this.myDataSet.Tables["DetailsTable"].Columns[i].ColumnName;
			}
			int pomesti = 0;
			if(fvc>brojFiksniPolinja)
			{
				pomesti = this.panel2.Controls[this.myDataSet.Tables["DetailsTable"].Columns.Count-2*brojFiksniPolinja+fvc].Location.X ;
			}
			this.panel2.Location = new System.Drawing.Point(this.pozicijaPanel2X-pomesti, this.panel2.Location.Y);
			this.panel3.Location = new System.Drawing.Point(this.pozicijaPanel2X-pomesti, this.panel3.Location.Y);
			
			// The terms reduce to panel2's right edge (its X plus its width) plus the vertical
			// scroll bar's width: panel2 at X -200 and 1500 wide, with a 17-pixel scroll bar,
			// gives 1317.
			int sW = this.detailDG.RowHeaderWidth + this.panel5.Width + (this.panel2.Size.Width - ((this.panel5.Size.Width + this.detailDG.RowHeaderWidth) - this.panel2.Location.X));
			sW+=(this.sirinaVerticalScroll);
			this.detailDG.Size = new System.Drawing.Size(sW, this.detailDG.Size.Height);
			primeniKoloni();
			this.panel3.SendToBack();

		}


		/// <summary>
		/// Shows the columns from pockol onward, with pockol capped at 35. Hidden columns lose
		/// their mapping, and panel2, panel3, the grid and both labels are moved or narrowed by the
		/// total width of the hidden columns.
		/// </summary>
		public void promeniPozicija(int pockol)
		{
			if(pockol>35)
				pockol=35;
			for(int i=brojFiksniPolinja;i<this.myDataSet.Tables["DetailsTable"].Columns.Count;i++)
			{
				if(i<pockol)
					this.detailDG.TableStyles[0].GridColumnStyles[i].MappingName = "";
				else
					this.detailDG.TableStyles[0].GridColumnStyles[i].MappingName = this.myDataSet.Tables[0].Columns[i].ColumnName;
			}
			int razlika=0;
			for(int i=brojFiksniPolinja;i<pockol;i++)
			{
				razlika+=this.detailDG.TableStyles[0].GridColumnStyles[i].Width;
			}
			// Convert.ToInt16 throws OverflowException if a position or size falls outside the
			// Int16 range.
			this.panel2.SetBounds(System.Convert.ToInt16(this.pozicijaPanel2X - razlika), System.Convert.ToInt16(this.panel2.Location.Y), System.Convert.ToInt16(this.panel2.Size.Width), System.Convert.ToInt16(this.panel2.Size.Height));
			this.panel2.SendToBack();
			
			this.panel3.SetBounds(System.Convert.ToInt16(this.pozicijaPanel2X - razlika), System.Convert.ToInt16(this.panel3.Location.Y), System.Convert.ToInt16(this.panel3.Size.Width), System.Convert.ToInt16(this.panel3.Size.Height));
			this.panel3.SendToBack();

			this.detailDG.Width = (this.pozicijaPanel2X + this.panel2.Width - razlika);
			primeniKoloni();
			this.labelDel3.Width = (this.pozicijaPanel2X + this.panel2.Width - razlika + 15);
			this.labelDel4.Width = (this.pozicijaPanel2X + this.panel2.Width - razlika + 15);
		}
		/// <summary>
		/// Moves the scroll bar so that column kol is shown. The X of its panel2 control as a share
		/// of range gives the percentage, rounded to a whole number and kept between 0 and 100: X
		/// 300 with a range of 1200 gives 25. A column at or before brojFiksniPolinja gives 0.
		/// </summary>
		public void pomestiScroll(int kol)
		{
			double p = 0;
			if(kol>brojFiksniPolinja)
			{
				int difference = this.panel2.Controls[this.myDataSet.Tables["DetailsTable"].Columns.Count-2*brojFiksniPolinja+kol].Location.X ;
				p = System.Convert.ToInt16(difference*1.0/this.range*100);
				
				if(p>100)
					p=100;
				else if(p<0) 
					p=0;

			}

			// Setting Value from code does not raise the Scroll event, so skoliraj is called
			// directly.
			this.hScrollBar1.Value = (int)p;
			skoliraj(p);
		}
#endregion

		/// <summary>
		/// Opens the parameter dialog with the values in del1[1] and del1[0], in that order.
		/// </summary>
		private void mesecni_Click(object sender, System.EventArgs e)
		{							
			this.parametri.show(this.del1[1].Text,this.del1[0].Text);
		}

		/// <summary>
		/// Disables validateO and opens the delete dialog modally, passing it this form.
		/// </summary>
		private void izbrisi_click(object sender, System.EventArgs e)
		{
			
			this.validateO.Enabled = false;
			
			delete delDialog = new delete(this);
			delDialog.ShowDialog();
		}
		/// <summary>
		/// After the user confirms, clears all data. It disables pratiBtn, greskiBtn and disketa,
		/// hides greskiDG, scrolls back to the first column and reinitializes the data. It then
		/// empties every del1, del2 and del4 label and mppTB. del1 and del2 are cleared through the
		/// label-to-data mapping, so the matching hdr1 and hdr2 fields are emptied as well.
		/// </summary>
		public void izbrisi_se()
		{
			if(MessageBox.Show("Дали сакате да ги избришете тековните податоци?","УЈП",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
			{
				this.pratiBtn.Enabled = false;
				this.greskiBtn.Enabled = false;
				this.disketa.Enabled = false;
				this.greskiDG.Visible = false;
				// Resets the view to the first column after the fixed ones and the scroll to 0
				// before the data is reinitialized.
				this.promeniPozicija(brojFiksniPolinja);
				this.hScrollBar1.Value = 0;
				this.initializeData();
				int i;
				for(i = 0;i<this.del1.Length;i++)
				{
					this.del1[i].Text = "";
					int j = this.mapH1label2data(i);
					this.hdr1[j].setContent(this.del1[i].Text); 
				}
				for(i = 0;i<this.del2.Length;i++)
				{
					this.del2[i].Text = "";
					int j = this.mapH2label2data(i);
					hdr2[j].setContent(this.del2[i].Text);
					
				}
				for(i = 0;i<this.del4.Length;i++)
					this.del4[i].Text = "";
				this.mppTB.Text = "";
			}
		}
		/// <summary>
		/// Does the same reset as izbrisi_se, but leaves the text of del1, del2, del4 and mppTB as
		/// it is.
		/// </summary>
		public void izbrisi_del3()
		{
			if(MessageBox.Show("Дали сакате да ги избришете тековните податоци?","УЈП",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
			{
				this.pratiBtn.Enabled = false;
				this.greskiBtn.Enabled = false;
				this.disketa.Enabled = false;
				this.greskiDG.Visible = false;
				this.promeniPozicija(brojFiksniPolinja);
				this.hScrollBar1.Value = 0;
                this.initializeData();
			}
		}

		/// <summary>
		/// Copies the .crp file named from the current header values from the save folder to the
		/// drive chosen in disk, overwriting any file of the same name. A nonzero verzijaFajl is
		/// added to the name. A missing source file or any copy error ends in the error message.
		/// </summary>
		private void disketa_Click(object sender, System.EventArgs e)
		{
			try
			{
				string path = savePateka();
				if(path == "")
					return;

				string filename;

				filename = "MPI3_" + hdr2[0].getContentString() + "_" + this.hdr1[1].getContentString() + "_" + this.hdr1[0].getContentString() + "_" + this.hdr1[2].getContentString() + "_" + this.hdr1[3].getContentString() + ".crp";
				if(this.verzijaFajl!=0)
					filename = "MPI3_" + hdr2[0].getContentString() + "_" + this.hdr1[1].getContentString() + "_" + this.hdr1[0].getContentString() + "_" + this.hdr1[2].getContentString() + "_" + this.hdr1[3].getContentString() + "_" + this.verzijaFajl + ".crp";

                System.IO.File.Copy(path+"\\"+filename,System.IO.Path.Combine(this.disk.SelectedItem.ToString(),filename),true);
                MessageBox.Show(this,"Податоците се префрлени на "+this.disk.SelectedItem.ToString(),"УЈП-префрлање на медиум",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch(Exception e2)
			{
                Console.WriteLine(e2.Message);
				MessageBox.Show(this,"Грешка при запишување на медиум","Запишување на медиум",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Finds and selects the findnext-th row whose column 2 text starts with embg, counting
		/// matches from 1. If nothing matches, the selection moves to row 0, column 1 and a message
		/// is shown. If there are matches but fewer than findnext, it returns false with no
		/// message. Example: matches in rows 0 and 3 with findnext 2 select row 3.
		/// </summary>
		public bool barajMBG(string embg, int findnext)
		{
			bool found = false;
			int foundcount = 0;
			for(int i=0;i<this.myDataSet.Tables["DetailsTable"].Rows.Count;i++)
			{
				if(this.detailDG[i,2].ToString().StartsWith(embg))
				{
					foundcount++;
					if(foundcount==findnext)
					{
						found = true;
						this.detailDG.CurrentCell = new DataGridCell(i,2);
						this.detailDG.CurrentRowIndex=i;
						break;
					}
				}
			}
			if(!found & foundcount==0)
			{
				this.detailDG.CurrentCell = new DataGridCell(0,1);
				MessageBox.Show(this,"Не постои вработен со внесениот МБГ.","Пребарување по МБГ",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}

			return found;
		}
		private void search_Click(object sender, System.EventArgs e)
		{
			BarajMBG barajDialog = new BarajMBG(this);
			barajDialog.ShowDialog();
		}
		/// <summary>
		/// Builds glFolder\tax number\year. On first use it installs the public .cer into
		/// glFolder\kod, and, for a new tax number, the .pfx into that number's kod folder. Returns
		/// "" when the user declines or a copy fails, the public key included.
		/// </summary>
		public string savePateka()
		{
			string danocen_index = this.dbTB.Text;
			string godina = this.godinaTB.Text;
			string folder = this.glFolder;
			// glFolder not existing means first run. If the user declines or cancels, the folder
			// stays missing and the check below returns "".
			if(!System.IO.Directory.Exists(folder))
			{
				if(MessageBox.Show(this,"Програмата ја стартувате по прв пат. Потребно е да го инсталирате јавниот код на УЈП. Дали го имате?","Код на УЈП",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
				{				
					this.openFileDialogKeys.FileName = "";
					this.openFileDialogKeys.Filter = "Јавен код (*.cer)|*.cer";
					this.openFileDialogKeys.Title = "Барање на јавен код на УЈП";
					if(this.openFileDialogKeys.ShowDialog() == DialogResult.OK)
					{
						string SourceFile;
						string FileName;

						try
						{
							SourceFile = this.openFileDialogKeys.FileName;
							FileName = System.IO.Path.GetFileName(SourceFile);
							System.IO.Directory.CreateDirectory(folder);
							System.IO.Directory.CreateDirectory(folder+"\\kod");
							System.IO.File.Copy(SourceFile,folder+"\\kod\\"+FileName,true);
						}
						catch(Exception ex)
						{
							Console.WriteLine(ex.Message);
							MessageBox.Show("Грешка при инсталацијата на клучот", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return "";
						}
						MessageBox.Show(this,"Успешна инсталација на клуч","Код на УЈП",MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
				}
			}
			if(System.IO.Directory.Exists(folder))
			{
				folder+="\\"+danocen_index;
				// Declining the private key or cancelling its dialog still continues. If the user
				// then agrees to the year folder, CreateDirectory on the year path also creates
				// the missing tax number folder.
				if(!System.IO.Directory.Exists(folder))
				{
					if(MessageBox.Show(this,"Прв пат обработувате податоци за даночниот број:"+danocen_index+". Дали сакате да се создаде папка за даночниот број "+danocen_index+"?","Запишување на излезен фајл",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
					{
						if(MessageBox.Show(this,"Потребно е да го инсталирате приватниот код за  "+danocen_index+". Дали го имате?","Код приватен",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
						{				
							this.openFileDialogKeys.FileName = "";
							this.openFileDialogKeys.Filter = "Приватен код (*.pfx)|*.pfx";
							this.openFileDialogKeys.Title = "Барање на приватен код за даночен број:"+danocen_index;
							if(this.openFileDialogKeys.ShowDialog() == DialogResult.OK)
							{
								string SourceFile;
								string FileName;

								try
								{
									SourceFile = this.openFileDialogKeys.FileName;
									FileName = System.IO.Path.GetFileName(SourceFile);
									System.IO.Directory.CreateDirectory(folder);
									System.IO.Directory.CreateDirectory(folder+"\\kod");
									System.IO.File.Copy(SourceFile,folder+"\\kod\\"+FileName,true);
								}
								catch(Exception ex)
								{
									Console.WriteLine(ex.Message);
									MessageBox.Show("Грешка при инсталацијата на клучот", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
									return "";
								}
								MessageBox.Show(this,"Успешна инсталација на приватниот клуч","Приватен клуч",MessageBoxButtons.OK,MessageBoxIcon.Information);
							}
						}
					}
					else
						return "";
				}
				// Declining the year folder returns "".
				folder+="\\"+godina;
				if(!System.IO.Directory.Exists(folder))
					if(MessageBox.Show(this,"Дали сакате да се создаде папка за годината "+godina+"?","Запишување на излезен фајл",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
						System.IO.Directory.CreateDirectory(folder);
					else
						return "";
			}
			else
				return "";
			
			return folder;
		}


		/// <summary>
		/// Runs only on the first layout: it records the time in m_dt, makes this form the splash
		/// screen's owner, then closes the splash and brings the form to the front.
		/// </summary>
		private void Form1_Layout(object sender, LayoutEventArgs e)
		{
		
			if(!this.m_bLayoutCalled)
			{
				this.m_bLayoutCalled = true;
				this.m_dt = DateTime.Now;
				if (SplashScreen.SplashForm != null)
					SplashScreen.SplashForm.Owner = this;
				this.Activate();
				this.BringToFront();
				SplashScreen.CloseForm();
				this.BringToFront();
			}
		}

		private void helpBtn_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this,this.helpProvider1.HelpNamespace);
		}

		/// <summary>
		/// Loads the tax parameters for del1[1] and del1[0] once both parse as Int16. If the ACD
		/// data cannot be loaded, the parameter dialog opens for entry; if the E data cannot be
		/// loaded, mppTB is cleared. Every exception, including one from a non-numeric entry, is
		/// swallowed.
		/// </summary>
		private void finansiskiParametri(object sender, System.EventArgs e)
		{
			if(this.del1[0].Text.Length>0&&this.del1[1].Text.Length>0)
			{
				
				try
				{
					System.Convert.ToInt16(this.del1[0].Text);
					System.Convert.ToInt16(this.del1[1].Text);
					if(!this.parametri.loadFinancialDataACD(this.del1[1].Text,this.del1[0].Text))
				    	this.parametri.show(this.del1[1].Text,this.del1[0].Text);
					this.parametri.loadFinancialDataGrossSalaryIndicator();
					if(!this.parametri.loadFinancialDataE(this.del1[1].Text,this.del1[0].Text,monCode))
						this.mppTB.Text="";
					this.notNeededContributions();
				}
				catch(Exception)
				{
				}
			
			}
		}

		/// <summary>
		/// When mppTB loses focus, its text goes to postaviE2 only if both del1 fields and the
		/// value itself parse; otherwise nothing happens.
		/// </summary>
		private void mpplostfocus(object sender, System.EventArgs e)
		{
			if(this.mppTB.Text.Length>0)
			{
				
				try
				{
					System.Convert.ToInt16(this.del1[0].Text);
					System.Convert.ToInt16(this.del1[1].Text);
					
					System.Convert.ToDouble(this.mppTB.Text,this.culture);

					this.parametri.postaviE2(this.del1[1].Text,this.del1[0].Text,this.mppTB.Text,monCode);
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// Pads a one-digit month with a leading zero, so 3 becomes 03. If the month then parses,
		/// the parameters are reloaded and mesecTB and godinaTB are copied into hdr1[0] and
		/// hdr1[1], which feed the output file names.
		/// </summary>
		private void mesecLostFocus(object sender,EventArgs e)
		{
			if(this.mesecTB.Text.Length>0)
			{
				try
				{
					if(this.mesecTB.Text.Length==1)
						this.mesecTB.Text="0"+this.mesecTB.Text;
					System.Convert.ToInt16(this.mesecTB.Text);
					this.finansiskiParametri(sender, e);
					this.hdr1[0].setContent(this.mesecTB.Text); 
					this.hdr1[1].setContent(this.godinaTB.Text); 
					this.notNeededContributions();
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// Keeps E2 in step with mppTB: empty or unparsable text sets it to 0, which
		/// zapisi_megu_sostojba treats as not loaded. modified is called in every case.
		/// </summary>
		private void mpp_promena(object sender, System.EventArgs e)
		{
			if(this.mppTB.Text.Length>0)
			{
				try
				{
					this.E2 = System.Convert.ToDouble(this.mppTB.Text,this.culture);
				}
				catch(Exception)
				{
					this.E2=0;
				}
			}
			else
			{
				this.E2=0;
			}
			this.modified(sender,e);
		
		}


    /// <summary>
    /// Gives static access to hdr2[0] as a string, the value that leads the output file names; hdr2
    /// is static, so no form instance is needed.
    /// </summary>
    public static string gethdr20()
		{
			return Form1.hdr2[0].getContentString();
		}

    }
  
}
