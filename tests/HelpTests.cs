/*
 * Collects every help page name the form can open and checks that the built MPINClient_Help.chm
 * holds each one. The names come from the form's help array, plus index.html, plus one page per
 * field number of the map, mapH1 and mapH2 tables with the dots removed, plus the non-empty Hint
 * values of the dialog's messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using WindowsApplication1;
using Xunit;

namespace Tests
{
    public class HelpTests
    {
        [Fact]
        public void Chm_HoldsEveryPageTheProgramAsksFor()
        {
            Ui.Run(() =>
            {
                Form1 f = Ui.Start();
                List<string> strani = new List<string>(Ui.Get<string[]>(f, "help")) { "index.html" };
                foreach (string tabela in new[] { "map", "mapH1", "mapH2" })
                    foreach (DataRow r in Ui.Get<DataTable>(f, tabela).Rows) strani.Add(r["fieldno"].ToString().Replace(".", "") + ".html");
                DataTable poraki = Ui.Get<DataSet>(new Dialog(f), "err").Tables[0];
                strani.AddRange(poraki.Rows.Cast<DataRow>().Select(r => r["Hint"].ToString()).Where(h => h.Length > 0));
                strani.Remove("Ред.html"); // the row-number column opens "3.html", its helpfile

                // The path climbs four folders from the test assembly to the program's
                // bin/Debug/net48.
                string chm = Path.Combine(Path.GetDirectoryName(typeof(HelpTests).Assembly.Location), "..", "..", "..", "..", "bin", "Debug", "net48", "MPINClient_Help.chm");
                byte[] sodrzina = File.ReadAllBytes(chm);
                string imenik = Encoding.GetEncoding("iso-8859-1").GetString(sodrzina);
                // ISO-8859-1 maps each byte to exactly one char. Mapping each name's UTF-8 bytes
                // the same way lets Contains find Cyrillic names such as 34б.html in the raw .chm.
                Assert.Empty(strani.Distinct().Where(s => !imenik.Contains(Encoding.GetEncoding("iso-8859-1").GetString(Encoding.UTF8.GetBytes("/" + s)))));
                Assert.Contains("3.html", strani);
                Assert.Contains("34б.html", strani);
            });
        }
    }
}
