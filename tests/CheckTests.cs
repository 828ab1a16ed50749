/*
 * xUnit tests of the "Провери" check, all run through Check. Check copies the correct sample over
 * MPP.txt, loads it, lets a test edit grid cells, and then runs the check. Each test then reads
 * the dialog's error table as "code field row" strings, the totals labels, the contribution list
 * and which buttons are enabled. Later tests cover warnings that still pass, a recheck of one
 * person that replaces only that person's errors, writing the list to a file and printing it on
 * pages.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace Tests
{
    public class CheckTests
    {
        /// <summary>
        /// Loads the correct sample, applies the change to its grid as a user would type it, and
        /// runs "Провери".
        /// </summary>
        public static Form1 Check(Action<Form1> change = null)
        {
            // Overwriting MPP.txt is what lets "Вчитај" load the sample without asking for a file,
            // as LoadTests shows.
            File.Copy(Ui.Sample("MPI3_sample.txt"), Path.Combine(Ui.Dir, "MPP.txt"), true);
            Form1 f = Ui.Start();
            Ui.Handler(f, "vcitajBtn_Click");
            // The change runs after the load, so it edits loaded data, and before the check sees
            // it.
            change?.Invoke(f);
            Ui.Shown.Clear();
            Ui.Handler(f, "proveriBtn_Click");
            return f;
        }

        static void Set(Form1 f, int row, string field, string value)
        {
            // field is a form field number such as "3.1.", which mapField2Grid turns into a grid
            // column. row counts from 0, while the error list counts from 1, so Set(g, 1, "3.2.",
            // "") is reported as "302 3.2. 2".
            Ui.Grid(f).Rows[row][f.mapField2Grid(field)] = value;
        }

        /// <summary>
        /// The rows of the errors list as "code field row".
        /// </summary>
        static string[] Errors(Form1 f)
        {
            DataTable t = Ui.Get<Dialog>(f, "dijalog").getGreskiTable();
            // Columns 5, 2 and 0 are joined in that order. Reading DefaultView keeps the list's
            // sorted order rather than the order in which rows were added.
            return t.DefaultView.Cast<DataRowView>().Select(r => r[5] + " " + r[2] + " " + r[0]).ToArray();
        }

        static string Del4(Form1 f, int i)
        {
            // del4 is a private label array read by name. i picks one total label.
            return Ui.Get<Label[]>(f, "del4")[i].Text;
        }

        [Fact]
        public void CorrectReturn_ShowsTheTotals()
        {
            Ui.Run(() =>
            {
                Form1 f = Check();
                Assert.Contains("Податоците се точни може да се креира излезен фајл!", Ui.Last);
                Assert.Empty(Errors(f));
                // The grid has five rows but the check counts four persons, because rows 1 and 2
                // belong to the same person.
                Assert.Equal("4", f.del1[4].Text);
                // Totals 0 and 1 add up to total 2: 115,000.00 + 5,000.00 = 120,000.00.
                Assert.Equal("115,000.00", Del4(f, 0));
                Assert.Equal("5,000.00", Del4(f, 1));
                Assert.Equal("120,000.00", Del4(f, 2));
                Assert.Equal("177,664.00", Del4(f, 3));
                Assert.Equal("32,579.00", Del4(f, 4));
                Assert.Equal("6,150.00", Del4(f, 6));
                Assert.Equal("8,680.00", Del4(f, 8));
                Assert.Equal("2,460.00", Del4(f, 9));
                ComboBox pridonesi = Ui.Get<ComboBox>(f, "pridonesiCB");
                Assert.Equal("вкупно придонеси = 41,866.75", pridonesi.Items[0]);
                Assert.Equal("ПИО = 32,579.00", pridonesi.Items[1]);
                Assert.Equal("Дополнително здравство = 1,025.00", pridonesi.Items[4]);
                // The contribution total in hdr1[5] is the same sum that heads pridonesiCB.
                Assert.Equal("41,866.75", f.hdr1[5].getContentString());
                // With no errors, both sending and the per-person recheck become available.
                Assert.True(Ui.Get<Button>(f, "pratiBtn").Enabled);
                Assert.True(f.validateO.Enabled);
            });
        }

        [Fact]
        public void WrongEmbg_IsListedAndAClickJumpsToItsCell()
        {
            Ui.Run(() =>
            {
                Form1 f = Check(g => Set(g, 0, "3.1.", "0101990450007"));
                Assert.Equal(new[] { "010 3.1. 1" }, Errors(f));
                // A single error keeps sending disabled.
                Assert.False(Ui.Get<Button>(f, "pratiBtn").Enabled);

                Dialog d = Ui.Get<Dialog>(f, "dijalog");
                DataGrid lista = Ui.Get<DataGrid>(d, "greskiDG");
                // Column 2 is the field column of list row 0. The mouse down lands 2 px inside
                // that cell, as a click would.
                Rectangle kelija = lista.GetCellBounds(0, 2);
                Ui.Call(lista, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, kelija.X + 2, kelija.Y + 2, 0));
                // The click selects the failing cell in the form's grid: list row 1 maps to grid
                // row 0 and to the column of "3.1.". The dialog then hides and the form's own
                // error list shows.
                Assert.Equal(new DataGridCell(0, f.mapField2Grid("3.1.")), f.detailDG.CurrentCell);
                Assert.True(f.greskiDG.Visible);
                Assert.False(d.Visible);

                // the next check's list shows its own values, not those of the clicked cell
                Set(f, 0, "3.1.", "0101990450006");
                Set(f, 1, "3.2.", "");
                Ui.Handler(f, "proveriBtn_Click");
                Assert.Equal(new[] { "302 3.2. 2" }, Errors(f));
                // These are the values of columns 0 to 8 of list row 0. Every visible editing
                // TextBox in the list must hold one of them.
                string[] red = Enumerable.Range(0, 9).Select(i => lista[0, i].ToString()).ToArray();
                Assert.All(Ui.All(lista).OfType<TextBox>().Where(t => t.Visible), t => Assert.Contains(t.Text, red));
            });
        }

        [Fact]
        public void EmptyMandatoryField_StopsTheCheckWithItsCode()
        {
            Ui.Run(() =>
            {
                Form1 f = Check(g => Set(g, 1, "3.2.", ""));
                // Emptying one mandatory field produces only that field's code and nothing more.
                Assert.Equal(new[] { "302 3.2. 2" }, Errors(f));
            });
        }

        [Fact]
        public void UnknownMunicipality_IsListed()
        {
            Ui.Run(() =>
            {
                // Municipality "099" in row 3 is reported at row 4.
                Form1 f = Check(g => Set(g, 3, "3.4.ц", "099"));
                Assert.Equal(new[] { "305 3.4.ц 4" }, Errors(f));
            });
        }

        [Fact]
        public void ContributionOffByMoreThanTheTolerance_IsListedWithBothValues()
        {
            Ui.Run(() =>
            {
                // Only row 0's "3.15." is listed. The "3.16." value set on row 1 is accepted.
                Form1 f = Check(g => { Set(g, 0, "3.15.", "11000"); Set(g, 1, "3.16.", "3350"); });
                Assert.Equal(new[] { "416 3.15. 1" }, Errors(f));
                DataTable t = Ui.Get<Dialog>(f, "dijalog").getGreskiTable();
                // Column 7 holds the computed value, then the entered value: 11288.00 against
                // 11000.00. Column 4 marks the entry as an error, not a warning.
                Assert.Equal("11288.00 ; 11000.00", t.Rows[0][7]);
                Assert.Equal("Грешка", t.Rows[0][4]);
            });
        }

        [Fact]
        public void PersonYoungerThan15_IsListed()
        {
            Ui.Run(() =>
            {
                Form1 f = Check(g => Set(g, 4, "3.1.", "1203120412347"));
                // This ЕМБГ in grid row 4 is reported at row 5.
                Assert.Equal(new[] { "008 3.1. 5" }, Errors(f));
            });
        }

        [Fact]
        public void PersonRows_NeedExactlyOneRegularCalculation()
        {
            Ui.Run(() =>
            {
                // Rows 1 and 2 are one person. Setting row 2 to "1" gives that person two "1" rows
                // and is reported at row 3. Setting row 1 to "2" leaves the person no "1" row and
                // is reported at row 2. A "3" adds code 009.
                Form1 f = Check(g => Set(g, 2, "3.30.", "1"));
                Assert.Equal(new[] { "012 3.30. 3" }, Errors(f));
                f = Check(g => Set(g, 1, "3.30.", "2"));
                Assert.Equal(new[] { "012 3.30. 2" }, Errors(f));
                f = Check(g => Set(g, 1, "3.30.", "3"));
                Assert.Contains("009 3.30. 2", Errors(f));
            });
        }

        [Fact]
        public void AmountsAndCodes_AreCheckedAgainstTheirRules()
        {
            Ui.Run(() =>
            {
                // Seven rule breaks across several rows are all listed in one check, each at its
                // own field and row. Contains is used because other codes may appear as well.
                Form1 f = Check(g =>
                {
                    Set(g, 0, "3.13.", "41000");
                    Set(g, 1, "3.14.", "46000");
                    Set(g, 3, "3.21.", "6000");
                    Set(g, 3, "3.22.", "1300");
                    Set(g, 0, "3.9.", "07");
                    Set(g, 4, "3.25.", "2500");
                    Set(g, 4, "3.17.б", "09");
                });
                string[] e = Errors(f);
                Assert.Contains("513 3.13. 1", e);
                Assert.Contains("514 3.14. 2", e);
                Assert.Contains("521 3.21. 4", e);
                Assert.Contains("522 3.22. 4", e);
                Assert.Contains("310 3.9. 1", e);
                Assert.Contains("525 3.25. 5", e);
                Assert.Contains("319 3.17.б 5", e);
            });
        }

        [Fact]
        public void OnlyWarnings_StillPassTheCheck()
        {
            Ui.Run(() =>
            {
                Form1 f = Check(g => Set(g, 0, "3.25.", "3000"));
                // Code 525 is listed, yet the success message still shows, so here it counts only
                // as a warning.
                Assert.Equal(new[] { "525 3.25. 1" }, Errors(f));
                Assert.Contains("Податоците се точни може да се креира излезен фајл!", Ui.Last);
            });
        }

        [Fact]
        public void FixedTaxLevel_OneIsTheFirstBracket()
        {
            Ui.Run(() =>
            {
                string strukturaF = Path.Combine(Application.StartupPath, "strukturaF.xml");
                string pred = File.ReadAllText(strukturaF);
                try
                {
                    // FixedTaxLevel 1 is inserted after NetSalaryIndicator in the program's
                    // strukturaF.xml. The finally block writes back the original text, so later
                    // tests see the file as it was.
                    File.WriteAllText(strukturaF, pred.Replace("</NetSalaryIndicator>", "</NetSalaryIndicator><FixedTaxLevel>1</FixedTaxLevel>"));
                    Form1 f = Check();
                    Assert.DoesNotContain("Грешка во логиката за валидација", string.Join("\n", Ui.Shown));
                    DataTable t = Ui.Get<Dialog>(f, "dijalog").getGreskiTable();
                    // The two values of person 1's 514 entry are found by column name, not by
                    // column index.
                    Assert.Equal("55556.00 ; 60041.00", t.Select("[Шифра за проверка на неусогласеностите]='514' AND [Ред број]=1")[0][7]);
                }
                finally
                {
                    File.WriteAllText(strukturaF, pred);
                }
            });
        }

        [Fact]
        public void TypeAndSize_RefuseANumberEndingInItsDecimalPoint()
        {
            System.Globalization.CultureInfo c = new System.Globalization.CultureInfo("en-US");
            // en-US makes "." the decimal point. "12." must fail as int_ with the arguments 5 and
            // 0.
            Assert.False(new Tip_i_Golemina().check(new DetailItem(0, DetailItem.Types.int_, "12.", c), DetailItem.Types.int_, 5, 0));
        }

        [Fact]
        public void PayerWithoutRules_IsAHeaderError()
        {
            Ui.Run(() =>
            {
                Form1 f = Check(g => g.del1[3].Text = "09");
                // A payer code with no rules is reported at field "1.4." with row 0, the row used
                // for header errors.
                Assert.Equal(new[] { "501 1.4. 0" }, Errors(f));
            });
        }

        [Fact]
        public void RecheckOfOnePerson_ReplacesOnlyItsErrors()
        {
            Ui.Run(() =>
            {
                Form1 f = Check(g => { Set(g, 0, "3.15.", "11000"); Set(g, 2, "3.30.", "1"); });
                Assert.Equal(new[] { "012 3.30. 3", "416 3.15. 1" }, Errors(f).OrderBy(x => x));
                Set(f, 2, "3.30.", "2");
                // Row 1 is the same person as the fixed row 2, so selecting any cell of row 1
                // picks that person for validateO.
                f.detailDG.CurrentCell = new DataGridCell(1, 3);
                Ui.Handler(f, "validateO_Click");
                // Only that person's 012 is gone. Row 0's 416 stays.
                Assert.Equal(new[] { "416 3.15. 1" }, Errors(f));

                // the list is sorted by ЕМБГ, here in the other order than the rows
                f = Check(g => { Set(g, 3, "3.15.", "11000"); Set(g, 4, "3.25.", "2500"); });
                // Row 5's entry is listed before row 4's because the list follows ЕМБГ order.
                Assert.Equal(new[] { "525 3.25. 5", "416 3.15. 4" }, Errors(f));
                Set(f, 4, "3.25.", "1770");
                f.detailDG.CurrentCell = new DataGridCell(4, 3);
                Ui.Handler(f, "validateO_Click");
                // Rechecking row 4's person removes its 525 but keeps the other person's 416.
                Assert.Equal(new[] { "416 3.15. 4" }, Errors(f));
            });
        }

        [Fact]
        public void ErrorsList_IsWrittenToItsFile()
        {
            Ui.Run(() =>
            {
                // The year folder must already exist, because the errors file is written into it.
                string godina = Path.Combine(Ui.Dir, "prijavi", "4030999123458", "2025");
                Directory.CreateDirectory(godina);
                Form1 f = Check(g => Set(g, 0, "3.1.", "0101990450007"));
                Ui.Call(Ui.Get<Dialog>(f, "dijalog"), "btnZapisi_Click", null, EventArgs.Empty);
                string[] lines = File.ReadAllLines(Path.Combine(godina, "Greski_pri_proverka.txt"));
                Assert.Single(lines);
                // Lines are tab-separated. The first six fields are compared: row number, row,
                // field, value, severity and code.
                Assert.Equal(new[] { "1", "1", "3.1.", "0101990450007", "Грешка", "010" }, lines[0].Split('\t').Take(6));
                Assert.Contains("Greski_pri_proverka.txt", Ui.Last);
            });
        }

        [Fact]
        public void Printing_DrawsTheListOnPages()
        {
            Ui.Run(() =>
            {
                // All five rows get the same bad ЕМБГ, so there are several list rows to print.
                Form1 f = Check(g => { for (int i = 0; i < 5; i++) Set(g, i, "3.1.", "0101990450007"); });
                Dialog d = Ui.Get<Dialog>(f, "dijalog");
                using (Bitmap b = new Bitmap(1100, 850))
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(Color.White);
                    // An 1100 by 850 page is drawn on a bitmap, so the test can count the ink.
                    PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(0, 0, 1100, 850), new Rectangle(0, 0, 1100, 850), new PageSettings());
                    Ui.Call(d, "printDocument1_PrintPage", null, e);
                    Assert.False(e.HasMorePages);
                    int crno = 0;
                    // Every second pixel of the top 400 lines is sampled. More than 200 dark ones
                    // means text was drawn.
                    for (int y = 0; y < 400; y += 2) for (int x = 0; x < 1100; x += 2) if (b.GetPixel(x, y).R < 128) crno++;
                    Assert.True(crno > 200);

                    // a page that ends on the last row is the last page: the next print starts at row 0, page 1
                    int h = new Font("Arial", 7.0F).Height, n = d.getGreskiTable().Rows.Count;
                    // This height is three lines of height h plus 70, then n rows of h + 10, plus
                    // 100. For example, with h = 11 and n = 5: 33 + 70 + 105 + 100 = 308.
                    Rectangle strana = new Rectangle(0, 0, 1100, 3 * h + 70 + n * (h + 10) + 100);
                    e = new PrintPageEventArgs(g, strana, strana, new PageSettings());
                    Ui.Call(d, "printDocument1_PrintPage", null, e);
                    Assert.False(e.HasMorePages);
                    // After the last page, linesPrinted returns to 0 and brStr to 1, so the next
                    // print starts from the beginning.
                    Assert.Equal(0, Ui.Get<int>(d, "linesPrinted"));
                    Assert.Equal(1, Ui.Get<int>(d, "brStr"));

                    e = new PrintPageEventArgs(g, new Rectangle(0, 0, 1100, 260), new Rectangle(0, 0, 1100, 260), new PageSettings());
                    Ui.Call(d, "printDocument1_PrintPage", null, e);
                    // A 260-pixel page cannot hold every row, so the handler asks for another page
                    // and counts page 2.
                    Assert.True(e.HasMorePages);
                    Assert.Equal(2, Ui.Get<int>(d, "brStr"));
                }
            });
        }
    }
}
