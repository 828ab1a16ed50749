/*
 * Reads and writes the monthly parameters kept in parametri.xml next to the program, and pushes
 * them into fields of Form1. Every load goes through vcitaj, which rebuilds the DataSet from the
 * file, so each call sees the file as last written and any unsaved edit is lost. Periods are
 * matched as a year plus a two-digit month through uslov; the tax bands are matched by YYYYMM
 * start and expiry. sporediSoFajl reuses the loaders to compare a file's values with the official
 * ones and then restores the form's values. show offers a dialog that edits the values of one
 * period and saves them.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

//месечните параметри: просечна плата, ослободување, стапки на придонеси, даночна табела
namespace WindowsApplication1
{
    public class Parametri
    {
        private Form1 forma;
        private CultureInfo culture;
        private DataSet podatoci;
        /// <summary>
        /// The file is looked up in the program's start-up folder, not in the working directory.
        /// </summary>
        private string pateka = Application.StartupPath + "\\parametri.xml";

        // вредностите на периодот што ги покажува и зачувува прозорецот (show)
        private static readonly string[] polinja = new string[] { "E2", "A3", "C3", "C4", "C5", "C6", "D3", "D4", "D5" };
        /// <summary>
        /// The labels must stay in the same order as polinja, one per field.
        /// </summary>
        private static readonly string[] opisi = new string[] {
            "Просечна месечна плата (E2)", "Месечно лично ослободување (A3)",
            "Придонес за ПИО % (C3)", "Придонес за здравство % (C4)", "Придонес за вработување % (C5)",
            "Дополнителен придонес за здравство % (C6)", "Часови во ден (D3)", "Работни денови (D4)",
            "Фонд на работни часови (D5)" };

        public Parametri(Form1 f, CultureInfo c, string s1, string s2)
        {
            forma = f;
            culture = c;
        }

        /// <summary>
        /// The schema is declared before ReadXml so that every table and column exists even when
        /// the file lacks them. Each call replaces podatoci.
        /// </summary>
        private DataSet vcitaj()
        {
            podatoci = new DataSet("Parametri");
            DataTable t = new DataTable("Opsto");
            foreach (string k in new string[] { "OfficialFormat", "IntegrationDate", "GrossSalaryIndicator" }) t.Columns.Add(k);
            podatoci.Tables.Add(t);
            t = new DataTable("Period");
            foreach (string k in new string[] { "Year", "Month", "A3", "C3", "C4", "C5", "C6", "D3", "D4", "D5" }) t.Columns.Add(k);
            podatoci.Tables.Add(t);
            t = new DataTable("E");
            foreach (string k in new string[] { "Year", "Month", "MonCode", "Value" }) t.Columns.Add(k);
            podatoci.Tables.Add(t);
            t = new DataTable("B");
            foreach (string k in new string[] { "StartDate", "ExpiryDate", "From", "To", "Tax", "Exemption", "Deduction", "Maximum", "Limits", "Contributor" }) t.Columns.Add(k);
            podatoci.Tables.Add(t);
            podatoci.ReadXml(pateka);
            return podatoci;
        }

        /// <summary>
        /// Годината и месецот како во табелите, на пр. "2024" и "03"; фрла исклучок за невалиден период.
        /// </summary>
        private string uslov(string year, string month)
        {
            // Non-numeric input makes Convert throw a FormatException. A month outside 1 to 12
            // throws ArgumentException. show relies on both to reject a bad period.
            int g = Convert.ToInt32(year, culture);
            int m = Convert.ToInt32(month, culture);
            if (m < 1 || m > 12) throw new ArgumentException(month);
            // Year "2024" and month "3" give [Year]='2024' AND [Month]='03', matching how rows are
            // stored.
            return "[Year]='" + g + "' AND [Month]='" + m.ToString("00") + "'";
        }

        private double broj(object o)
        {
            // An empty cell reads as 0 rather than failing.
            return o.ToString().Length == 0 ? 0 : Convert.ToDouble(o.ToString(), culture);
        }

        public string loadOfficialFormat()
        {
            return vcitaj().Tables["Opsto"].Rows[0]["OfficialFormat"].ToString();
        }

        public DateTime loadFinancialDataIntegrationDate()
        {
            return DateTime.ParseExact(vcitaj().Tables["Opsto"].Rows[0]["IntegrationDate"].ToString(), "yyyy-MM-dd", culture);
        }

        public int loadFinancialDataGrossSalaryIndicator()
        {
            // Besides returning it, the indicator is written to forma.bruto.
            forma.bruto = Convert.ToInt32(vcitaj().Tables["Opsto"].Rows[0]["GrossSalaryIndicator"].ToString(), culture);
            return forma.bruto;
        }

        public bool loadFinancialDataACD(string year, string month)
        {
            DataRow[] r = vcitaj().Tables["Period"].Select(uslov(year, month));
            // When no row exists for the period, the form's values are left as they were.
            if (r.Length == 0) return false;
            forma.A3 = broj(r[0]["A3"]);
            forma.C3 = broj(r[0]["C3"]);
            forma.C4 = broj(r[0]["C4"]);
            forma.C5 = broj(r[0]["C5"]);
            forma.C6 = broj(r[0]["C6"]);
            forma.D3 = broj(r[0]["D3"]);
            forma.D4 = broj(r[0]["D4"]);
            forma.D5 = broj(r[0]["D5"]);
            return true;
        }

        public bool loadFinancialDataE(string year, string month, string monCode)
        {
            DataRow[] r = vcitaj().Tables["E"].Select(uslov(year, month) + " AND [MonCode]='" + monCode + "'");
            if (r.Length == 0) return false;
            forma.E2 = broj(r[0]["Value"]);
            // The text box on the form is kept in step with E2.
            forma.mppTB.Text = forma.E2.ToString(culture);
            return true;
        }

        public bool loadFinancialDataB(string year, string month)
        {
            return polniB(forma.strukturaB, year, month);
        }

        public bool loadFinancialDataB2(string year, string month)
        {
            return polniB(forma.strukturaB2, year, month);
        }

        /// <summary>
        /// Ги додава редовите на даночната табела што важат за периодот (StartDate до ExpiryDate,
        /// во облик ГГГГММ) во првата табела на ds, по ред.
        /// </summary>
        private bool polniB(DataSet ds, string year, string month)
        {
            int period = Convert.ToInt32(year, culture) * 100 + Convert.ToInt32(month, culture);
            DataTable b = ds.Tables[0];
            // The target is emptied first, so a period without bands leaves it empty and returns
            // false.
            b.Rows.Clear();
            foreach (DataRow r in vcitaj().Tables["B"].Rows)
                if (Convert.ToInt32(r["StartDate"]) <= period && period <= Convert.ToInt32(r["ExpiryDate"]))
                {
                    DataRow n = b.NewRow();
                    // The B row's first two columns (StartDate, ExpiryDate) are skipped, so target
                    // column 0 gets From, column 1 To and column 2 Tax, as many as the target has
                    // columns.
                    for (int i = 0; i < b.Columns.Count; i++) n[i] = r[i + 2];
                    b.Rows.Add(n);
                }
            return b.Rows.Count > 0;
        }

        public void postaviE2(string year, string month, string value, string monCode)
        {
            double v = Convert.ToDouble(value, culture);
            DataTable e = vcitaj().Tables["E"];
            DataRow[] r = e.Select(uslov(year, month) + " AND [MonCode]='" + monCode + "'");
            // A new row stores the month as two digits so that uslov finds it on the next lookup.
            DataRow row = r.Length > 0 ? r[0] : e.Rows.Add(Convert.ToInt32(year, culture).ToString(), Convert.ToInt32(month, culture).ToString("00"), monCode, "");
            row["Value"] = v.ToString(culture);
            forma.E2 = v;
            // Writes the whole DataSet, including any other tables read by this vcitaj.
            podatoci.WriteXml(pateka);
        }

        /// <summary>
        /// Ги споредува параметрите од првиот ред на вчитаниот фајл со официјалните за неговиот
        /// период и во една порака кажува кои се разликуваат. Стариот MPPP ред нема C6 и показател
        /// за бруто плата (ги остава 0), па тие се споредуваат само кога ги има.
        /// </summary>
        public bool sporediSoFajl(string month, string year, double D5, double E2, int bruto, double A3, double C3, double C4, double C5, double C6, double[] dg, double[] dp)
        {
            // The loaders below overwrite the form's values with the official ones. These copies
            // are restored in finally, so the form keeps its own values even when a load throws.
            double sA3 = forma.A3, sC3 = forma.C3, sC4 = forma.C4, sC5 = forma.C5, sC6 = forma.C6, sD3 = forma.D3, sD4 = forma.D4, sD5 = forma.D5, sE2 = forma.E2;
            string razliki = "";
            try
            {
                // month comes before year here, unlike the loaders.
                if (!loadFinancialDataACD(year, month) || !loadFinancialDataE(year, month, forma.monCode))
                {
                    MessageBox.Show("Нема официјални месечни параметри за периодот " + month + "/" + year + ".", "УЈП - Месечни параметри", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                DataSet b = new DataSet();
                b.Tables.Add("B");
                // Eight columns receive From to Contributor from polniB. Column 1 is then a band's
                // bound and column 2 its rate, read from row 2 on as in the tax check.
                for (int k = 0; k < 8; k++) b.Tables[0].Columns.Add();
                bool imaB = polniB(b, year, month);

                razliki += razlika("E2 просечна плата", E2, forma.E2);
                razliki += razlika("A3 лично ослободување", A3, forma.A3);
                razliki += razlika("C3 придонес за ПИО", C3, forma.C3);
                razliki += razlika("D5 фонд на часови", D5, forma.D5);
                razliki += razlika("C4 придонес за здравство", C4, forma.C4);
                razliki += razlika("C5 придонес за вработување", C5, forma.C5);
                // A zero C6 and zero indicator are taken as absent, so neither is compared.
                if (C6 != 0 || bruto != 0)
                {
                    razliki += razlika("C6 дополнителен придонес за здравство", C6, forma.C6);
                    razliki += razlika("показател за бруто плата", bruto, loadFinancialDataGrossSalaryIndicator());
                }
                // Band comparisons run only when the period has bands. The row index 2 + j
                // requires at least that many bands for every entry of dg and dp.
                for (int j = 0; imaB && j < dg.Length; j++)
                {
                    double g = broj(b.Tables[0].Rows[2 + j][1]);
                    // A bound of 99999999 is compared as 0.
                    razliki += razlika("даночна граница " + (j + 1), dg[j], g == 99999999 ? 0 : g);
                }
                for (int j = 0; imaB && j < dp.Length; j++)
                    razliki += razlika("даночна стапка " + (j + 1), dp[j], broj(b.Tables[0].Rows[2 + j][2]));
            }
            finally
            {
                forma.A3 = sA3; forma.C3 = sC3; forma.C4 = sC4; forma.C5 = sC5; forma.C6 = sC6;
                forma.D3 = sD3; forma.D4 = sD4; forma.D5 = sD5; forma.E2 = sE2;
                forma.mppTB.Text = sE2.ToString(culture);
            }
            if (razliki.Length > 0)
                MessageBox.Show("Параметрите во фајлот се разликуваат од официјалните за периодот " + month + "/" + year + ":\n" + razliki, "УЈП - Месечни параметри", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return razliki.Length == 0;
        }

        private string razlika(string ime, double voFajl, double oficijalno)
        {
            // Differences under 0.001 are treated as equal, so rounding in the file does not
            // count.
            if (Math.Abs(voFajl - oficijalno) < 0.001) return "";
            return ime + ": во фајлот " + voFajl.ToString(culture) + ", официјално " + oficijalno.ToString(culture) + "\n";
        }

        /// <summary>
        /// Прозорецот со месечните параметри за периодот. Зачувувањето ги запишува внесените
        /// вредности за тој период и ги поставува во формата.
        /// </summary>
        public void show(string year, string month)
        {
            DataRow[] p, e;
            try
            {
                // A bad year or month throws in uslov, which is caught to show the warning instead
                // of the dialog.
                p = vcitaj().Tables["Period"].Select(uslov(year, month));
                e = podatoci.Tables["E"].Select(uslov(year, month) + " AND [MonCode]='" + forma.monCode + "'");
            }
            catch (Exception)
            {
                MessageBox.Show("Внесете валиден месец и година во дел 1.", "УЈП - Месечни параметри", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Form prozorec = new Form();
            prozorec.Text = "Месечни параметри за " + month + "/" + year;
            prozorec.FormBorderStyle = FormBorderStyle.FixedDialog;
            prozorec.StartPosition = FormStartPosition.CenterParent;
            prozorec.MaximizeBox = false;
            prozorec.MinimizeBox = false;
            // One 26-pixel row per field plus room for the buttons; nine fields give a height of
            // 274.
            prozorec.ClientSize = new Size(420, 40 + 26 * polinja.Length);
            TextBox[] vrednosti = new TextBox[polinja.Length];
            for (int i = 0; i < polinja.Length; i++)
            {
                Label l = new Label();
                l.Text = opisi[i];
                l.Location = new Point(10, 10 + 26 * i);
                l.Size = new Size(270, 20);
                vrednosti[i] = new TextBox();
                vrednosti[i].Name = polinja[i];
                vrednosti[i].Location = new Point(290, 8 + 26 * i);
                vrednosti[i].Size = new Size(120, 20);
                // Row 0 shows E2 from table E; the other rows come from the Period row under the
                // same column names.
                if (i == 0 && e.Length > 0) vrednosti[i].Text = e[0]["Value"].ToString();
                if (i > 0 && p.Length > 0) vrednosti[i].Text = p[0][polinja[i]].ToString();
                prozorec.Controls.Add(l);
                prozorec.Controls.Add(vrednosti[i]);
            }
            Button zacuvaj = new Button();
            zacuvaj.Text = "Зачувај";
            zacuvaj.Location = new Point(210, 14 + 26 * polinja.Length);
            Button zatvori = new Button();
            zatvori.Text = "Затвори";
            zatvori.Location = new Point(310, 14 + 26 * polinja.Length);
            zatvori.Click += delegate { prozorec.Close(); };
            zacuvaj.Click += delegate
            {
                try
                {
                    // Every box must parse as a number in the form's culture before anything is
                    // written.
                    for (int i = 0; i < polinja.Length; i++) Convert.ToDouble(vrednosti[i].Text, culture);
                }
                catch (Exception)
                {
                    MessageBox.Show(prozorec, "Сите вредности треба да бидат броеви.", "УЈП - Месечни параметри", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // vcitaj rereads the file, so only the values typed in the dialog are applied on
                // top of what is saved.
                DataTable t = vcitaj().Tables["Period"];
                DataRow[] r = t.Select(uslov(year, month));
                DataRow row = r.Length > 0 ? r[0] : t.Rows.Add(Convert.ToInt32(year, culture).ToString(), Convert.ToInt32(month, culture).ToString("00"));
                for (int i = 1; i < polinja.Length; i++) row[polinja[i]] = vrednosti[i].Text;
                // Written before postaviE2, because postaviE2 calls vcitaj again and would
                // otherwise discard this row.
                podatoci.WriteXml(pateka);
                postaviE2(year, month, vrednosti[0].Text, forma.monCode);
                // Reloads the saved values into the form so that later checks use them.
                loadFinancialDataACD(year, month);
                loadFinancialDataE(year, month, forma.monCode);
                prozorec.Close();
            };
            prozorec.Controls.Add(zacuvaj);
            prozorec.Controls.Add(zatvori);
            prozorec.ShowDialog(forma);
        }
    }
}
