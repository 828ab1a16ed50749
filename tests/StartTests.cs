/*
 * Drives Form1 through start-up, the month and year fields, the saved financial parameters and the
 * comparison with a file. It also checks the mod11 and DanBr number checks and the Progres bar.
 * Each UI test runs its body inside Ui.Run and gets a form from Ui.Start. Actions meant for a
 * window the form opens are queued on Ui.Plan before the handler that opens it is called. The
 * parameter tests expect stored values for March 2025 and none for May 2023.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_BuildsGridAndPart4FromStructureMapping()
        {
            Ui.Run(() =>
            {
                // The splash is shown first so the next assertion proves that starting the form
                // takes it down again.
                SplashScreen.ShowSplashScreen();
                Form1 f = Ui.Start();
                Assert.Null(SplashScreen.SplashForm);
                DataTable map = Ui.Get<DataTable>(f, "map");
                DataTable grid = Ui.Get<DataSet>(f, "myDataSet").Tables["DetailsTable"];
                // The grid has exactly one column per row of the structure map, and its table
                // style has one column style per map row, so neither may skip or repeat an entry.
                Assert.Equal(map.Rows.Count, grid.Columns.Count);
                Assert.Equal("Ред", grid.Columns[0].ColumnName);
                Assert.Equal("3.0.", grid.Columns[1].ColumnName);
                Assert.Equal("3.1.", grid.Columns[2].ColumnName);
                Assert.Equal(map.Rows.Count, f.detailDG.TableStyles[0].GridColumnStyles.Count);
                Label[] ime = Ui.Get<Label[]>(f, "del4ime");
                // Part 4 has 17 total labels, running from 4.7. to 4.22.б.
                Assert.Equal(17, ime.Length);
                Assert.Equal("4.7.", ime[0].Text);
                Assert.Equal("4.22.б", ime[16].Text);
                // each total stands under its part 3 column
                Label[] naslovi = (Label[])Ui.Get<object[]>(f, "hDel3")[1];
                // The X of the first total, 4.7., must equal that of the header label at the grid
                // index that mapField2Grid gives for 3.7.
                Assert.Equal(naslovi[f.mapField2Grid("3.7.")].Location.X, ime[0].Location.X);
            });
        }

        [Fact]
        public void MonthAndYear_LoadTheirParameters()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                // The year is filled in before the month, so mesecLostFocus sees both when it
                // loads the parameters.
                f.del1[1].Text = "2025";
                f.del1[0].Text = "3";
                Ui.Handler(f, "mesecLostFocus");
                // A one-digit month is padded, so 3 becomes 03.
                Assert.Equal("03", f.del1[0].Text);
                Assert.Equal("63500", f.mppTB.Text);
                Assert.Equal(18.8, f.C3);
                Assert.Equal(10936, f.A3);
                Assert.Equal(168, f.D5);
                // loadStrukturaB has to succeed before its first table is read.
                Assert.True((bool)Ui.Call(f, "loadStrukturaB"));
                Assert.Equal("10", f.strukturaB.Tables[0].Rows[2][2]);
            });
        }

        [Fact]
        public void MonthWithoutData_OpensTheWindowAndKeepsWhatIsSaved()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                // The queued action expects every text box in the window to start empty, then
                // fills them in order from v and saves.
                Ui.Plan.Enqueue(w =>
                {
                    TextBox[] t = Ui.All(w).OfType<TextBox>().ToArray();
                    Assert.All(t, x => Assert.Equal("", x.Text));
                    // The order of v matters: the assertions below show v[0] ending up in mppTB
                    // and E2, v[2] in C3 and v[3] in C4. The loop assumes the window has no more
                    // than nine text boxes.
                    string[] v = { "50000", "9000", "18", "7.3", "1.2", "0.5", "8", "21", "168" };
                    for (int i = 0; i < t.Length; i++) t[i].Text = v[i];
                    Ui.Click(w, "Зачувај");
                });
                f.del1[1].Text = "2023";
                f.del1[0].Text = "05";
                Ui.Handler(f, "finansiskiParametri");
                // A month with no stored data opens exactly one window.
                Assert.Equal(1, Ui.Shown.Count);
                Assert.Equal("50000", f.mppTB.Text);
                Assert.Equal(18, f.C3);

                // A second, fresh form reads the data back, so it shows the values were saved and
                // are not just kept in memory.
                Form1 g = Ui.Start();
                Assert.True(g.parametri.loadFinancialDataACD("2023", "05"));
                Assert.Equal(7.3, g.C4);
                // loadFinancialDataE gets the month unpadded as 5, while loadFinancialDataACD got
                // 05; both must find the record.
                Assert.True(g.parametri.loadFinancialDataE("2023", "5", g.monCode));
                Assert.Equal(50000, g.E2);
            });
        }

        [Fact]
        public void SporediSoFajl_NamesOnlyTheValuesThatDiffer()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                double[] dg = new double[4];
                double[] dp = { 10, 0, 0, 0, 0 };
                // These arguments match what the month test loaded for 03/2025, so the comparison
                // passes and no message is shown.
                Assert.True(f.parametri.sporediSoFajl("03", "2025", 168, 63500, 0, 10936, 18.8, 7.5, 1.2, 0.5, dg, dp));
                Assert.Empty(Ui.Shown);

                // Three values now differ: dp[0] goes from 10 to 12, 168 becomes 160 and 18.8
                // becomes 18. The message must name C3, D5 and даночна стапка 1, but not E2 or A3,
                // because 63500 and 10936 did not change.
                dp[0] = 12;
                Assert.False(f.parametri.sporediSoFajl("03", "2025", 160, 63500, 0, 10936, 18, 7.5, 1.2, 0.5, dg, dp));
                string poraka = Ui.Last;
                Assert.Contains("C3", poraka);
                Assert.Contains("D5", poraka);
                Assert.Contains("даночна стапка 1", poraka);
                Assert.DoesNotContain("E2", poraka);
                Assert.DoesNotContain("A3", poraka);
            });
        }

        [Fact]
        public void Mod11AndDanBr_AcceptValidNumbersOnly()
        {
            // 0101990450006 passes, the same number ending in 7 fails, and a 12-digit number fails
            // on length alone.
            mod11 m = new mod11("", "");
            Assert.True(m.licen_maticen("0101990450006"));
            Assert.False(m.licen_maticen("0101990450007"));
            Assert.False(m.licen_maticen("010199045000"));
            // a remainder that gives 10 has no valid control digit
            Assert.False(Enumerable.Range(0, 10).Any(d => m.licen_maticen("000000000006" + d)));

            System.Globalization.CultureInfo c = new System.Globalization.CultureInfo("en-US");
            // DanBr accepts the valid number that mod11 accepts as well as a 13-digit one starting
            // with 4. It rejects a wrong last digit and letters.
            DanBr d1 = new DanBr("", "");
            Assert.True(d1.check(new DetailItem(0, "string", "0101990450006", c)));
            Assert.False(d1.check(new DetailItem(0, "string", "0101990450009", c)));
            Assert.True(d1.check(new DetailItem(0, "string", "4030999123458", c)));
            Assert.False(d1.check(new DetailItem(0, "string", "4030999123451", c)));
            Assert.False(d1.check(new DetailItem(0, "string", "40309991234AB", c)));
        }

        [Fact]
        public void Progres_NeverPassesItsMaximum()
        {
            Ui.Run(() =>
            {
                Progres p = new Progres("x");
                p.Show();
                p.setProgressMax(10);
                // The calls ask for 7 and then 7 more against a maximum of 10, and the bar must
                // stop at 10.
                p.faza("a", 7);
                p.oneRow("b", 7);
                Assert.Equal(10, Ui.Get<ProgressBar>(p, "bar").Value);
                // After a reset the bar returns to 0.
                p.resetProgress();
                Assert.Equal(0, Ui.Get<ProgressBar>(p, "bar").Value);
            });
        }
    }
}
