/*
 * Reads a semicolon-separated return file in code page 1251 into header and employee items, then
 * shows them in text boxes and an editable grid. The constructor sets number and date formats,
 * loads the mapping tables for the official format, builds help page names and attaches key
 * handlers, and initializeData then creates one blank employee row. Vcituvanje_od_fajl reads the
 * parameter line, part 1 and part 2, then counts part 3 lines up to a line starting with '*'. It
 * reopens the file to parse those lines, and MakeDataTables copies the results into del1, del2 and
 * the DetailsTable grid. Grid column widths come from map, scaled to screen width, and are
 * reapplied whenever a column is resized.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Globalization;

namespace WindowsApplication1
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds tables H1, H2 and map, which are filtered by file_code and input_file_cell to
		/// count how many fields each part of a file type has.
		/// </summary>
		DataSet structureMapping = new DataSet("Structure Mapping");

		private bool m_bLayoutCalled = false;
		private bool Error_switch = false;

		public DataSet strukturaB  = new DataSet("Struktura B");
		public DataSet strukturaB2 = new DataSet("Struktura B2");
		DataSet      strukturaF  = new DataSet("Struktura F");
		DataSet      strukturaI  = new DataSet("Struktura I");
		DataSet      strukturaG  = new DataSet("Struktura G");
		DataSet      strukturaH  = new DataSet("Struktura H");
		public DataSet strukturaJ  = new DataSet("Struktura J");
		public DataSet strukturaM  = new DataSet("Struktura M");
		DataSet      strukturaQ  = new DataSet("Struktura Q");
		public DataSet strukturaO  = new DataSet("Struktura O");
		public DataSet strukturaN  = new DataSet("Struktura N");

		public string    monCode = "ANS"; 

		private double[]  S = new double[34];
		private double[]  C = new double[34];

		public double    deductions = 0.0;
		public int       ctrCD = 0;   // brojac na CD za definaciite
		public double    nonTaxGross = 0.0;

			private bool     prvPat = true;
			int      verzijaFajl = 0;

		// MPPP_PRIJAVI points the folder of the returns elsewhere, e.g. on a machine with no C: drive.
		private string   glFolder = Environment.GetEnvironmentVariable("MPPP_PRIJAVI") ?? @"C:\MPPP-prijavi";
		/// <summary>
		/// Set by Vcituvanje_od_fajl to "MPPP", "MPI3", officialFormat or the dialog choice; it
		/// selects field counts and input mappings while parsing.
		/// </summary>
		private string   fileType = "";

		private int      brojFiksniPolinja = 5;
		private int      sirinaVerticalScroll = 25;

		private int      preRed = 0;
		private int      preKolona = 0;

		/// <summary>
		/// Four values and five values from the end of the parameter line; empty fields become 0.0,
		/// and both are passed to parametri.sporediSoFajl.
		/// </summary>
		private double[] dg = new double[4];
		private double[] dp = new double[5];

        /// <summary>
        /// A non-user-override en-US culture whose separators the constructor fixes, so every
        /// Convert call in the reader parses '.' as the decimal point.
        /// </summary>
        public CultureInfo culture = new System.Globalization.CultureInfo("en-US", false);

		private System.Windows.Forms.Panel panelDel3  = new Panel();
		private object[] hDel3 = new object[2];
		private System.Windows.Forms.TextBox[] p = new TextBox[4];
		/// <summary>
		/// Filled in the constructor with the five part 1 boxes; MakeHeader1 writes them in this
		/// order through mapH1label2data.
		/// </summary>
		public System.Windows.Forms.TextBox[] del1 = new TextBox[5];
		/// <summary>
		/// Filled in the constructor with the fifteen part 2 boxes; MakeHeader2 fills them through
		/// mapH2label2data.
		/// </summary>
		public System.Windows.Forms.TextBox[] del2 = new TextBox[15];

		[STAThread]
		static void Main() 
		{
            SplashScreen.ShowSplashScreen();

            Thread.Sleep(1500); //iluzija dolga populnuvanje

            Application.Run(new Form1());
        }

		public Form1()
		{
			InitializeComponent();
			loadStructureMapping();

            culture.NumberFormat.CurrencyDecimalSeparator = ".";
            culture.NumberFormat.CurrencyGroupSeparator = ",";
            culture.NumberFormat.CurrencyDecimalDigits = 2;
            culture.NumberFormat.NumberDecimalDigits = 2;
            culture.NumberFormat.NumberDecimalSeparator = ".";
            culture.NumberFormat.NumberGroupSeparator = ",";
            culture.DateTimeFormat.DateSeparator = ".";
            culture.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";

            parametri = new Parametri(this, culture, "",""); // se go razmrsu parametri.loadSS podocna

            // The official format chosen by parametri decides which rows the four mapping tables
            // load, and it is also the file type used for MPP.txt.
            officialFormat = parametri.loadOfficialFormat();
			map    = loadMapping(officialFormat);
			mapH1  = loadH1Mapping(officialFormat);
			mapH2  = loadH2Mapping(officialFormat);
			mapH4  = loadH4Mapping(officialFormat);

			postaviIzgled();

			string[] drives = Directory.GetLogicalDrives();
			for (int i=0; i<drives.Length; i++) disk.Items.Add(drives[i]);
			disk.SelectedIndex = 0;

			// One help page per map row: entry i reads the map row whose label_block_cell is i-1,
			// so entry 0 belongs to the row-number column. A helpfile of "3.27" loses its dots,
			// becomes "327", is changed to "327a" and ends as "327a.html". Each label_block_cell
			// from -1 up must exist, or [0] throws.
			help = new string[map.Rows.Count];
			for (int i=0; i<map.Rows.Count; i++)
			{
				int      label_cell = i-1;
				string   helpfile   = map.Select("[label_block_cell]='"+label_cell+"'")[0]["helpfile"].ToString();
				string   fileName   = "";
				string[] delovi     = helpfile.Split('.');
				for (int k=0; k<delovi.Length; k++) fileName += delovi[k];
				if (fileName.Equals("327")) fileName = "327a";
				fileName += ".html";
				help[i] = fileName;
			}

			del1[0] = mesecTB;
			del1[1] = godinaTB;
			del1[2] = obvrskaTB;
			del1[3] = obvrznikTB;
			del1[4] = vrabTB;

			del2[ 0] = dbTB;
			del2[ 1] = matBrTB;
			del2[ 2] = nazivTB;
			del2[ 3] = povTB;
			del2[ 4] = telTB;
			del2[ 5] = faksTB;
			del2[ 6] = adresaTB;
			del2[ 7] = brojTB;
			del2[ 8] = mestoTB;
			del2[ 9] = gradTB;
			del2[10] = oznakaTB;
			del2[11] = posTB;
			del2[12] = kontaktTB;
			del2[13] = telkTB;
			del2[14] = mailTB;

			// Only direct children of the form get the handler; the grid's inner controls are
			// hooked separately in MakeDetailsTable.
			for (int i=0; i<Controls.Count; i++) Controls[i].KeyDown += new KeyEventHandler(taster);

			dijalog = new Dialog(this);

			resetSize();
			// Records panel2's position and the grid width after resetSize; the group box is made
			// 20 pixels wider than that width.
			pozicijaPanel2X = panel2.Location.X;
			gridSirina = detailDG.Width;
			range = gridSirina;
			groupBox.Size = new Size(range+20, groupBox.Size.Height);

			initializeData();
			skoliraj(0.0);

			// Prefixes the startup folder so the help file is found whatever the working directory
			// is.
			helpProvider1.HelpNamespace = Application.StartupPath + @"\" + helpProvider1.HelpNamespace;

			Focus();
		}

		/// <summary>
		/// Builds empty typed items for both headers and one blank employee, so the grid starts
		/// with a single row numbered 1.
		/// </summary>
		private void initializeData()
		{
			myDataSet = new DataSet();
			int n = mapH1.Rows.Count;
			hdr1 = new DetailItem[n];
			for (int i=0; i<n; i++)
			{
				hdr1[i] = new DetailItem(culture);
				int    label_cell = mapH1data2label(i);
				string type       = mapH1data2datatype(i);
				hdr1[i].type(type);
				// label_cell is the mapH1 row for data position i; its zeropad value decides
				// whether the item is left-padded with zeros.
				int    zeropad    = (int)    mapH1.Rows[label_cell]["zeropad"];
				if (zeropad>0) hdr1[i].so_nuli(zeropad);
			}

			int m = mapH2.Rows.Count;
			hdr2 = new DetailItem[m];

			for (int i=0; i<m; i++)
			{
				hdr2[i] = new DetailItem(culture);
				int    label_cell = mapH2data2label(i);
				string type       = mapH2data2datatype(i);
				hdr2[i].type(type);
				int    zeropad    = (int)    mapH2.Rows[label_cell]["zeropad"];
				if (zeropad>0) hdr2[i].so_nuli(zeropad);
			}

			detaillist = new object[1];
			// Map row 0 describes the row-number column, so the blank employee gets one item for
			// each remaining map row.
			int n1 = map.Rows.Count-1;
			details = new DetailItem[n1];

			for (int i=0; i<n1; i++)
			{
				details[i] = new DetailItem(culture);
				string type = mapData2DataType(i);
				details[i].type(type);
				int zeropad = mapData2Zeropad(i);
				if (zeropad>0) details[i].so_nuli(zeropad);
			}
			detaillist[0] = details;

			MakeDetailsTable(true);
		}


		private void vcitajBtn_Click(object sender, System.EventArgs e)
		{
			// Earlier validation output is hidden first, because it belongs to whatever data was
			// loaded before.
			validateO.Enabled = false;
			greskiDG.Visible  = false;

			// The grid and header boxes are rebuilt only after a successful read;
			// notNeededContributions runs in either case.
			if (Vcituvanje_od_fajl()) MakeDataTables(true);

            notNeededContributions();
		}


		/// <summary>
		/// Returns true after a full read. It returns false if the user cancels the file or type
		/// dialog, or on any exception, after showing the line number reached.
		/// </summary>
		public Boolean Vcituvanje_od_fajl()
		{
			// A relative path, so MPP.txt is looked for in the current working folder; if found it
			// is read as officialFormat without asking.
			string inputFile = "MPP.txt";
			int linija = 1;

			if (!System.IO.File.Exists(inputFile)) //Checks if MPP.txt(default file) exists
			{
				openFileDialog1.InitialDirectory = glFolder; //Sets default file path to C:\MPPP-prijavi
				if(openFileDialog1.ShowDialog() == DialogResult.OK) 
				{
					inputFile = openFileDialog1.FileName; //Sets the input file to the file you selected
					// The type comes from the file name: its first four characters, or its first
					// nine for a "priv_" name. Substring(i, 9) runs first, so a name shorter than
					// nine characters, such as "MPPP.txt", empties both prefixes and leads to the
					// type dialog.
					int i = inputFile.LastIndexOf(Path.DirectorySeparatorChar)+1;
					string prefiks;
					string privPrefiks;
					try
					{
						privPrefiks = inputFile.Substring(i, 9);
						prefiks = inputFile.Substring(i, 4);
					}
					catch(Exception)
					{
						prefiks = privPrefiks = "";
					}
					if (prefiks == "MPPP" | privPrefiks == "priv_MPPP") fileType = "MPPP";
                    else if (privPrefiks == "priv_MPI3" | prefiks == "MPI3")  fileType = "MPI3"; 
					else
					{
						fileTypeDialog dlg = new fileTypeDialog(this);
						dlg.ShowDialog();
						fileType = dlg.izbor;
						// An empty choice from the dialog means the user gave no type, so nothing
						// is loaded.
						if (fileType.Length==0) return false;
					}
				}
				else return false;
			}
			else fileType = officialFormat; // MPP.txt is in the official format

			for (int i=0; i<del4.Length; i++)  del4[i].Text= "";

			hdr1[4].setContent("");

			pridonesiCB.Items.Clear();
			linija = 1;
			progresDijalog = new Progres("Вчитување на фајл");
			progresDijalog.Show();
			progresDijalog.faza("Отворање на фајлот", 1);

			//:: Informacija za ustanova-ranzmena podatoci
			string mesniovRanzmena       = "000000";
			string opstinaProd = "";


			try
			{
				int brojac;
				// Code page 1251 is needed to decode the Cyrillic text in the file.
				using(System.IO.StreamReader file = new System.IO.StreamReader(inputFile,System.Text.Encoding.GetEncoding(1251)))
				{

					//:: parametri
					string line      = file.ReadLine();

					progresDijalog.faza("Читање месечни параметри", 5);
					const int paramCount = 15;
					int count = paramCount;
					if (fileType.Equals("MPI3")) count += 2;
					string[] hMPP = line.Split(new char[] {';'}, count+1);
					if (hMPP[count].Length > 0)
					{
						MessageBox.Show("Грешка во читањето на фајлот\nПовеќе полиња во делот со параметри", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
						throw new System.ApplicationException();
					}
					mppTB.Text = hMPP[0];
					E2 =  Convert.ToDouble(hMPP[ 0].Trim(), culture);
					A3 =  Convert.ToDouble(hMPP[ 1].Trim(), culture);
					C3 =  Convert.ToDouble(hMPP[ 2].Trim(), culture);
					D5 =  Convert.ToInt16( hMPP[ 3].Trim(), culture);
                    C4 =  Convert.ToDouble(hMPP[ 4].Trim(), culture);
					C5 =  Convert.ToDouble(hMPP[ 5].Trim(), culture);
					// Fixed order: fields 0 to 5, then for MPI3 C6 and bruto, then four dg and
					// five dp values. That is 6+4+5=15 fields, or 17 with the two MPI3 extras.
					int pos = 6;
					if (count > paramCount)
					{
						C6 =  Convert.ToDouble(hMPP[ 6].Trim(), culture);
						pos++;
						bruto = Convert.ToInt16( hMPP[7].Trim(), culture);
						pos++; 
					}
					else
					{ 
						C6 =  0;
						bruto =  0;
					}
					for (int j=0; j<4; j++) if (hMPP[j+pos].Length>0) dg[j] = Convert.ToDouble(hMPP[j+pos].Trim(),culture);
                    else dg[j] = 0.0;
					pos += 4;
					for (int j=0; j<5; j++) if (hMPP[j+pos].Length>0) dp[j] = Convert.ToDouble(hMPP[j+pos].Trim(),culture);
                    else dp[j] = 0.0;

					linija++;

					//:: Prva polinja oddel 1
					line = file.ReadLine();
					progresDijalog.faza("Читање дел 1", 5);
					// Part 1 items are stored in input order. Each KreirajOdFile call consumes one
					// field and returns the rest of the line, and the loop stops early if the line
					// runs out.
					hdr1 = new DetailItem[mapH1.Rows.Count];
					int poleOdel1Cnt = structureMapping.Tables["H1"].Select("[file_code]='"+fileType+"' AND [input_file_cell]>=0").Length;
					for (int i1=0; i1<poleOdel1Cnt && line.Length>0; i1++)
					{
						hdr1[i1] = new DetailItem(culture);
						int    label_cell = mapH1Input2Data(i1, fileType);
						string type       = mapH1.Rows[label_cell]["data_type"].ToString();
						line = hdr1[i1].KreirajOdFile(i1, type,line);
						int zeropad  = (int)mapH1.Rows[label_cell]["zeropad"];
						if (zeropad>0) hdr1[i1].so_nuli(zeropad);
					}
					// Fields absent from this file type get empty items typed from mapH1, so later
					// lookups never find null.
					for (int i=0; i<hdr1.Length; i++) if (hdr1[i]==null) { hdr1[i]=new DetailItem(culture); hdr1[i].type(mapH1data2datatype(i)); }
					// Text left over means the line had more fields than the mapping for this
					// type.
					if ( line.Length>0) //ako ne e null vo m_dh2[1], znci visok broj na red i file is corrupt
					{
						MessageBox.Show("Грешка во читањето на фајлот\nПовеќе полиња во дел 1", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
						throw new System.ApplicationException();
					}
					linija++;

					// ustanova
					line = file.ReadLine();
					progresDijalog.faza("Читање дел 2", 5);

					int poleOdel2Cnt = structureMapping.Tables["H2"].Select("[file_code]='"+fileType+"' AND [input_file_cell]>=0").Length;
					hdr2 = new DetailItem[mapH2.Rows.Count];
					for (int i=0; i<poleOdel2Cnt; i++)
					{
						// Unlike part 1, part 2 items are stored at their mapped data position,
						// not in input order.
						int label_cell = mapH2Input2Data(i, fileType);
						hdr2[label_cell] = new DetailItem(culture);
						string type    = mapH2.Rows[label_cell]["data_type"].ToString();
						line = hdr2[label_cell].KreirajOdFile(label_cell, type, line);
						int zeropad    = (int)mapH2.Rows[label_cell]["zeropad"];
						if (zeropad>0) hdr2[label_cell].so_nuli(zeropad);
					}
					for (int i=0; i<hdr2.Length; i++) if (hdr2[i]==null) hdr2[i]=new DetailItem(culture);
					if ( line.Length>0) //ako ne e null vo hdrUstanova[18], znci visok broj na red i file is corrupt
					{
						MessageBox.Show("Грешка во читањето на фајлот\nПовеќе полиња во дел 2", "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
						throw new System.ApplicationException();
					}
					// For MPPP the part 2 field at label 1 is forced to "0000000". The
					// municipality at label 10 is looked up in strukturaM, with quotes doubled for
					// the filter, and its BranchOffice plus "00" becomes the branch code; for
					// example, "123" gives "12300".
					if (fileType.Equals("MPPP"))
					{
						hdr2[ mapH2label2data(1)].setContent("0000000");  // sifra na platec na dopolnitelno zadolzuvanje za zdravstvo
						{
							// na dolna strana trgame od opstina podatoci za odg.lice koa 
							opstinaProd = hdr2[mapH2label2data(10)].getContentString();
							string opstinaRec;

							loadStrukturaM();
							DataRow[] row1 = strukturaM.Tables["M"].Select("[MuniCode]='"+opstinaProd.Replace("'", "''")+"'");
							if (row1.Length > 0) {
								opstinaRec = row1[0]["BranchOffice"].ToString();
								mesniovRanzmena = opstinaRec + "00";
							}
						}
					}

					// The first pass only counts employee lines, up to a line starting with '*' or
					// the end of the file. An empty line makes line[0] throw, and that is reported
					// as a read error.
					brojac = 0;
					progresDijalog.faza("Читање број на вработени во дел 3",1);
					while (file.Peek() >= 0) 
					{
						line = file.ReadLine();
						if (line[0]=='*') break;
						brojac++;
					}
				}

				//:: Vraboteni
				detaillist = new object[brojac];
				if (brojac>0)
				{
					// The header phases use 17 of 100 progress points and rows share the other 83.
					// With 4 rows, step is 20 and progress starts at 37. With 100 rows, step is 0,
					// progress starts at 1 and the maximum becomes 117.
					int step = 83 / brojac;
					int progres = 17+step;
					if (brojac>83) 
					{
						progres=1;
						progresDijalog.setProgressMax(17+brojac);
					}
					int poedinci = 0;
					int polinjaBrojDel3 = map.Rows.Count;

					// The second pass reopens the file and skips the parameter line and both
					// header lines before reading exactly brojac lines.
					using (System.IO.StreamReader file = new System.IO.StreamReader(inputFile,System.Text.Encoding.GetEncoding(1251)))    
					{
						// :: zavrsi so parametrite i odelot 1 i 2
						string linija2 = file.ReadLine();
						linija2 = file.ReadLine();
						linija2 = file.ReadLine();
						while (brojac-- != 0) 
						{
							linija = linija+1;

							linija2 = file.ReadLine();
							progresDijalog.oneRow("Читање дел 3 ред "+(poedinci+1), progres);
							details = new DetailItem[polinjaBrojDel3];
							int poleOdel3Cnt = structureMapping.Tables["map"].Select("[file_code]='"+fileType+"' AND [input_file_cell]>=0").Length;
							for (int i=0; i<poleOdel3Cnt; i++)
							{

								int    data_cell      = mapInput2Data(i, fileType);
								details[data_cell]    = new DetailItem(culture);
								string data_type      = mapData2DataType(data_cell);
								// When the remaining text begins with a carriage return, its first
								// two characters are dropped before the next field is parsed.
								if(linija2[0] == 13)
								linija2=linija2.Substring(2);
								linija2 = details[data_cell].KreirajOdFile(data_cell, data_type, linija2); 
								int     zeropad       = mapData2Zeropad(data_cell);
								if(zeropad>0) details[data_cell].so_nuli(zeropad);
							}
							for (int i=0; i<details.Length; i++) if (details[i] == null) details[i] = new DetailItem(culture);

							// MPPP files lack these three part 3 fields, so every row gets the
							// part 2 municipality, the derived branch code and "1"; the message
							// after loading names these fields.
							if (fileType.Equals("MPPP"))
							{
								details[mapField2Data("3.4.ц")].setContent( opstinaProd); 
								details[mapField2Data("3.4.б")].setContent( mesniovRanzmena); 
								details[mapField2Data("3.30.")].setContent( "1"); 
							}

							detaillist[poedinci] = details;
							poedinci++;
							progres += step;
							// Leftover text on an employee line raises an error reported with that
							// line's number.
							if ( linija2.Length > 0) throw new System.ApplicationException();
						}
					}	
				}

				progresDijalog.faza("Крај на читањето на фајлот", 100);
				progresDijalog.resetProgress();
				progresDijalog.Close();
				proveriBtn.Enabled = true;
				Refresh();
				Show();
				Focus();

				if (fileType.Equals("MPPP")) MessageBox.Show(this, "За полињата 2.16, 3.4.б, 3.4.ц и 3.30 се внесени автоматски вредности.", "УЈП - МПИН", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Once loading succeeds, parametri compares its own monthly parameters with those
                // read from the file, using the first two part 1 values.
                parametri.loadFinancialDataGrossSalaryIndicator();
                parametri.sporediSoFajl(hdr1[0].getContentString(), hdr1[1].getContentString(), D5, E2, bruto, A3,C3,C4,C5,C6, dg, dp);
                parametri.loadFinancialDataE(hdr1[1].getContentString(), hdr1[0].getContentString(), monCode);

                return true;
			}

			catch (Exception e) 
			{
				progresDijalog.Close();
				Console.WriteLine("The file could not be read:");
				Console.WriteLine(e.Message);
				MessageBox.Show("Грешка во читањето на фајлот во ред "+linija, "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		private void MakeDataTables(bool reNumber)
		{
			
			// A fresh DataSet drops the previous DetailsTable, so the grid shows only the current
			// detaillist.
			myDataSet = new DataSet();
			MakeHeader1();
			MakeHeader2();
			MakeDetailsTable(reNumber);
		}


		private void MakeHeader1()
		{
			int n = del1.Length; // должен да биде 5!!!
			for (int i=0; i<n; i++) 
			{
				int cell = mapH1label2data(i);
				del1[i].Text = hdr1[cell].getContentString();
			}
		}

		private void MakeHeader2()
		{
			int n = del2.Length;
			for (int i=0; i<n; i++) 
			{
				int cell = mapH2label2data(i);
				del2[i].Text = hdr2[cell].getContentString();
			}

		}

		/// <summary>
		/// Column 0 is a read-only Int32 named after map row 0 and holds row numbers; every other
		/// map row adds a string column. Grid column k2+1 takes its value from data position
		/// mapGrid2Data(k2).
		/// </summary>
		private void MakeDetailsTable(bool reNumber)
		{

			DataTable myDetailTable = new DataTable("DetailsTable");
			myDetailTable = createColumnInt(myDetailTable, map.Rows[0]["fieldno"].ToString());
			myDetailTable.Columns[0].ReadOnly = true;
			for (int k1=1; k1<map.Rows.Count; k1++)
			{
				myDetailTable = createColumn(myDetailTable, map.Rows[k1]["fieldno"].ToString());
			}

			myDataSet.Tables.Add(myDetailTable);
			myDetailTable.RowDeleted += new System.Data.DataRowChangeEventHandler(this.myDataTable_RowDeleted);

			int arrayRow = 1;
			DataRow myDataRow;
			for (int k=0; k<detaillist.Length; k++)
			{
				myDataRow = myDetailTable.NewRow();
				// With reNumber the rows are numbered 1, 2, 3 and so on; otherwise the numbers are
				// taken from detaillistRowNum in the same order.
				if(reNumber) myDataRow[0] = arrayRow++;
				else myDataRow[0] = detaillistRowNum[k].getContentString();
				for (int k2=0; k2<myDetailTable.Columns.Count-1; k2++)
				{
					int datacell = mapGrid2Data(k2);
					// Only non-empty contents are written, so other cells keep the column default
					// of "".
					if(((DetailItem[])detaillist[k])[datacell].getContentString()!="") myDataRow[k2+1] = ((DetailItem[])detaillist[k])[datacell].getContentString();
				}
				myDetailTable.Rows.Add(myDataRow);
			}

			detailDG.SetDataBinding(myDataSet, "DetailsTable");
			//Initializations
			detailDG.CaptionText = "ДЕЛ 3    Идентификација на вработени и пресметка";
			detailDG.CaptionVisible = false;
			detailDG.AllowSorting = false;
			detailDG.AllowNavigation = false;
			// The table style and the key handlers on the grid's inner controls are added only on
			// the first build; later rebuilds reuse them.
			if (detailDG.TableStyles.Count==0) 
			{
				
				DataGridTableStyle ts1 = new DataGridTableStyle();
				ts1.MappingName   = detailDG.DataMember; // podatocno prazno!!!
				detailDG.TableStyles.Add(ts1);
				
				for (int i=0;i<detailDG.Controls.Count; i++) detailDG.Controls[i].KeyDown += new KeyEventHandler(taster);
				
				detailDG.TableStyles[0].GridLineColor         = Color.DarkGray;
				detailDG.TableStyles[0].AlternatingBackColor  = Color.LightBlue;
				
			}
			//podesuvanje na sirinite na kolonite;
			srediSirinaNaKoloniVoDataGridot();
			detailDG.TableStyles[0].AllowSorting = false;

            skoliraj(0.0);
		}

		private void srediSirinaNaKoloniVoDataGridot()
		{
			for (int i=0; i<myDataSet.Tables["DetailsTable"].Columns.Count; i++ )
			{
				int width = (int) map.Rows[i]["width"];
				// Every tenth column (0, 10, 20 ...) gets one extra pixel.
				if (i%10==0) width++;
				// Widths in map are given for a 1024-pixel screen and scaled by the actual screen
				// width. For example, 60 on a 1280-wide screen becomes 75.
				// The handler of an earlier rebuild is taken off first, so each column keeps one.
				detailDG.TableStyles[0].GridColumnStyles[i].WidthChanged -= new System.EventHandler(this.ColumnWidthChanged);
				// Because the handler is detached before this assignment, setting Width here does
				// not call ColumnWidthChanged again. Convert.ToInt16 rounds the scaled width to
				// the nearest integer.
				detailDG.TableStyles[0].GridColumnStyles[i].Width = Convert.ToInt16(width*((double)Screen.PrimaryScreen.Bounds.Size.Width/1024));
				detailDG.TableStyles[0].GridColumnStyles[i].WidthChanged += new System.EventHandler(this.ColumnWidthChanged);
				detailDG.TableStyles[0].GridColumnStyles[i].Alignment = HorizontalAlignment.Right;
			}

		}

		/// <summary>
		/// Resizing a column detaches the handlers from all columns and reapplies the mapped
		/// widths, so a width set by the user is put back at once.
		/// </summary>
		private void ColumnWidthChanged(object sender, System.EventArgs e)
		{
			for (int i=0; i<myDataSet.Tables["DetailsTable"].Columns.Count; i++ )
			{
				detailDG.TableStyles[0].GridColumnStyles[i].WidthChanged -= new System.EventHandler(this.ColumnWidthChanged); //ako e edno ne se dobro resetiran se restiraat sekoi
			}
			srediSirinaNaKoloniVoDataGridot();
		}

		private DataTable createColumn(DataTable myDataTable, string colName)
		{
			DataColumn myDataColumn = new DataColumn();
			myDataColumn.DataType = System.Type.GetType("System.String");
			myDataColumn.ColumnName = colName;
			myDataColumn.Caption = colName;
			myDataColumn.ReadOnly = false;
			myDataColumn.Unique = false;
			// The default of "" lets MakeDetailsTable skip empty contents while the cell still
			// shows as blank.
			myDataColumn.DefaultValue = "";
			myDataTable.Columns.Add(myDataColumn);
			return myDataTable;
		}

		private DataTable createColumnInt(DataTable myDataTable, string colName)
		{
			DataColumn myDataColumn = new DataColumn();
			myDataColumn.DataType = System.Type.GetType("System.Int32");
			myDataColumn.ColumnName = colName;
			myDataColumn.Caption = colName;
			myDataColumn.ReadOnly = false;
			myDataColumn.Unique = false;
			myDataColumn.DefaultValue = 0;
			myDataTable.Columns.Add(myDataColumn);
			return myDataTable;
		}

		private DataTable createColumnDouble(DataTable myDataTable, string colName)
		{
			// Make new DataColumn objects.
			DataColumn myDataColumn = new DataColumn();

			// Set DataColumn properties and add to the DataTable.
			myDataColumn.DataType = System.Type.GetType("System.Double");
			myDataColumn.ColumnName = colName;
			myDataColumn.Caption = colName;
			myDataColumn.ReadOnly = false;
			myDataColumn.Unique = false;
			myDataColumn.DefaultValue = 0;
			myDataTable.Columns.Add(myDataColumn);
			return myDataTable;
		}

		/// <summary>
		/// After a row is removed, the remaining rows are renumbered from 1, and pratiBtn and
		/// disketa are disabled.
		/// </summary>
		private void myDataTable_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
		{
			updateRowNumbers("Ажурирање на редните броеви");
			pratiBtn.Enabled = false;
			disketa.Enabled = false;
		}

		private void updateRowNumbers(string info)
		{
			statusInfo(info);
			statusProgresMax(myDataSet.Tables[0].Rows.Count);
			// Column 0 is made writable only for the renumbering, since writing to a read-only
			// column throws, and is locked again afterwards.
			myDataSet.Tables[0].Columns[0].ReadOnly = false;
			for (int i=0; i<myDataSet.Tables[0].Rows.Count; i++ )
			{
				statusProgresValue(i);
				myDataSet.Tables[0].Rows[i][0] = i+1;
			}
			myDataSet.Tables[0].Columns[0].ReadOnly = true;
			detailDG.Refresh();
			statusProgresInit();
		}


		private void detailDG_Scroll(object sender, System.EventArgs e)
		{
			// Keeps the current cell out of the row-number column after scrolling by moving it to
			// column 1 of the same row.
			if (detailDG.CurrentCell.ColumnNumber == 0) detailDG.CurrentCell = new DataGridCell(detailDG.CurrentCell.RowNumber,1);
		}

		private void promena_na_kelija(object sender, System.EventArgs e)
		{
			int col = detailDG.CurrentCell.ColumnNumber;
			// If every row has been deleted, a blank employee is rebuilt in detaillist.
			if (myDataSet.Tables["DetailsTable"].Rows.Count==0)
			{
				initializeData();
			}
			if (col==0) detailDG.CurrentCell = new DataGridCell(detailDG.CurrentCell.RowNumber,1);

			// help[col] matches the grid column because both are built in map row order; the view
			// scrolls when the cell lies outside the visible column range.
			helpProvider1.SetHelpKeyword(detailDG, "MPINClient_Help.chm::/"+help[col]);
			if (col>lastVisibleColumn | col<firstVisibleColumn) pomestiScroll(col);

			preRed = detailDG.CurrentCell.RowNumber;
			preKolona = detailDG.CurrentCell.ColumnNumber;
		}

		/// <summary>
		/// Any key pressed in a hooked control disables pratiBtn and disketa.
		/// </summary>
		private void taster(object sender, System.Windows.Forms.KeyEventArgs a)
		{
			pratiBtn.Enabled = false;
			disketa.Enabled = false;
		}
	}
}
