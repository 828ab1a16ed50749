/*
 * Exercises Form1's event handlers the way a user would: typing the month, year and average
 * salary, searching, tabbing along part 3 of the grid, sorting, deleting and closing. Most tests
 * start from Loaded, which puts the sample file in place and reads it, giving five employee rows.
 * Handlers are called by name through Ui.Handler and Ui.Call. Any window a handler opens is
 * answered by actions queued on Ui.Plan beforehand, which click the window's buttons by their
 * captions.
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
    public class WindowTests
    {
        /// <summary>
        /// The copy overwrites MPP.txt, so every caller starts from the same sample even if an
        /// earlier test saved over it.
        /// </summary>
        static Form1 Loaded()
        {
            File.Copy(Ui.Sample("MPI3_sample.txt"), Path.Combine(Ui.Dir, "MPP.txt"), true);
            Form1 f = Ui.Start();
            Ui.Handler(f, "vcitajBtn_Click");
            return f;
        }

        [Fact]
        public void Typing_LoadsTheParametersKeepsTheAverageSalaryAndStopsSending()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                f.del1[1].Text = "2026";
                f.del1[0].Text = "7";
                Ui.Handler(f, "mesecLostFocus");
                // Month 7 is padded to 07, and the month and year are copied into the header
                // fields hdr1.
                Assert.Equal("07", f.hdr1[0].getContentString());
                Assert.Equal("2026", f.hdr1[1].getContentString());
                Assert.Equal("67500", f.mppTB.Text);
                // E2 follows the text of mppTB: it takes the loaded 67500, then 70000 once that is
                // typed.
                Assert.Equal(67500, f.E2);

                f.mppTB.Text = "70000";
                Assert.Equal(70000, f.E2);
                // Leaving the salary box saves the value, so a new form finds a record for
                // 2026/07.
                Ui.Handler(f, "mpplostfocus");
                Assert.True(Ui.Start().parametri.loadFinancialDataE("2026", "07", f.monCode));

                f.mppTB.Text = "x";
                // Text that is not a number leaves E2 at 0.
                Assert.Equal(0, f.E2);

                Button prati = Ui.Get<Button>(f, "pratiBtn"), disketa = Ui.Get<Button>(f, "disketa");
                // Both buttons are enabled first, so the assertions show that a key pressed in the
                // grid turns them off.
                prati.Enabled = disketa.Enabled = true;
                Ui.Call(f, "taster", f.detailDG, new KeyEventArgs(Keys.A));
                Assert.False(prati.Enabled);
                Assert.False(disketa.Enabled);
            });
        }

        [Fact]
        public void Search_FindsTheNextRowAndSaysWhenNoneHasTheNumber()
        {
            Ui.Run(() =>
            {
                Form1 f = Loaded();
                int[] najdeni = new int[3];
                // The queued action walks the search. Finding 1505 selects row 1, Enter in the box
                // moves to the next match at row 2, 31129 selects row 3, and 9999 matches nothing,
                // which should produce the no-employee message.
                Ui.Plan.Enqueue(w =>
                {
                    TextBox t = Ui.All(w).OfType<TextBox>().Single();
                    t.Text = "1505";
                    Ui.Click(w, "Најди");
                    najdeni[0] = f.detailDG.CurrentRowIndex;
                    Ui.Call(w, "mbgKeyDown", t, new KeyEventArgs(Keys.Enter));
                    najdeni[1] = f.detailDG.CurrentRowIndex;
                    t.Text = "31129";
                    Ui.Click(w, "Најди");
                    najdeni[2] = f.detailDG.CurrentRowIndex;
                    t.Text = "9999";
                    Ui.Click(w, "Најди");
                    Ui.Click(w, "Откажи");
                });
                Ui.Handler(f, "search_Click");
                Assert.Equal(new[] { 1, 2, 3 }, najdeni);
                Assert.Contains("Не постои вработен со внесениот МБГ.", Ui.Last);
            });
        }

        [Fact]
        public void Tab_TypesAlongTheRowAcrossTheScrollOfPart3()
        {
            Ui.Run(() =>
            {
                // a loaded row, and the row being added under the sample's five
                foreach (int red in new[] { 1, 5 })
                {
                    Form1 f = Loaded();
                    // Editing starts in column 3.7., which is part of the scrolled part 3 area.
                    f.detailDG.CurrentCell = new DataGridCell(red, f.mapField2Grid("3.7."));
                    Application.DoEvents();
                    foreach (string vrednost in new[] { "30000", "7" })
                    {
                        DataGridTextBox kelija = f.detailDG.Controls.OfType<DataGridTextBox>().Single(t => t.Visible);
                        kelija.Text = vrednost;
                        // Leaving navigate mode marks the cell as edited, so the Tab key commits
                        // the typed text before moving on.
                        kelija.IsInEditOrNavigateMode = false;
                        Ui.Call(f.detailDG, "ProcessDialogKey", Keys.Tab);
                        Application.DoEvents();
                    }
                    // Two Tab presses, after typing 30000 and then 7, end in 3.9. with both values
                    // stored in 3.7. and 3.8. of the same row.
                    Assert.Equal(new DataGridCell(red, f.mapField2Grid("3.9.")), f.detailDG.CurrentCell);
                    Assert.Equal("30000", f.detailDG[red, f.mapField2Grid("3.7.")]);
                    Assert.Equal("7", f.detailDG[red, f.mapField2Grid("3.8.")]);
                }
            });
        }

        [Fact]
        public void Sort_OrdersTheRowsByTheirFirstDataCell()
        {
            Ui.Run(() =>
            {
                Form1 f = Loaded();
                string[] redni = { "5", "3", "4", "1", "2" };
                // The five rows get 3.0. values 5, 3, 4, 1 and 2, so sorting must reverse part of
                // the order.
                for (int i = 0; i < 5; i++) Ui.Grid(f).Rows[i][f.mapField2Grid("3.0.")] = redni[i];
                Ui.Handler(f, "sortBtn_Click");
                Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Ui.Grid(f).Rows.Cast<DataRow>().Select(r => r[f.mapField2Grid("3.0.")].ToString()));
                // Checking 3.1. in the first and last rows shows that whole rows moved, not just
                // the 3.0. cells.
                Assert.Equal("3112991451238", Ui.Grid(f).Rows[0][f.mapField2Grid("3.1.")]);
                Assert.Equal("0101990450006", Ui.Grid(f).Rows[4][f.mapField2Grid("3.1.")]);
            });
        }

        /// <summary>
        /// Queues the answers for the delete window, then opens it. The first action records
        /// whether every button fits inside the window, picks the radio button whose text contains
        /// izbor and clicks kopce. If odgovor is given, it is clicked in a second window.
        /// </summary>
        static void Delete(Form1 f, string izbor, string kopce, string odgovor = null)
        {
            bool kopcinjaVidlivi = false;
            Ui.Plan.Enqueue(w =>
            {
                // A button counts as visible only if its bottom edge is within the client height.
                kopcinjaVidlivi = w.Controls.OfType<Button>().All(b => b.Bottom <= w.ClientSize.Height);
                Ui.All(w).OfType<RadioButton>().First(r => r.Text.Contains(izbor)).Checked = true;
                Ui.Click(w, kopce);
            });
            if (odgovor != null) Ui.Plan.Enqueue(w => Ui.Click(w, odgovor));
            Ui.Handler(f, "izbrisi_click");
            Assert.True(kopcinjaVidlivi);
        }

        [Fact]
        public void Delete_EmptiesAllPartsOnlyPart3OrNothing()
        {
            Ui.Run(() =>
            {
                Form1 f = Loaded();
                Ui.Handler(f, "proveriBtn_Click");
                Label[] del4 = Ui.Get<Label[]>(f, "del4");
                // Cancelling, or answering No to the confirmation, leaves all five rows.
                Delete(f, "сите податоци", "откажи");
                Assert.Equal(5, Ui.Grid(f).Rows.Count);
                Delete(f, "сите податоци", "избриши", "No");
                Assert.Equal(5, Ui.Grid(f).Rows.Count);

                // Deleting only the employees leaves one empty row, while part 2 and the part 4
                // totals that proveriBtn_Click filled stay as they were.
                Delete(f, "за вработените", "избриши", "Yes");
                Assert.Equal(1, Ui.Grid(f).Rows.Count);
                Assert.Equal("", Ui.Grid(f).Rows[0][f.mapField2Grid("3.1.")]);
                Assert.Equal("4030999123458", f.del2[0].Text);
                Assert.NotEqual("", del4[0].Text);

                // Deleting all data clears parts 1, 2 and 4 and the salary box, and disables
                // pratiBtn.
                Delete(f, "сите податоци", "избриши", "Yes");
                Assert.All(f.del1.Concat(f.del2), t => Assert.Equal("", t.Text));
                Assert.All(del4, l => Assert.Equal("", l.Text));
                Assert.Equal("", f.mppTB.Text);
                Assert.False(Ui.Get<Button>(f, "pratiBtn").Enabled);
            });
        }

        [Fact]
        public void Close_EndsTheProgram()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                // DoEvents lets the close finish, after which the form is no longer visible.
                Ui.Handler(f, "closeBtn_Click");
                Application.DoEvents();
                Assert.False(f.Visible);
            });
        }
    }
}
