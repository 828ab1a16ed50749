/*
 * Tests of "Вчитај". MPP.txt in the program folder loads without a dialog. Any other file is
 * picked through the open dialog, and a name without a format prefix also asks for the format.
 * Old-format files get the fields they lack filled in, and malformed lines are refused with their
 * line number while the form keeps its earlier data. Interim saves write files that load back
 * identically, and notNeededContributions narrows the contributions by the header values.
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
    public class LoadTests
    {
        static string Cell(Form1 f, int row, string field)
        {
            // The grid holds amounts already formatted, such as "5,000.00".
            return Ui.Grid(f).Rows[row][f.mapField2Grid(field)].ToString();
        }

        /// <summary>
        /// Loads the file through the open dialog, as "Вчитај" does when there is no MPP.txt.
        /// </summary>
        public static void Load(Form1 f, string file, params Action<Form>[] then)
        {
            // The file choice is queued before any later answers, matching the order in which the
            // handler asks.
            Ui.Plan.Enqueue(Ui.ChooseFile(file));
            foreach (Action<Form> a in then) Ui.Plan.Enqueue(a);
            Ui.Handler(f, "vcitajBtn_Click");
        }

        [Fact]
        public void NewFormat_MPPtxtLoadsWithoutDialog()
        {
            Ui.Run(() =>
            {
                File.Copy(Ui.Sample("MPI3_sample.txt"), Path.Combine(Ui.Dir, "MPP.txt"));
                Form1 f = Ui.Start();
                Ui.Handler(f, "vcitajBtn_Click");
                Assert.Empty(Ui.Shown);
                // The fifth header field stays empty after loading. The check fills it in, as
                // CheckTests shows with 4.
                Assert.Equal(new[] { "03", "2025", "01", "01", "" }, f.del1.Select(t => t.Text));
                Assert.Equal("4030999123458", f.del2[0].Text);
                Assert.Equal("4030990", f.del2[1].Text);
                Assert.Equal("info@test.mk", f.del2[14].Text);
                Assert.Equal(5, Ui.Grid(f).Rows.Count);
                Assert.Equal("1505985450011", Cell(f, 2, "3.1."));
                Assert.Equal("5,000.00", Cell(f, 2, "3.10."));
                Assert.Equal("2", Cell(f, 2, "3.30."));
                // mppTB takes 63500 from the parameters line of the sample.
                Assert.Equal("63500", f.mppTB.Text);
                Assert.Equal(4, f.contributionsTable.Rows.Count);
            });
        }

        [Fact]
        public void NameWithoutFormat_AsksTheFormatAndReportsDifferingParameters()
        {
            Ui.Run(() =>
            {
                string file = Path.Combine(Ui.Dir, "prijava.txt");
                File.WriteAllText(file, File.ReadAllText(Ui.Sample("MPI3_sample.txt"), System.Text.Encoding.GetEncoding(1251))
                    .Replace("63500;10936;18.8;", "63000;10936;18;"), System.Text.Encoding.GetEncoding(1251));
                Form1 f = Ui.Start();
                // The name carries no format prefix, so a format choice appears, and the queued
                // click on "Вчитај" answers it.
                Load(f, file, w => Ui.Click(w, "Вчитај"));
                Assert.Contains("Одберете го форматот", Ui.Shown[1]);
                Assert.Equal(5, Ui.Grid(f).Rows.Count);
                string poraka = Ui.Last;
                Assert.Contains("E2 просечна плата: во фајлот 63000, официјално 63500", poraka);
                Assert.Contains("C3", poraka);
                // C3 is reported, but A3 is not, because its value was left unchanged.
                Assert.DoesNotContain("A3", poraka);
            });
        }

        [Fact]
        public void OldFormat_FillsTheFieldsItLacks()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                Load(f, Ui.Sample("MPPP_sample.txt"));
                // The message names the fields that were filled in: "0000000", "040100", "001" and
                // "1" appear where the old format had none.
                Assert.Contains("2.16, 3.4.б, 3.4.ц и 3.30", Ui.Last);
                Assert.Equal("0000000", f.del2[1].Text);
                Assert.Equal(5, Ui.Grid(f).Rows.Count);
                Assert.Equal("001", Cell(f, 0, "3.4.ц"));
                Assert.Equal("040100", Cell(f, 0, "3.4.б"));
                Assert.Equal("1", Cell(f, 2, "3.30."));
                Assert.Equal("5,000.00", Cell(f, 2, "3.10."));
            });
        }

        [Fact]
        public void MalformedLine_IsRefusedAndTheFormKeepsItsData()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                Load(f, Ui.Sample("MPPP_sample.txt"));
                Load(f, Ui.Sample("MPI3_lose_red.txt"));
                Assert.Contains("Грешка во читањето на фајлот во ред 5", Ui.Last);
                Assert.Equal("0000000", f.del2[1].Text);
                Assert.Equal("1", Cell(f, 2, "3.30."));

                string file = Path.Combine(Ui.Dir, "MPI3_del1.txt");
                string[] lines = File.ReadAllLines(Ui.Sample("MPI3_sample.txt"), System.Text.Encoding.GetEncoding(1251));
                lines[1] += "7;";
                File.WriteAllLines(file, lines, System.Text.Encoding.GetEncoding(1251));
                Load(f, file);
                Assert.Contains("Повеќе полиња во дел 1", Ui.Shown[Ui.Shown.Count - 2]);
                // The extra field was added to lines[1], which is reported as row 2.
                Assert.Contains("во ред 2", Ui.Last);

                lines = File.ReadAllLines(Ui.Sample("MPI3_sample.txt"), System.Text.Encoding.GetEncoding(1251));
                // LastIndexOf searching from Length - 2 skips the closing ';' and finds the
                // separator before the last field, so "a;b;c;" becomes "a;b;". The file is
                // reported at row 6, and the grid keeps its 5 rows.
                lines[5] = lines[5].Substring(0, lines[5].LastIndexOf(';', lines[5].Length - 2) + 1);
                File.WriteAllLines(file, lines, System.Text.Encoding.GetEncoding(1251));
                Load(f, file);
                Assert.Contains("во ред 6", Ui.Last);
                Assert.Equal(5, Ui.Grid(f).Rows.Count);
            });
        }

        [Fact]
        public void InterimSave_WritesAFileThatLoadsBackTheSame()
        {
            Ui.Run(() =>
            {
                string cer = Path.Combine(Ui.Dir, "ujp.cer"), pfx = Path.Combine(Ui.Dir, "obvrznik.pfx");
                File.WriteAllText(cer, "c");
                // One-character files are offered when the save asks for the .cer and the .pfx,
                // and the save copies them into the kod folders.
                File.WriteAllText(pfx, "p");
                Form1 f = Ui.Start();
                Load(f, Ui.Sample("MPI3_sample.txt"));
                Ui.Shown.Clear();
                Ui.Plan.Enqueue(w => Ui.Click(w, "Yes"));
                Ui.Plan.Enqueue(Ui.ChooseFile(cer));
                Ui.Plan.Enqueue(w => Ui.Click(w, "OK"));
                Ui.Plan.Enqueue(w => Ui.Click(w, "Yes"));
                Ui.Plan.Enqueue(w => Ui.Click(w, "Yes"));
                Ui.Plan.Enqueue(Ui.ChooseFile(pfx));
                Ui.Handler(f, "zapisi_megu_sostojba");
                string folder = Path.Combine(Ui.Dir, "prijavi");
                Assert.True(File.Exists(Path.Combine(folder, "kod", "ujp.cer")));
                Assert.True(File.Exists(Path.Combine(folder, "4030999123458", "kod", "obvrznik.pfx")));
                // Interim saves are named with the priv_ prefix in the year folder.
                string saved = Path.Combine(folder, "4030999123458", "2025", "priv_MPI3_4030999123458_2025_03_01_01.txt");
                Assert.True(File.Exists(saved));
                Assert.Contains("Фајлот е успешно запишан", Ui.Last);

                Ui.Handler(f, "zapisi_megu_sostojba");
                // Saving a second time keeps the first file and adds a _1 suffix.
                Assert.True(File.Exists(saved.Replace(".txt", "_1.txt")));

                string[] prvo = f.del1.Concat(f.del2).Select(t => t.Text).ToArray();
                object[][] redovi = Ui.Grid(f).Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray();
                Form1 g = Ui.Start();
                Load(g, saved);
                Assert.Equal(prvo, g.del1.Concat(g.del2).Select(t => t.Text));
                // A new form that loads the saved file must show the same header texts and the
                // same grid row values.
                Assert.Equal(redovi, Ui.Grid(g).Rows.Cast<DataRow>().Select(r => r.ItemArray));
            });
        }

        [Fact]
        public void NotNeededContributions_LeavesOutWhatIsNotOwed()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                string[] h = { "03", "2025", "02", "01" };
                for (int i = 0; i < 4; i++) f.hdr1[i].setContent(h[i]);
                Ui.Call(f, "notNeededContributions");
                // With "02" in hdr1[2], only ПИО and Здравство remain.
                Assert.Equal(new[] { "ПИО", "Здравство" }, f.contributionsTable.Rows.Cast<DataRow>().Select(r => r["Description"]));
                Assert.Equal("ПИО", Ui.Get<DataTable>(f, "tableF2joinQ").Rows[0][0]);

                f.hdr1[1].setContent("2023");
                Ui.Call(f, "notNeededContributions");
                // Changing the year to 2023 leaves three rows.
                Assert.Equal(3, f.contributionsTable.Rows.Count);

                f.hdr1[1].setContent("2025");
                f.hdr1[2].setContent("01");
                Ui.Call(f, "notNeededContributions");
                Assert.Equal(new[] { "18.8", "7.5", "1.2", "0.5" }, f.contributionsTable.Rows.Cast<DataRow>().Select(r => r["value"]));
                DataTable q = Ui.Get<DataTable>(f, "tableF2joinQ");
                // The first row of the joined table carries exemption codes "19".
                Assert.Equal("19", q.Rows[0]["ExemptionCodes"]);

                f.hdr1[3].setContent("09");
                Ui.Call(f, "notNeededContributions");
                // "09" in hdr1[3] leaves no contributions at all.
                Assert.Equal(0, f.contributionsTable.Rows.Count);
            });
        }
    }
}
