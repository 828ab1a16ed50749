using System;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace WindowsApplication1
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Handler for the check button: it loads monthly financial data, clears the contribution
        /// sums, runs proverki, and fills the summary fields only when proverki returns true.
        /// </summary>
        private void proveriBtn_Click(object sender, EventArgs e)
        {
            // The reminder appears only while prvPat is true, and clearing it here means later
            // clicks skip it.
            if (prvPat)
            {
                MessageBox.Show(this, "Проверете ги вредностите на месечните параметри!"
                        , "УЈП-Потсетување"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                prvPat = false;
            }
            this.Cursor = Cursors.WaitCursor;
            updatefields("Интерно ажурирање на податоците. Причекајте ....", true);
            // The progress maximum of 8 matches the step values set here and inside proverki.
            statusProgresMax(8);
            statusInfo("Вчитување на потребните табли.");
            statusProgresValue(1);

            try
            {
                // Both loader calls share the catch below, so a failure while loading financial
                // data shows the same average-salary warning as a bad number in the text box.
                parametri.loadFinancialDataGrossSalaryIndicator();
                parametri.loadFinancialDataE(
                        hdr1[1].getContentString(),
                        hdr1[0].getContentString(),
                        monCode);
                // The parsed value is discarded; the call is there only to throw when mppTB does
                // not hold a number in the form's culture.
                Convert.ToDouble(mppTB.Text, culture);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Недозволена вредност за месечна просечна плата"
                        , "УЈП"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Warning);
                // The early return skips the cleanup at the end of the method, so the cursor and
                // progress bar are restored here.
                this.Cursor = Cursors.Default;
                statusProgresInit();
                return;
            }

            // InconsistencyList and the Error_code overloads enable this button again when there
            // are findings to show.
            greskiBtn.Enabled = false;

            // Sum is set to 0 on every run so that the values read back into the contributions
            // list below do not carry over from an earlier check.
            for (int i = 0; i < contributionsTable.Rows.Count; i++)
                contributionsTable.Rows[i]["Sum"] = 0;

            // true means no type, size or presence error was recorded and ValidationLogic also
            // returned true.
            if (proverki())
            {
                greskiDG.Visible = false;
                pratiBtn.Enabled = true;

                try
                {
                    // The employee total is written into the header and then mirrored, as
                    // formatted, into the visible del1 field.
                    hdr1[4].setContent(tot_emp.ToString(culture));
                    del1[4].Text = hdr1[4].getContentString();

                    // 4.7. = 5.1.  - нето плата
                    del4[mapH4Field2Data("4.7.")].Text = (tot_ef_net).ToString("#,##0.00", culture.NumberFormat);
                    // 4.10. = 5.2 - останати надомест или дополн
                    del4[mapH4Field2Data("4.10.")].Text = tot_ben_all.ToString("#,##0.00", culture.NumberFormat);

                    // 4.13. = 5.3
                    del4[mapH4Field2Data("4.13.")].Text = tot_net.ToString("#,##0.00", culture.NumberFormat);
                    // 4.14. = 5.4
                    del4[mapH4Field2Data("4.14.")].Text = tot_gros.ToString("#,##0.00", culture.NumberFormat);
                    // 4.15. = 5.5
                    del4[mapH4Field2Data("4.15.")].Text = tot_cont.ToString("#,##0.00", culture.NumberFormat);
                    // 4.16. = 5.6
                    del4[mapH4Field2Data("4.16.")].Text = tot_min.ToString("#,##0.00", culture.NumberFormat);
                    // 4.21. = 5.7
                    del4[mapH4Field2Data("4.21.")].Text = tot_incr_gr.ToString("#,##0.00", culture.NumberFormat);

                    // 4.22. = 5.8
                    del4[mapH4Field2Data("4.22.")].Text = tot_incr.ToString("#,##0.00", culture.NumberFormat);
                    // 4.25. = 5.9
                    del4[mapH4Field2Data("4.25.")].Text = tot_op_net.ToString("#,##0.00", culture.NumberFormat);

                    // Придонеси 

                    // 4.40. 
                    del4[mapH4Field2Data("4.40.")].Text = tot_340.ToString("#,##0.00", culture.NumberFormat);
                    // 4.41.
                    del4[mapH4Field2Data("4.41.")].Text = tot_341.ToString("#,##0.00", culture.NumberFormat);
                    // 4.42.
                    del4[mapH4Field2Data("4.42.")].Text = tot_342.ToString("#,##0.00", culture.NumberFormat);
                    // 4.43.
                    del4[mapH4Field2Data("4.43.")].Text = tot_343.ToString("#,##0.00", culture.NumberFormat);
                    // 4.44.
                    del4[mapH4Field2Data("4.44.")].Text = tot_344.ToString("#,##0.00", culture.NumberFormat);
                    // 4.45.
                    del4[mapH4Field2Data("4.45.")].Text = tot_345.ToString("#,##0.00", culture.NumberFormat);
                    // 4.46.
                    del4[mapH4Field2Data("4.46.")].Text = tot_346.ToString("#,##0.00", culture.NumberFormat);

                    // 4.22.б ПОРАДИ ИНВАЛИДИТЕТ 
                    del4[mapH4Field2Data("4.22.б")].Text = tot_322b.ToString("#,##0.00", culture.NumberFormat);

                    // Clearing first means that repeated checks do not pile up old lines in the
                    // list.
                    pridonesiCB.Items.Clear();
                    // Sum of contribution totals minus the two tot_op totals. Example: tot_cont
                    // 1000, tot_min 200, tot_incr 50, the rest 0, tot_opcv 100 and tot_opmc 30
                    // give 1120.
                    double b = tot_cont + tot_min + tot_incr
                        + tot_340 + tot_341 + tot_342 + tot_343
                        + tot_344 + tot_345 + tot_346 + tot_322b
                        - (tot_opcv + tot_opmc);               
                    pridonesiCB.Items.Add("вкупно придонеси = " + b.ToString("#,##0.00", culture.NumberFormat));
                    
                    // Selecting index 0 makes the closed list show the overall total line rather
                    // than a single contribution.
                    pridonesiCB.SelectedIndex = 0;
                    for (int i = 0; i < contributionsTable.Rows.Count; i++)
                    {
                        // Each Sum is converted to text and parsed back with the form's culture,
                        // so the column must hold a value that parses in that culture.
                        double val = Convert.ToDouble(contributionsTable.Rows[i]["Sum"].ToString(), culture);
                        pridonesiCB.Items.Add(contributionsTable.Rows[i]["Description"] + " = " + val.ToString("#,##0.00", culture.NumberFormat));
                    }

                    // The header stores the same grouped, two-decimal string that is shown in the
                    // list, not the raw number.
                    hdr1[5].setContent(b.ToString("#,##0.00", culture.NumberFormat));

                    MessageBox.Show(this, "Податоците се точни може да се креира излезен фајл!"
                        , "УЈП-Проверки"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);

                    // Hides an error dialog that an earlier failed check may have left open.
                    dijalog.Hide();
                }
                catch (Exception ex)
                {
                    // Errors while filling the summary are written only to the console; the user
                    // sees no message, and the success box is skipped if the error came before it.
                    this.Cursor = Cursors.Default;
                    statusProgresInit();
                    Console.WriteLine(ex.Message);
                }
            }

            // Runs on every path after the first catch, including when proverki returned false.
            this.Cursor = Cursors.Default;
            statusProgresInit();
        }
        /// <summary>
        /// Runs the structural checks in a fixed order and returns ValidationLogic's result only
        /// when none of them recorded a blocking error. Any exception is shown, appended to a log
        /// file, and turned into false.
        /// </summary>
        public bool proverki()
        {
            int i, j;

            try
            {
                // Error_switch is reset at the start because the Error_code overloads only OR new
                // results into it; they never clear it.
                Error_switch = false;
                // The dialog is rebuilt if the user closed it earlier, and reset drops findings
                // from the previous run.
                if (dijalog.IsDisposed) dijalog = new Dialog(this);
                dijalog.reset();
                statusInfo("Проверка на внесените податоци.");
                statusProgresValue(2);
                // Sending and the diskette option stay disabled until a check passes; the click
                // handler enables only pratiBtn again.
                pratiBtn.Enabled = false;
                disketa.Enabled = false;
                Tip_i_Golemina t = new Tip_i_Golemina();

                statusInfo("Проверка на тип и големина на полињата од дел 1 и 2");
                statusProgresValue(3);

                // The last two header entries are skipped by the type and size check, but they
                // still go through the mandatory check further down.
                for (i = 0; i < hdr1.Length - 2; i++)
                    if (!t.check(hdr1[i], mapH1data2datatype(i), mapH1data2datasize(i)))
                    {
                        // Code 0 marks a type or size mismatch; the header field name is passed on
                        // through Error_codeH.
                        Error_codeH(0, mapH1data2field(i));
                    }

                for (i = 0; i < hdr2.Length; i++)
                    if (!t.check(hdr2[i], mapH2data2datatype(i), mapH2data2datasize(i)))
                    {
                        Error_codeH(0, mapH2data2field(i));
                    }

                statusInfo("Контрола на вредностите во полињата од дел 1");
                statusProgresValue(4);

                // One Mandatory instance is reused for all header and detail presence checks.
                Mandatory m = new Mandatory("Празно поле!", "Полето треба да има вредност!");

                for (i = 0; i < hdr1.Length; i++)
                    if (mapH1data2mandatory(i))
                        if (!m.check(hdr1[i]))
                            Error_codeH(mapH1data2error(i), mapH1data2field(i));

                statusInfo("Контрола на вредностите во полињата од дел 2");
                statusProgresValue(5);

                // The same DanBr check is applied to hdr2[0] and hdr2[14], each with its own
                // message.
                DanBr d = new DanBr("Внесен е невалиден даночен број!", "Проверете го даночниот број!");

                if (!d.check(hdr2[0]))
                    Error_codeH(mapH2data2error(0), mapH2data2field(0));

                d = new DanBr("Внесен е невалиден матичен број од Централен регистер!", "Проверете го матичниот број!");
                if (!d.check(hdr2[14]))
                    Error_codeH(mapH2data2error(14), mapH2data2field(14));

                if (!m.check(hdr2[1]))
                    Error_codeH(mapH2data2error(1), mapH2data2field(1));

                // strukturaM is reloaded on each check so the area and municipality lookups read
                // the current XML file.
                loadStrukturaM();
                // The area code is optional and is looked up only when it is filled in, while the
                // municipality in hdr2[9] is always looked up.
                if (hdr2[2].getContentString().Length > 0)
                    if (!loadArow(hdr2[2].getContentString()))
                        Error_codeH(mapH2data2error(2), mapH2data2field(2));

                if (!loadMrow(hdr2[9].getContentString()))
                    Error_codeH(mapH2data2error(9), mapH2data2field(9));

                // If either hdr2[11] or hdr2[12] is empty, a single error is reported against
                // field 11.
                if (!m.check(hdr2[11]) || !m.check(hdr2[12]))
                    Error_codeH(mapH2data2error(11), mapH2data2field(11));

                statusInfo("Проверка на типот и големина за полињата од дел 3");
                statusProgresValue(7);

                // Each detaillist entry is one detail row cast to DetailItem[]. Field position i
                // selects the type, size and mandatory rules, and each finding carries the row
                // number and the row's 3.1. value.
                for (j = 0; j < detaillist.Length; j++)
                {
                    DetailItem[] detail = (DetailItem[])detaillist[j];
                    for (i = 0; i < detail.Length; i++)
                    {
                        if (!t.check(detail[i], mapData2DataType(i), mapData2DataSize(i)))
                        {
                            Error_code(j, 0 /*Знак: типот на полето не е соодветен*/, rowNo(j), vrednost(j, "3.1."), mapData2Field(i));
                        }

                        // The decimals check is separate from the type check, so one field can add
                        // two rows with code 0.
                        if (!t.checkNoDecimals(detail[i], mapData2DataType(i)))
                        {
                            Error_code(j, 0, rowNo(j), vrednost(j, "3.1."), mapData2Field(i));
                        }

                        // For missing mandatory detail values, the error code is looked up from
                        // the field code instead of being fixed.
                        if (mapData2Mandatory(i))
                            if (!m.check(detail[i]))
                                Error_code(j,
                                    mapField2ErrorCode(mapData2Field(i)),
                                    rowNo(j), vrednost(j, "3.1."), mapData2Field(i));
                    }
                }

                statusInfo("Проверка на валидноста на податоците од дел 3");
                statusProgresValue(8);

                // The progress bar is cleared before the branch, so both outcomes leave it reset.
                statusProgresInit();
                // Any blocking finding stops here: the list of errors is shown and ValidationLogic
                // never runs.
                if (Error_switch)
                {
                    InconsistencyList();
                    return false;
                }

                // Sldm and Sfdm are zeroed right before ValidationLogic, the only later code in
                // this method.
                Sldm = Sfdm = 0;

                return ValidationLogic(true);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                MessageBox.Show("Грешка во логиката за валидација"
                            , "УЈП", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // FileMode.Append creates log.txt if it is missing and adds to its end; the using
                // blocks flush and close the writer even if a write throws.
                using (FileStream fs = File.Open(Application.LocalUserAppDataPath + "\\log.txt",
                   FileMode.Append, FileAccess.Write, FileShare.None))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine("Proverki na podatocite");
                    sw.WriteLine("---------------------------");
                    sw.WriteLine(exc.Message);
                    sw.WriteLine(exc.StackTrace);
                    sw.WriteLine("********************");
                }
                return false;
            }
        }
        /// <summary>
        /// Returns true when the submitted value SubmV lies outside a percentage band around CalcV
        /// and also differs from RcalC by more than MinTolerance. Difc keeps that difference for
        /// callers. Example: CalcV 1000 and ToleranceFactor 2 give a band from 980 to 1020; SubmV
        /// 1030 with RcalC 1000 gives Difc 30, which is true if MinTolerance is below 30.
        /// </summary>
        private bool ToleranceFunction(double RcalC, double CalcV, double SubmV)
        {

            bool flag = false;
            Difc = 0.00;
            Difc = Math.Abs(RcalC - SubmV);

            // doubleF reads from the current F row, so loadFrows must have found a row first.
            double TF = doubleF("ToleranceFactor");
            // The margin is rounded to 3 decimals, and the band edges below are rounded to whole
            // units.
            double UntolValue = Math.Round(CalcV * (TF / 100), 3);
            double rUntolValue = Math.Round(CalcV + UntolValue, 0);
            double rDetolValue = Math.Round(CalcV - UntolValue, 0);

            // The band uses CalcV but the difference uses RcalC, so both tests must fail the value
            // before true is returned.
            if (SubmV < rDetolValue || SubmV > rUntolValue)
                if (Difc > doubleF("MinTolerance"))
                    flag = true;

            return flag;
        }
        /// <summary>
        /// Converts a net amount to gross only when the gross salary indicator is 0 and ngi is 0;
        /// otherwise Net_s is returned unchanged. It sets the shared iB to the bracket used.
        /// </summary>
        private double FormulaGrossCalculation(int ngi, double Net_s, double cte)
        {
            double gg = Net_s;
            // The indicator is reloaded on every call rather than read from a cached value.
            if (parametri.loadFinancialDataGrossSalaryIndicator() == 0 && ngi == 0)
            {
                if (Net_s == 0)
                {
                    iB = 1;
                }
                else
                {
                    iB = 1;
                    // The search finds the first row whose column 7 is above Net_s (with 0.01 of
                    // slack) while the previous row's column 7 is below it. Example: column 7
                    // values 0, 5000 and 10000 with Net_s 7000 stop at iB 2.
                    for (; iB < strukturaB.Tables[0].Rows.Count; iB++)
                    {
                        if (Net_s < Convert.ToDouble(strukturaB.Tables[0].Rows[iB][7], culture) + 0.01
                            && Net_s > Convert.ToDouble(strukturaB.Tables[0].Rows[iB - 1][7], culture))
                        {

                            break;
                        }
                    }
                    // A net amount that fits no bracket falls back to the first bracket instead of
                    // running past the table.
                    if (iB == strukturaB.Tables[0].Rows.Count) iB = 1;
                }
                // A fixed tax level overrides the bracket search; it is stored one-based, as the
                // search counts its brackets from iB = 1, so level 1 is the first bracket.
                if (F["FixedTaxLevel"].ToString().Length > 0) iB = Convert.ToInt16(F["FixedTaxLevel"].ToString(), culture);
                // Tax and Exc come from column 5 and column 7 of the row before iB, and Ded comes
                // from column 2 of row iB itself.
                double Tax = Convert.ToDouble(strukturaB.Tables[0].Rows[iB - 1][5], culture);
                double Exc = Convert.ToDouble(strukturaB.Tables[0].Rows[iB - 1][7], culture);
                double Ded = Convert.ToDouble(strukturaB.Tables[0].Rows[iB][2], culture);
                // With a fixed level, only the Ded part of the formula remains.
                if (F["FixedTaxLevel"].ToString().Length > 0)
                {
                    Tax = 0;
                    Exc = 0;
                }
                // Net amounts at or below cte get no Ded term.
                if (Net_s <= cte) Ded = 0;

                double down = 0;
                // down is the sum of the value column of every contribution row whose tax formula
                // indicator is 1, used as a percentage of gross.
                for (int r = 0; r < contributionsTable.Rows.Count; r++)
                {
                    if (Convert.ToInt16(contributionsTable.Rows[r]["Tax formula indicator"].ToString()) == 1)
                    {
                        down += Convert.ToDouble(contributionsTable.Rows[r]["value"].ToString(), culture);
                    }
                }


                // Example: Net_s 10000, Tax 500, Exc 8000, Ded 10 and down 20 give (10000 + 500 +
                // 2000 / 0.9 * 0.1) / 0.8, which is about 13402.78 and rounds to 13403.
                gg = Math.Round((Net_s + Tax + (Net_s - Exc) / ((100 - Ded) / 100) * (Ded / 100)) / ((100 - down) / 100), 0);
            }
            return gg;
        }

        /// <summary>
        /// Sorts the recorded findings, copies the dialog's table into greski, and shows the dialog
        /// as the error list.
        /// </summary>
        private void InconsistencyList()
        {
            dijalog.Sort();
            greski = dijalog.getGreskiTable();
            dijalog.Text = "УЈП - Грешки при проверка";
            dijalog.Show();
            dijalog.Focus();
            greskiBtn.Enabled = true;
        }

        /// <summary>
        /// Header findings use detail index 0 and an empty row number, and the field name goes into
        /// the PIN position with an empty value.
        /// </summary>
        private void Error_codeH(int code, String pole) => Error_code(0, code, "", pole, "");

        /// <summary>
        /// The wider overloads join their values with " ; " into one text, so a, b and c become "a
        /// ; b ; c" before the five-argument overload records it.
        /// </summary>
        private void Error_code(int index, int code, String row, String PIN, String calVal1, String calVal2, String calVal3, String calVal4, String calVal5)
        {
            Error_code(index, code, row, PIN, calVal1 + " ; " + calVal2 + " ; " + calVal3 + " ; " + calVal4 + " ; " + calVal5);
        }
        private void Error_code(int index, int code, String row, String PIN, String calVal1, String calVal2, String calVal3, String calVal4)
        {
            Error_code(index, code, row, PIN, calVal1 + " ; " + calVal2 + " ; " + calVal3 + " ; " + calVal4);
        }
        private void Error_code(int index, int code, String row, String PIN, String calVal1, String calVal2, String calVal3)
        {
            Error_code(index, code, row, PIN, calVal1 + " ; " + calVal2 + " ; " + calVal3);
        }
        private void Error_code(int index, int code, String row, String PIN, String calVal1, String calVal2)
        {
            Error_code(index, code, row, PIN, calVal1 + " ; " + calVal2);
        }
        /// <summary>
        /// Records one finding in dijalog, taking the value from column 1 of grid row index. A
        /// false return from addRow never clears an earlier true in Error_switch.
        /// </summary>
        private void Error_code(int index, int code, String row, String PIN, String calVal1)
        {
            greskiBtn.Enabled = true;
            if (dijalog.IsDisposed) dijalog = new Dialog(this);
            String emso = detailDG[index, 1].ToString();
            Error_switch = dijalog.addRow(code, emso, row, PIN, calVal1) || Error_switch;
        }
        /// <summary>
        /// Same as the five-argument Error_code, but it also passes a field and a text to addRow.
        /// </summary>
        private void Error_code1(int index, int code, String row, String PIN, String calVal1, String field, String text)
        {
            greskiBtn.Enabled = true;
            if (dijalog.IsDisposed) dijalog = new Dialog(this);
            String emso = detailDG[index, 1].ToString();
            Error_switch = dijalog.addRow(code, emso, row, PIN, calVal1, field, text) || Error_switch;
        }

        /// <summary>
        /// Periods on or after the integration date always get true; earlier periods use the net
        /// salary indicator of the payer and obligation in table F.
        /// </summary>
        private bool netSalaryIndicator()
        {
            DateTime iD = parametri.loadFinancialDataIntegrationDate();
            // The period is the first day of year hdr1[1] and month hdr1[0]; a month outside 1 to
            // 12 throws here.
            DateTime tM = new DateTime(hdr1[1].getContentInt(), hdr1[0].getContentInt(), 1);
            if (tM.CompareTo(iD) >= 0)
                return true; // за ваквите полиња ова правило на дефолт важи
            else
                return loadF2NetSalaryIndicator(hdr1[3].getContentString(), hdr1[2].getContentString());
        }

        /// <summary>
        /// Returns true only when exactly one F row matches the payer and obligation and its
        /// NetSalaryIndicator is not "0".
        /// </summary>
        private bool loadF2NetSalaryIndicator(String obvrznik, String obvrska)
        {
            DataTable tF = strukturaF.Tables["F"];
            DataRow[] tempRows = tF.Select("[PayerCode]='" + obvrznik + "'" +
                                "AND [ObligationCode]='" + obvrska + "'");
            // Both no match and more than one match count as false.
            if (tempRows.Length != 1) return false;
            if (tempRows[0]["NetSalaryIndicator"].ToString().Equals("0"))
                return false;
            else
                return true;
        }
        /// <summary>
        /// Rebuilds strukturaB with eight columns in a fixed order, since FormulaGrossCalculation
        /// reads them by position. It adds no rows itself and returns the result of the loader call
        /// for the declared year and month.
        /// </summary>
        private bool loadStrukturaB()
        {

            DataTable tB = new DataTable("B");
            tB = createColumn(tB, "From");
            tB = createColumn(tB, "To");
            tB = createColumn(tB, "Tax");
            tB = createColumn(tB, "Exemption");
            tB = createColumn(tB, "Deduction");
            tB = createColumn(tB, "Maximum");
            tB = createColumn(tB, "Limits");
            tB = createColumn(tB, "Contributor");
            strukturaB = new DataSet("Struktura B");
            strukturaB.Tables.Add(tB);

            return parametri.loadFinancialDataB(hdr1[1].getContentString(), hdr1[0].getContentString());

        }
        /// <summary>
        /// Same layout as strukturaB, but the loader is called with the current year and month
        /// rather than the declared period.
        /// </summary>
        public bool loadStrukturaB2()
        {

            DataTable tB = new DataTable("B");
            tB = createColumn(tB, "From");
            tB = createColumn(tB, "To");
            tB = createColumn(tB, "Tax");
            tB = createColumn(tB, "Exemption");
            tB = createColumn(tB, "Deduction");
            tB = createColumn(tB, "Maximum");
            tB = createColumn(tB, "Limits");
            tB = createColumn(tB, "Contributor");
            strukturaB2 = new DataSet("Struktura B2");
            strukturaB2.Tables.Add(tB);

            DateTime dd = DateTime.Now;
            String mm = Convert.ToString(dd.Month);
            // Pads single-digit months, so March becomes "03", to match the two-digit form the
            // loader receives.
            if (mm.Length == 1) mm = "0" + mm;
            String yy = Convert.ToString(dd.Year);
            return parametri.loadFinancialDataB2(yy, mm);

        }

        /// <summary>
        /// Returns 1 and stores in J the first increase row whose validity range contains the
        /// declared period, or 0 when none matches.
        /// </summary>
        private int loadJrow(int i)
        {
            // Year text followed by month text is parsed as one number, so a later period gives a
            // larger number as long as the month has two digits.
            double date = Convert.ToDouble(hdr1[1].getContentString() + hdr1[0].getContentString(), culture);
            String incr = vrednost(i, "3.18.");
            if (incr.Length == 0) incr = "0";
            // An empty 3.18. value is searched as code "0".
            DataRow[] rr = strukturaJ.Tables[0].Select("[IncreaseCode]='" + incr + "'");
            if (rr.Length > 0)
            {
                double iod, ioe;
                bool najden = false;
                int j;
                for (j = 0; j < rr.Length; j++)
                {
                    iod = Convert.ToDouble(rr[j][2], culture);
                    ioe = Convert.ToDouble(rr[j][3], culture);
                    // Columns 2 and 3 are the start and end of the validity range in the declared
                    // column order, and both ends are inclusive.
                    if (date >= iod && date <= ioe)
                    {
                        najden = true;
                        break;
                    }
                }
                if (najden)
                {
                    J = rr[j];
                    return 1;
                }
                else return 0;
            }
            else return 0;
        }

        private void loadStrukturaJ()
        {
            DataTable tJ = new DataTable("J");
            tJ = createColumn(tJ, "IncreaseCode");
            tJ = createColumn(tJ, "PercentageValue");
            tJ = createColumn(tJ, "CommenceDate");
            tJ = createColumn(tJ, "ExpiryDate");
            tJ = createColumn(tJ, "IncreaseTime");
            strukturaJ = new DataSet("Struktura J");
            strukturaJ.Tables.Add(tJ);

            strukturaJ.ReadXml(Application.StartupPath + "\\strukturaJ.xml");
        }
        /// <summary>
        /// Stores in H the first strukturaH row for the payer and the row's 3.23. code and returns
        /// the number of matches; H is left as it was when nothing matches.
        /// </summary>
        private int loadHrow(int i)
        {
            if (Convert.IsDBNull(H)) H.Delete();
            DataTable tJ = strukturaH.Tables[0];
            DataRow[] rr = tJ.Select("[PayerCode]='" +
                                     hdr1[3].getContentString() +
                                     "'" +
                                     " AND " +
                                     "[OtherPayerBenefitCode]='" +
                                     ((DetailItem[])detaillist[i])[mapField2Data("3.23.")].getContentString() + "'");

            if (rr.Length > 0)
                H = rr[0];

            return rr.Length;
        }

        /// <summary>
        /// Columns are declared before ReadXml so the file's values load into these names in this
        /// order.
        /// </summary>
        private void loadStrukturaH()
        {
            DataTable tH = new DataTable("H");
            tH = createColumn(tH, "OtherPayerBenefitCode");
            tH = createColumn(tH, "PayerCode");
            tH = createColumn(tH, "CalculateProportional");
            tH = createColumn(tH, "RequiredNet");
            tH = createColumn(tH, "RequireHours");
            tH = createColumn(tH, "Hours");
            tH = createColumn(tH, "Days");
            tH = createColumn(tH, "nonTaxable");
            strukturaH = new DataSet("Struktura H");
            strukturaH.Tables.Add(tH);

            strukturaH.ReadXml(Application.StartupPath + "\\strukturaH.xml");
        }

        /// <summary>
        /// Stores in G the first strukturaG row for the payer and the row's 3.9. insurance code and
        /// returns the number of matches; G is unchanged on zero matches.
        /// </summary>
        private int loadGrow(int i)
        {          
            DataTable tG = strukturaG.Tables[0];
            DataRow[] rr = tG.Select("[PayerCode]='" +
                                     hdr1[3].getContentString() +
                                     "'" +
                                     " AND " +
                                     "[InsuranceCode]='" +
                                     vrednost(i, "3.9.") +
                                     "'");

            if (rr.Length > 0)
                G = rr[0];

            return rr.Length;
        }

        private void loadStrukturaG()
        {
            DataTable tG = new DataTable("G");
            tG = createColumn(tG, "InsuranceCode");
            tG = createColumn(tG, "PayerCode");
            tG = createColumn(tG, "Formula%");
            tG = createColumn(tG, "ApplyFormula");
            tG = createColumn(tG, "NetGross");
            tG = createColumn(tG, "RequiredHours");
            tG = createColumn(tG, "RequiredNet");
            tG = createColumn(tG, "DocHours");
            tG = createColumn(tG, "Mandatory");
            tG = createColumn(tG, "CalculateDoplata");
            strukturaG = new DataSet("Struktura G");
            strukturaG.Tables.Add(tG);

            strukturaG.ReadXml(Application.StartupPath + "\\strukturaG.xml");
        }
        /// <summary>
        /// Uses the serv_c and incre_c fields, which must be set before the call; an empty increase
        /// code is searched as "0".
        /// </summary>
        private int loadIrow(int i)
        {            
            String incre = incre_c;
            if (incre.Length == 0) incre = "0";
            DataTable tI = strukturaI.Tables[0];
            DataRow[] rr = tI.Select("[ServiceCode]='" + serv_c + "'" +
                                     " AND " +
                                     "[IncreaseCode]='" + incre + "'");

            if (rr.Length > 0)
                I = rr[0];

            return rr.Length;
        }
        private void loadStrukturaI()
        {
            DataTable tI = new DataTable("I");
            tI = createColumn(tI, "ServiceCode");
            tI = createColumn(tI, "IncreaseCode");
            tI = createColumn(tI, "MaxHours");
            tI = createColumn(tI, "MaxExtraHours");
            tI = createColumn(tI, "ReducedNormalHours");
            tI = createColumn(tI, "FestiveWork%");
            tI = createColumn(tI, "IncreaseServicePeriod");
            tI = createColumn(tI, "RequiredBenefitCode");
            tI = createColumn(tI, "RequiredOtherCode");
            tI = createColumn(tI, "RequiredCommenceDate");
            tI = createColumn(tI, "RequiredTerminateDate");
            tI = createColumn(tI, "MandatoryHours");
            tI = createColumn(tI, "TaxDeductable");
            strukturaI = new DataSet("Struktura I");
            strukturaI.Tables.Add(tI);

            strukturaI.ReadXml(Application.StartupPath + "\\strukturaI.xml");
        }
        /// <summary>
        /// Parses one column of the current F row with the form's culture; an empty or non-numeric
        /// value throws.
        /// </summary>
        private double doubleF(String field) => Convert.ToDouble(F[field].ToString(), culture);
        /// <summary>
        /// Stores in F the first row for the header's payer and obligation codes and returns the
        /// match count, which lets callers tell a missing or ambiguous entry apart.
        /// </summary>
        private int loadFrows()
        {
            DataTable tF = strukturaF.Tables["F"];
            DataRow[] rr = tF.Select("[PayerCode]='" +
                                     hdr1[3].getContentString() +
                                     "'" +
                                     " AND " +
                                     "[ObligationCode]='" +
                                     hdr1[2].getContentString() +
                                     "'");

            if (rr.Length > 0)
                F = rr[0];

            return rr.Length;
        }

        /// <summary>
        /// Builds the F and F2 tables in one DataSet before reading strukturaF.xml, so
        /// netSalaryIndicator and loadFrows can find both by name.
        /// </summary>
        private void loadStrukturaF()
        {
            strukturaF = new DataSet("Struktura F");

            DataTable tF = new DataTable("F");
            tF = createColumn(tF, "PayerCode");
            tF = createColumn(tF, "ObligationCode");
            tF = createColumn(tF, "MinimumSalary_x0025_");
            tF = createColumn(tF, "MaximumSalary_x0025_");
            tF = createColumn(tF, "Maximum % salary_For_Fully_Funded_Members");
            tF = createColumn(tF, "NonPaidHours");
            tF = createColumn(tF, "SpecialContribution_x0025_");
            tF = createColumn(tF, "ToleranceFactor");
            tF = createColumnInt(tF, "NetGrossIndicator");
            tF = createColumnInt(tF, "TaxExemptionIndicator");
            tF = createColumnInt(tF, "DayHourFormula");
            tF = createColumnInt(tF, "IncreasedVariation");
            tF = createColumnInt(tF, "DecreaseVariation");
            tF = createColumnInt(tF, "RequiredTINnumber");
            tF = createColumnDouble(tF, "MinTolerance");
            tF = createColumn(tF, "PayerDescription");
            tF = createColumn(tF, "ObligationDescription");
            tF = createColumn(tF, "NetSalaryIndicator");
            tF = createColumn(tF, "FixedTaxLevel");
            tF = createColumn(tF, "NetEffectiveIndicator");
            tF = createColumn(tF, "DeductionIndicator");
            strukturaF.Tables.Add(tF);

            DataTable tF2 = new DataTable("F2");
            tF2 = createColumn(tF2, "PayerCode");
            tF2 = createColumn(tF2, "ObligationCode");
            tF2 = createColumn(tF2, "PayerDescription");
            tF2 = createColumn(tF2, "ObligationDescription");
            tF2 = createColumn(tF2, "ContributionType");
            tF2 = createColumn(tF2, "Currency");
            tF2 = createColumn(tF2, "MinimumSalary%");
            tF2 = createColumn(tF2, "MinimumIndicator");
            tF2 = createColumn(tF2, "MaximumSalary%");
            tF2 = createColumn(tF2, "Maximum % salary_For_Fully_Funded_Members");
            tF2 = createColumn(tF2, "SpecialContribution%");
            tF2 = createColumn(tF2, "StartDate");
            tF2 = createColumn(tF2, "ExpiryDate");
            tF2 = createColumn(tF2, "IndicatorForMessages");
            tF2 = createColumn(tF2, "MandatoryValuesRequired");
            tF2 = createColumn(tF2, "IndicatorDayCalculation");
            tF2 = createColumn(tF2, "PathOfApplicationForCalculatingPercRate");
            tF2 = createColumn(tF2, "Type1");
            tF2 = createColumn(tF2, "PathOfApplicationForCalculatingValue");
            tF2 = createColumn(tF2, "Type2");
            strukturaF.Tables.Add(tF2);

            strukturaF.ReadXml(Application.StartupPath + "\\strukturaF.xml");
        }

        /// <summary>
        /// Holds table A for areas and table M for municipalities, which the area and municipality
        /// lookups in proverki use.
        /// </summary>
        private void loadStrukturaM()
        {
            strukturaM = new DataSet("Struktura M");

            DataTable tM = new DataTable("A");
            tM = createColumn(tM, "AreaCode");
            tM = createColumn(tM, "DescArea");
            tM = createColumn(tM, "ActiveArea");
            strukturaM.Tables.Add(tM);

            tM = new DataTable("M");
            tM = createColumn(tM, "MuniCode");
            tM = createColumn(tM, "DescMuni");
            tM = createColumn(tM, "ActiveMuni");
            tM = createColumn(tM, "BranchOffice");
            strukturaM.Tables.Add(tM);

            strukturaM.ReadXml(Application.StartupPath + "\\strukturaM.xml");
        }

        /// <summary>
        /// Declares the contribution table Q's columns before the file is read, so its values load
        /// under these names.
        /// </summary>
        private void loadStrukturaQ()
        {
            strukturaQ = new DataSet("Struktura Q");
            DataTable tQ = new DataTable("Q");
            tQ = createColumn(tQ, "code_of_mppp_file");
            tQ = createColumn(tQ, "contribution_type");
            tQ = createColumn(tQ, "order_of_calculation");
            tQ = createColumn(tQ, "sequence");
            tQ = createColumn(tQ, "pridones_sub_contribution_code");
            tQ = createColumn(tQ, "pridones_position_of_data_input");
            tQ = createColumn(tQ, "pridones_error_warning_message_code");
            tQ = createColumn(tQ, "pridones_data_block_cell");
            tQ = createColumn(tQ, "doplata_sub_contribution_code");
            tQ = createColumn(tQ, "doplata_position_of_data_input");
            tQ = createColumn(tQ, "doplata_error_warning_message_code");
            tQ = createColumn(tQ, "doplata_data_block_cell");
            tQ = createColumn(tQ, "maximum_gross_base_code");
            tQ = createColumn(tQ, "excess_contribution_code");
            tQ = createColumn(tQ, "start_date");
            tQ = createColumn(tQ, "expiry_date");
            tQ = createColumn(tQ, "mandatory_field_required");
            tQ = createColumn(tQ, "data_position_of_mandatory_field");
            tQ = createColumn(tQ, "gross_salary");
            tQ = createColumn(tQ, "days_of_calculation");
            tQ = createColumn(tQ, "exemption_codes");
            tQ = createColumn(tQ, "contr_type");
            tQ = createColumn(tQ, "mun_worker");
            tQ = createColumn(tQ, "day_calc_ind");
            strukturaQ.Tables.Add(tQ);
            strukturaQ.ReadXml(Application.StartupPath + "\\strukturaQ.xml");
        }

        /// <summary>
        /// Loads the area and working unit table from strukturaO.xml, replacing any earlier
        /// DataSet.
        /// </summary>
        public void loadStrukturaO()
        {
            strukturaO = new DataSet("Struktura O");

            DataTable tO = new DataTable("O");
            tO = createColumn(tO, "area");
            tO = createColumn(tO, "areaCode");
            tO = createColumn(tO, "workingUnit");
            strukturaO.Tables.Add(tO);

            strukturaO.ReadXml(Application.StartupPath + "\\strukturaO.xml");
        }

        /// <summary>
        /// Declares the columns of table N before reading strukturaN.xml, so the values load under
        /// these names.
        /// </summary>
        private void loadStrukturaN()
        {
            strukturaN = new DataSet("Struktura N");
            DataTable tN = new DataTable("N");
            tN = createColumn(tN, "description");
            tN = createColumn(tN, "code_3.17b");
            tN = createColumn(tN, "contribution_type");
            tN = createColumn(tN, "perc_of_contribution_exemption_pridones");
            tN = createColumn(tN, "perc_of_contribution_exemption_doplata");
            tN = createColumn(tN, "perc_of_base_calculation");
            tN = createColumn(tN, "code_of_monetary_base");
            tN = createColumn(tN, "controlCalculatedDeclared");
            strukturaN.Tables.Add(tN);
            strukturaN.ReadXml(Application.StartupPath + "\\strukturaN.xml");
        }
    }
}
