/*
 * Checks area and municipality codes, drives the status bar and progress bar, rebuilds the per-row
 * detail items from the grid or the details table, scales the form to the primary screen, and
 * writes the return file before encrypting it. updatefields fills detaillist and detaillistRowNum.
 * pratiBtn_Click reads detaillist, so updatefields must have run before a file is written. The
 * writer puts out semicolon-joined lines in code page 1251: the monthly parameters, then parts 1
 * and 2 ordered by the sorted mapH1 and mapH2 entries, then one line per detail row, a star line,
 * the computed fields and the product version. It then looks up exactly one certificate, one pfx
 * and one password file, and passes them to kriptiraj.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Diagnostics;

namespace WindowsApplication1
{
    /// <summary>
    /// Главна форма
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true only when exactly one row of the first strukturaM table has this AreaCode,
        /// so both an unknown code and a duplicated one give false. A null code is searched as an
        /// empty string. Single quotes are doubled so the value stays inside the Select filter's
        /// quoted literal; for example A'B is searched as 'A''B'.
        /// </summary>
        private bool loadArow(string pole23)
        {
            DataRow[] dataRows;

            dataRows = strukturaM.Tables[0].Select("[AreaCode]='" + (pole23 ?? "").Replace("'", "''") + "'"); 

            return dataRows.Length == 1;
        }

        /// <summary>
        /// Same rule as loadArow, applied to MuniCode in the second strukturaM table: a match
        /// counts only when it is unique, and null is searched as empty.
        /// </summary>
        private bool loadMrow(string pole210)
        {
            DataRow[] dataRows;

            dataRows = strukturaM.Tables[1].Select("[MuniCode]='" + (pole210 ?? "").Replace("'", "''") + "'");

            return dataRows.Length == 1;
        }

        private void greskiBtn_Click(object sender, System.EventArgs e)
        {
            // A disposed dialog cannot be shown again, so a fresh one is built and given the
            // greski table. A dialog that is still alive is reused with the table it already
            // holds.
            if(dijalog.IsDisposed)
            {
                dijalog = new Dialog(this);
                dijalog.setGreskiTable(greski);
            }

            InconsistencyList();
        }

        public void statusInfo(String s)
        {
            this.status.Text = s;
            // Refresh repaints at once, so the text shows up during the long loops that run on the
            // UI thread before any message pumping.
            this.Refresh();
        }

        public void statusProgresInit()
        {
            // Puts the range back to 0 to 100 and the value to 0. Callers that know the real count
            // then raise Maximum with statusProgresMax before stepping Value.
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.progressBar.Value = 0;
            this.statusInfo("");
        }

        public void statusProgresMax(int max)
        {
            this.progressBar.Maximum = max;
        }

        /// <summary>
        /// The value has to lie between Minimum and Maximum, otherwise ProgressBar throws.
        /// updatefields steps 0 to Count-1 under a Maximum of Count.
        /// </summary>
        public void statusProgresValue(int v)
        {
            this.progressBar.Value = v;
        }

        /// <summary>
        /// Rebuilds everything that is written out from the current screen state. Header labels are
        /// normalised through hdr1 and hdr2, and every grid row becomes a DetailItem array in
        /// detaillist. MakeDataTables then runs with the rowReNumber flag, and the grid is shown
        /// and enabled again.
        /// </summary>
        private void updatefields(string info, bool rowReNumber)
        {
            int i;

            this.statusInfo(info);

            promeniPozicija(brojFiksniPolinja);

            // The horizontal scroll goes back to 0 after the positions have been changed by
            // promeniPozicija.
            hScrollBar1.Value = 0;

            for (i = 0; i < mapH1.Rows.Count; i++)
            {
                // c is the part 1 label that belongs to header field i. Fields whose label index
                // is past the end of del1 are skipped. For the rest, the label text is loaded into
                // the field and then written back in the field's own formatted form, so the label
                // shows exactly what will be written.
                int c = mapH1data2label(i);

                if (c < del1.Length)
                {
                    hdr1[i].setContent(del1[c].Text);
                    del1[c].Text = hdr1[i].getContentString();
                }
            }

            for (i = 0; i < this.mapH2.Rows.Count; i++)
            {
                int c = this.mapH2data2label(i);

                // Same round trip for part 2 fields, through mapH2data2label.
                hdr2[i].setContent(del2[c].Text);
                del2[c].Text = hdr2[i].getContentString();
            }

            // delovi od izveshtajot
            this.statusProgresMax(this.myDataSet.Tables["DetailsTable"].Rows.Count);
			this.detaillist = new Array[myDataSet.Tables["DetailsTable"].Rows.Count];
		    
			// Both arrays have one slot per DetailsTable row. The values themselves are read from
			// the detailDG grid by row and column, not from the table.
			this.detaillistRowNum = new DetailItem[myDataSet.Tables["DetailsTable"].Rows.Count];

            for (i = 0; i < myDataSet.Tables["DetailsTable"].Rows.Count; i++)
			{
                statusProgresValue(i);

				// One map row gets no slot, so each row holds map.Rows.Count-1 items; for example,
				// 12 map rows give 11 items per row.
				int k = this.map.Rows.Count-1;
				DetailItem[] d = new DetailItem[k];

                // Grid column 0 of each row is kept apart as an int_ item in detaillistRowNum.
                DetailItem ri = new DetailItem(k, DetailItem.Types.int_, this.detailDG[i, 0].ToString(), culture);
				this.detaillistRowNum[i] = ri;

				for(int displejBr=0; displejBr<k; displejBr++)
				{					
					// a is the grid column that supplies display slot displejBr, and b is the data
					// type that slot is parsed as.
					int a = this.mapData2Grid(displejBr);
					string b = this.mapData2DataType(displejBr);

                    d[displejBr] = new DetailItem(a, b, this.detailDG[i, a].ToString(), culture);                    

                    // A positive zero-pad width is applied with so_nuli; a width of 0 or less
                    // leaves the value as read.
                    int c = this.mapData2Zeropad(displejBr);
                    if (c > 0)
                        d[displejBr].so_nuli(c);
                }

                this.detaillist[i] = d;
            }

            this.MakeDataTables(rowReNumber);

            detailDG.Enabled = true;
            detailDG.Visible = true;

            this.statusProgresInit();
        }

        /// <summary>
        /// Rebuilds a single detail row in place after one insured row changes. The DetailsTable
        /// row index comes from column 0 of redoviOsigurenik. Values are read from that table row's
        /// ItemArray rather than from the grid. detaillist must already be allocated by
        /// updatefields, and detaillistRowNum is left untouched.
        /// </summary>
        private void updatefieldsOsigurenik(int redOsigurenik)
        { 
            int i =  redoviOsigurenik[redOsigurenik, 0];
            
            int k = this.map.Rows.Count-1;
            DetailItem[] d = new DetailItem[k];


            for (int displejBr=0; displejBr<k; displejBr++)
            {					
                int a = this.mapData2Grid(displejBr);
                string b = this.mapData2DataType(displejBr);

                d[displejBr] = new DetailItem(a, b, myDataSet.Tables["DetailsTable"].Rows[i].ItemArray[a].ToString(), culture);

                int c = this.mapData2Zeropad(displejBr);
                if (c > 0)
                    d[displejBr].so_nuli(c);
            }
            this.detaillist[i] = d;
        }
		
        /// <summary>
        /// Scales the form, its direct controls and the children of panel1 to panel5 and groupBox
        /// by the primary screen size relative to 1024x768. For example, on a 1280x1024 screen the
        /// width factor is 1.25 and the height factor is about 1.333. A control at X 100 with width
        /// 200 then moves to 125 with width 250, and its font becomes 8.25 x 1.25 = 10.3125 points.
        /// Convert.ToInt16 rounds to the nearest whole number, with halves going to the even one.
        /// </summary>
        private void resetSize()
        {
            int screenHeight = Screen.PrimaryScreen.Bounds.Size.Height;
            int screenWidth = Screen.PrimaryScreen.Bounds.Size.Width;

            double widthFactor = screenWidth * 1.0 / 1024.0;
            double heigthFactor = screenHeight * 1.0 / 768.0;
            float x = (float)widthFactor;
            
            this.SetBounds(Convert.ToInt16(this.Location.X * widthFactor), Convert.ToInt16(this.Location.Y * heigthFactor), Convert.ToInt16(this.Size.Width * widthFactor), Convert.ToInt16(this.Size.Height * heigthFactor));

            int i;
            for (i = 0; i < this.Controls.Count; i++)
            {
                this.Controls[i].SetBounds(Convert.ToInt16(this.Controls[i].Location.X * widthFactor), Convert.ToInt16(this.Controls[i].Location.Y * heigthFactor), Convert.ToInt16(this.Controls[i].Size.Width * widthFactor), Convert.ToInt16(this.Controls[i].Size.Height * heigthFactor));
                // Fonts are replaced only when the screen width differs from 1024; a different
                // height alone keeps the existing fonts.
                if (screenWidth != 1024)
                    this.Controls[i].Font = new System.Drawing.Font("Sans Serif", (float)(8.25 * x));
            }

            // panel1 grows by 3 pixels before its children are scaled.
            this.panel1.Height = this.panel1.Height + 3;
            for (i = 0; i < this.panel1.Controls.Count; i++)
            {
                this.panel1.Controls[i].SetBounds(Convert.ToInt16(this.panel1.Controls[i].Location.X * widthFactor), Convert.ToInt16(this.panel1.Controls[i].Location.Y * heigthFactor), Convert.ToInt16(this.panel1.Controls[i].Size.Width * widthFactor), Convert.ToInt16(this.panel1.Controls[i].Size.Height * heigthFactor));
                if (screenWidth != 1024)
                    this.panel1.Controls[i].Font = new System.Drawing.Font("Sans Serif", (float)(8.25 * x));
            }

            for (i = 0; i < this.groupBox.Controls.Count; i++)
            {
                this.groupBox.Controls[i].SetBounds(Convert.ToInt16(this.groupBox.Controls[i].Location.X * widthFactor), Convert.ToInt16(this.groupBox.Controls[i].Location.Y * heigthFactor), Convert.ToInt16(this.groupBox.Controls[i].Size.Width * widthFactor), Convert.ToInt16(this.groupBox.Controls[i].Size.Height * heigthFactor));
                if (screenWidth != 1024)
                    this.groupBox.Controls[i].Font = new System.Drawing.Font("Sans Serif", (float)(8.25 * x));
            }
            for (i = 0; i < this.panel2.Controls.Count; i++)
            {
                this.panel2.Controls[i].SetBounds(Convert.ToInt16(this.panel2.Controls[i].Location.X * widthFactor), Convert.ToInt16(this.panel2.Controls[i].Location.Y * heigthFactor), Convert.ToInt16(this.panel2.Controls[i].Size.Width * widthFactor), Convert.ToInt16(this.panel2.Controls[i].Size.Height * heigthFactor));
                if (screenWidth != 1024)
                    this.panel2.Controls[i].Font = new System.Drawing.Font("Sans Serif", (float)(8.25 * x));
            }
            for (i = 0; i < this.panel3.Controls.Count; i++)
            {
                this.panel3.Controls[i].SetBounds(Convert.ToInt16(this.panel3.Controls[i].Location.X * widthFactor), Convert.ToInt16(this.panel3.Controls[i].Location.Y * heigthFactor), Convert.ToInt16(this.panel3.Controls[i].Size.Width * widthFactor), Convert.ToInt16(this.panel3.Controls[i].Size.Height * heigthFactor));
                if (screenWidth != 1024)
                    this.panel3.Controls[i].Font = new System.Drawing.Font("Sans Serif", (float)(8.25 * x));
            }
            for (i = 0; i < this.panel4.Controls.Count; i++)
            {
                this.panel4.Controls[i].SetBounds(Convert.ToInt16(this.panel4.Controls[i].Location.X * widthFactor), Convert.ToInt16(this.panel4.Controls[i].Location.Y * heigthFactor), Convert.ToInt16(this.panel4.Controls[i].Size.Width * widthFactor), Convert.ToInt16(this.panel4.Controls[i].Size.Height * heigthFactor));
                if (screenWidth != 1024)
                    this.panel4.Controls[i].Font = new System.Drawing.Font("Sans Serif", (float)(8.25 * x));
            }
            for (i = 0; i < this.panel5.Controls.Count; i++)
            {
                this.panel5.Controls[i].SetBounds(Convert.ToInt16(this.panel5.Controls[i].Location.X * widthFactor), Convert.ToInt16(this.panel5.Controls[i].Location.Y * heigthFactor), Convert.ToInt16(this.panel5.Controls[i].Size.Width * widthFactor), Convert.ToInt16(this.panel5.Controls[i].Size.Height * heigthFactor));
                if (screenWidth != 1024)
                    this.panel5.Controls[i].Font = new System.Drawing.Font("Sans Serif", (float)(8.25 * x));
            }


            // panel2's width becomes the right edge of the last control in its Controls
            // collection, which is its position in collection order and not the rightmost one by
            // location. panel2 needs at least one control for this to work.
            this.panel2.Size = new System.Drawing.Size(this.panel2.Controls[this.panel2.Controls.Count - 1].Location.X + this.panel2.Controls[this.panel2.Controls.Count - 1].Width, this.panel2.Size.Height);
        }

		/// <summary>
		/// Writes the return as a text file, then encrypts it. Any exception, including the
		/// ApplicationException thrown after a key-file message, ends in the catch below and is
		/// appended to the log; any other is also shown to the user.
		/// </summary>
		private void pratiBtn_Click(object sender, System.EventArgs e)
		{
            string apath;
            
            try
            {
                // An empty path ends the click without writing anything.
                apath = this.savePateka();
                if (apath == "")
                    return;

                string finame;
                int korec = 0;

                // The name is built from the first part 2 field and part 1 fields 1, 0, 2 and 3.
                // If that file already exists, _1, _2 and so on are added until an unused name is
                // found; for example, if the plain name and _1 both exist, _2 is used and korec
                // ends at 2.
                finame = "MPI3_" + hdr2[0].getContentString() + "_" + this.hdr1[1].getContentString() + "_" + this.hdr1[0].getContentString() + "_" + this.hdr1[2].getContentString() + "_" + this.hdr1[3].getContentString() + ".txt";
                while (File.Exists(apath + "\\" + finame))
                {
                    Console.WriteLine("{0} already exists.", finame);
                    korec++;
                    finame = "MPI3_" + hdr2[0].getContentString() + "_" + this.hdr1[1].getContentString() + "_" + this.hdr1[0].getContentString() + "_" + this.hdr1[2].getContentString() + "_" + this.hdr1[3].getContentString() + "_" + korec + ".txt";
                }

                if (MessageBox.Show("Дали сакате да се запише фајлот " + finame + "?", "УЈП", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The suffix number is kept in verzijaFajl, where 0 means no suffix was
                    // needed.
                    this.verzijaFajl = korec;

                    finame = apath + "\\" + finame;
                    // Creates or truncates the file first. The writer below then opens it with
                    // append false, so any earlier content is replaced.
                    File.CreateText(finame).Close();

                    this.progresDijalog = new Progres("Запишување во излезни фајлови");

                    using (StreamWriter writer = new StreamWriter(finame, false, Encoding.GetEncoding(1251)))
                    {
                        string buf = "";

                        int i, j, k;
                        progresDijalog.faza("Запишување на месечни параметри", 1);

                        string buf1;
                        // First line: seven monthly values and the gross salary indicator, each
                        // formatted with culture and followed by a semicolon.
                        buf1 = this.E2.ToString(culture) + ";";
                        buf1 = buf1 + this.A3.ToString(culture) + ";";
                        buf1 = buf1 + this.C3.ToString(culture) + ";";
                        buf1 = buf1 + this.D5.ToString(culture) + ";";
                        buf1 = buf1 + this.C4.ToString(culture) + ";";
                        buf1 = buf1 + this.C5.ToString(culture) + ";";
                        buf1 = buf1 + this.C6.ToString(culture) + ";";
                        buf1 = buf1 + this.parametri.loadFinancialDataGrossSalaryIndicator().ToString(culture) + ";";

                        // Four fields from column 1 of rows 2 to 5 of the first strukturaB table.
                        // A value of 0 or 99999999 leaves the field empty, but its semicolon is
                        // still written, so the line always gets four more separators.
                        for (i = 0; i < 4; i++)
                        {
                            if (Convert.ToDouble(this.strukturaB.Tables[0].Rows[2 + i][1], culture) != 99999999 &&
                                Convert.ToDouble(this.strukturaB.Tables[0].Rows[2 + i][1], culture) != 0)
                                buf1 = buf1 + this.strukturaB.Tables[0].Rows[2 + i][1].ToString();
                            buf1 = buf1 + ";";
                        }

                        // Five fields from column 2 of rows 2 to 6, left empty when the value is
                        // 0.
                        for (j = 0; j < 5; j++)
                        {
                            if (Convert.ToDouble(this.strukturaB.Tables[0].Rows[2 + j][2], culture) != 0)
                                buf1 = buf1 + this.strukturaB.Tables[0].Rows[2 + j][2].ToString();
                            buf1 = buf1 + ";";
                        }

                        writer.WriteLine(buf1);

                        ArrayList ar = new ArrayList();

                        foreach (DataRow re in this.mapH1.Rows)
                        {
                            mapItem it = new mapItem();
                            it.data_block_cell = Convert.ToInt32(re["data_block_cell"]);
                            it.output_file_cell = Convert.ToInt32(re["output_file_cell"]);
                            ar.Add(it);
                        }

                        // The map entries are put in mapItem's own sort order, which sets the
                        // order in which the fields appear on the line. data_block_cell then picks
                        // the field to write.
                        ar.Sort();

                        progresDijalog.faza("Запишување на полињата од дел 1", 5);

                        foreach (mapItem i2 in ar)
                            buf = buf + this.hdr1[i2.data_block_cell].izlez();
                        writer.WriteLine(buf);

                        ar.Clear();

                        progresDijalog.faza("Запишување на полињата од дел 2", 5);

                        buf = "";

                        foreach (DataRow re in this.mapH2.Rows)
                        {
                            mapItem it = new mapItem();
                            it.data_block_cell = Convert.ToInt32(re["data_block_cell"]);
                            it.output_file_cell = Convert.ToInt32(re["output_file_cell"]);
                            ar.Add(it);
                        }

                        ar.Sort();

                        foreach (mapItem i3 in ar)
                            buf = buf + hdr2[i3.data_block_cell].izlez();
                        writer.WriteLine(buf);


                        // Progress share per row out of 85. For example, 10 rows give 8 each; a
                        // return with no detail rows has no share.
                        int vo = this.detaillist.Length > 0 ? 85 / this.detaillist.Length : 0;
                        this.progresDijalog.faza("Запишување на полињата од дел 3 ред ", 0);

                        ar.Clear();
                        foreach (DataRow re in this.map.Rows)
                        {
                            mapItem it = new mapItem();
                            it.data_block_cell = Convert.ToInt32(re["data_block_cell"]);
                            it.output_file_cell = Convert.ToInt32(re["output_file_cell"]);
                            // Map rows marked -1 have no slot in the DetailItem arrays and are
                            // left out of the detail lines.
                            if (it.data_block_cell == -1)
                                continue;
                            ar.Add(it);
                        }

                        ar.Sort();

                        // Each detail row becomes one line, made by joining the izlez output of
                        // its items in sorted map order.
                        for (i = 0; i < this.detaillist.Length; i++)
                        {
                            buf = "";
                            this.progresDijalog.oneRow("Обработка на ред:" + (i + 1), vo);
                            foreach (mapItem i2 in ar)
                            {
                                buf = buf + ((DetailItem[])this.detaillist[i])[i2.data_block_cell].izlez();
                            }
                            writer.WriteLine(buf);
                        }

                        progresDijalog.faza("Запишување на пресметаните полиња", 2);
                        // The star line separates the data lines from the computed section that
                        // follows.
                        writer.WriteLine("***********************************");

                        MessageBox.Show("Фајлот е успешно запишан");

                        buf = "";

                        // The last four part 1 fields make up the first computed line.
                        for (k = this.hdr1.Length - 4; k < this.hdr1.Length; k++)
                            buf = buf + this.hdr1[k].izlez();

                        writer.WriteLine(buf);

                        buf = "";

                        // Each part 4 label is parsed with culture and written with two decimals
                        // and a semicolon; for example, 12.5 becomes 12.50 with the culture's
                        // decimal separator. Text that does not parse throws, and the catch below
                        // reports it.
                        for (k = 0; k < this.del4.Length; k++)
                            buf = buf + Convert.ToDouble(this.del4[k].Text, culture).ToString("#0.00", culture) + ";";

                        writer.WriteLine(buf);


                        MessageBox.Show("Фајлот е успешно запишан");

                        // The last line is the application's product version.
                        writer.WriteLine(System.Windows.Forms.Application.ProductVersion);
                    }

                    // Closing the writer at the end of the using block flushes the text file
                    // before encryption reads it.
                    progresDijalog.faza("Енкрипција на излезниот фајл", 2);

                    // The recipient certificate comes from the shared kod folder. The pfx and the
                    // password file come from a kod folder under the subfolder named by the first
                    // part 2 field. Exactly one file of each kind is required; none or several
                    // stops the process before encryption.
                    string keyfolder = this.glFolder + "\\kod\\";
                    string[] certfiles;
                    string[] pfxfiles;
                    string[] pwfiles;

                    if (Directory.Exists(keyfolder))
                    {
                        certfiles = Directory.GetFiles(this.glFolder + "\\kod\\", "*.cer");

                        if (certfiles.Length > 1)
                        {
                            MessageBox.Show(this, "Во " + glFolder + " постојат повеќе кодови за идентификација! Криптирањето нема да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            throw new System.ApplicationException();
                        }
                        else if (certfiles.Length == 0)
                        {
                            MessageBox.Show(this, "Во " + glFolder + " нема код за идентификација! Криптирањето не може да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            throw new System.ApplicationException();
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Во " + keyfolder + " нема код за идентификација! Криптирањето не може да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        throw new System.ApplicationException();
                    }


                    // The pfx and password lookups both use this per-subfolder kod folder.
                    keyfolder = this.glFolder + "\\" + hdr2[0].getContentString() + "\\kod\\";

                    if (Directory.Exists(keyfolder))
                    {
                        pfxfiles = Directory.GetFiles(keyfolder, "*.pfx");

                        if (pfxfiles.Length > 1)
                        {
                            MessageBox.Show(this, "Во " + keyfolder + " постојат повеќе кодови за идентификација! Криптирањето нема да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            throw new System.ApplicationException();
                        }
                        else if (pfxfiles.Length == 0)
                        {
                            MessageBox.Show(this, "Во " + keyfolder + " нема код за идентификација! Криптирањето не може да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            throw new System.ApplicationException();
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Во " + keyfolder + " нема код за идентификација! Криптирањето не може да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        throw new System.ApplicationException();
                    }

                    if (Directory.Exists(keyfolder))
                    {
                        pwfiles = Directory.GetFiles(keyfolder, "*.loz");

                        if (pwfiles.Length > 1)
                        {
                            MessageBox.Show(this, "Во " + keyfolder + " постојат повеќе лозинки за идентификација! Криптирањето нема да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            throw new System.ApplicationException();
                        }
                        else if (pwfiles.Length == 0)
                        {
                            MessageBox.Show(this, "Во " + keyfolder + " нема датотека со лозинка за идентификација (датотека со наставка .loz во која се наоѓа лозинката)!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            throw new System.ApplicationException();
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Во " + keyfolder + " нема датотека со лозинка за идентификација (датотека со наставка .loz во која се наоѓа лозинката)! Криптирањето не може да се изврши!", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        throw new System.ApplicationException();
                    }

                    // The password is the first line of the .loz file, read in code page 1251. An
                    // empty file gives a null password.
                    StreamReader reader = new StreamReader(pwfiles[0], Encoding.GetEncoding(1251));
                    string password = reader.ReadLine();
                    reader.Close();

                    // kriptiraj reports its own failures with messages and returns normally, so
                    // those cases do not reach the catch below.
                    this.kriptiraj(finame, certfiles[0], pfxfiles[0], password);

                    progresDijalog.faza("Крај на енкрипцијата", 100);
                    progresDijalog.Close();
                }
            }
            catch (Exception ex)
            {
                // Whatever step failed, the message goes to the console and any progress dialog is
                // closed.
                System.Console.WriteLine(ex.Message);

                if (progresDijalog != null)
                    progresDijalog.Close();

                // The key-file messages were shown before their ApplicationException.
                if (!(ex is ApplicationException))
                    MessageBox.Show(this, "Грешка при запишување на излезниот фајл! Криптирањето не е извршено.", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // The entry is appended to log.txt under the user's local application data folder;
                // FileMode.Append creates the file if it is missing.
                using (FileStream stream = File.Open(Application.LocalUserAppDataPath + "\\log.txt", FileMode.Append, FileAccess.Write, FileShare.None))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.WriteLine("zapisuvanje na izlezen fajl");
                        writer.WriteLine("---------------------------");
                        writer.WriteLine(ex.Message);
                        writer.WriteLine(ex.StackTrace);
                        writer.WriteLine("********************");
                    }
                }
            }
		}

        /// <summary>
        /// The encrypted output is the output file's own name with ".crp" for its extension, in its
        /// folder, whatever dots the folders hold. For example, D:\out\MPI3_1.txt becomes
        /// D:\out\MPI3_1.crp.
        /// </summary>
        private void kriptiraj(string contentfile, string cerFile, string pfxFile, string password)
        {
            string dest = Path.ChangeExtension(contentfile, ".crp");
            // The output name keeps the original folder and file name and only swaps the
            // extension.
            Encode.EncryptTo enc = new Encode.EncryptTo();
            
            progresDijalog.faza("Барање на приватен клуч", 2);
            // The recipient certificate is loaded from the .cer file. If it cannot be loaded, the
            // user is told, the progress dialog is closed and the method returns without
            // encrypting.
            enc.recipcert = enc.GetRecipientStoreCert(cerFile);

            if (enc.recipcert == null)
            {
                MessageBox.Show(this, "Сертификатот не е пронајден!", "УЈП-Креирање излезен фајл", MessageBoxButtons.OK, MessageBoxIcon.Error);

                progresDijalog.Close();
                return;
            }

            progresDijalog.faza("Барање на јавен клуч", 2);

            // Without the certificate's public key nothing is encrypted, and the method ends the
            // same way as above.
            if (!enc.GetCertPublicKey(enc.recipcert))
            {
                MessageBox.Show(this, "Не може да се наде клуч за потпишување!", "УЈП-Креирање излезен фајл", MessageBoxButtons.OK, MessageBoxIcon.Error);

                progresDijalog.Close();
                return;
            }

            progresDijalog.faza("Енкрипција на податоците", 5);
                        
            // The pfx file and its password are passed along with the progress dialog. Only a
            // successful run enables the disketa button; a failed run leaves it as it was.
            if (enc.TripleDESEncrypt(contentfile, dest, pfxFile, password, progresDijalog))
            {
                MessageBox.Show(this, "Успешна енкрипција!", "УЈП-Креирање излезен фајл", MessageBoxButtons.OK, MessageBoxIcon.Information);

                this.disketa.Enabled = true;
            }
            else
            {
                MessageBox.Show(this, "Неуспешна енкрипција!", "УЈП-Креирање излезен фајл", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            // Application.Exit closes every open form of the application, not just this one.
            Application.Exit();
        }
    }
}
