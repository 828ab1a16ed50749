/*
 * Validates the payroll declaration held in the form. It checks the header first, then each detail
 * row: either every row, or only the rows of one insured person. For each row it recomputes net,
 * gross, contributions, increased-service amounts and tax, and logs every mismatch through
 * Error_code. ValidationLogic calls notNeededContributions before the row loop, because that
 * method builds tableF2joinQ and contributionsTable from the header period, which the contribution
 * checks read. validateO_Click collects the rows that share the current row's 3.1. value into
 * redoviOsigurenik and reruns the checks for just those rows. The part 4 totals and contribution
 * sums are only rebuilt on a full run.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Проверка на вредностите: заглавието (табела F и даночната табела), секој ред од дел 3
        /// (ЕМБГ, возраст, шифрите во нивните табели, износите, придонесите, зголемениот стаж и
        /// данокот) и осигурениците со повеќе редови. Со site ги проверува сите редови и ги
        /// собира збировите за дел 4; без него само редовите во redoviOsigurenik. Враќа true кога
        /// нема ниедна грешка (предупредувањата не сметаат).
        /// </summary>
        private bool ValidationLogic(bool site)
        {
            // hdr1[0] holds the month and hdr1[1] the year, the same order notNeededContributions
            // uses when it builds the YYYYMM period.
            string mesec = hdr1[0].getContentString(), godina = hdr1[1].getContentString();
            loadStrukturaF();
            loadStrukturaG();
            loadStrukturaH();
            loadStrukturaI();
            loadStrukturaJ();
            loadStrukturaN();
            loadStrukturaM();
            notNeededContributions();

            // Header failures are logged first. When they set Error_switch, the method returns
            // before any row is touched, because every row check depends on the tables loaded
            // here.
            if (loadFrows() == 0) Error_codeH(501, "1.4.");
            if (!loadStrukturaB()) Error_codeH(502, "1.2.");
            if (Error_switch)
            {
                InconsistencyList();
                return false;
            }

            // The indices to check. A full run uses 0 to detaillist.Length - 1. Otherwise it uses
            // the first column of redoviOsigurenik, which validateO_Click fills with the matching
            // grid rows.
            int[] redovi = new int[site ? detaillist.Length : brRedoviOsigurenik];
            for (int k = 0; k < redovi.Length; k++) redovi[k] = site ? k : redoviOsigurenik[k, 0];

            // Bounds for the contribution base as percentages of E2. For example, E2 = 30000 with
            // MinimumSalary% = 50 gives a minimum of 15000.
            double minOsnova = E2 * doubleF("MinimumSalary_x0025_") / 100;
            double maxOsnova = E2 * doubleF("MaximumSalary_x0025_") / 100;
            // The first day of the declared month. It is compared with the date from
            // mapField2VDate so that field 3.30. is only checked for periods from that date on.
            DateTime period = new DateTime(Convert.ToInt32(godina, culture), Convert.ToInt32(mesec, culture), 1);
            DataTable EXCO = kreirajTabelaEXCO();
            DataTable contrVidStaz = kreirajTabelaContrVidStaz();
            basicContrVidStaz(ref contrVidStaz);
            DanBr embg = new DanBr("Невалиден ЕМБГ", "Проверете го ЕМБГ");
            Starost starost = new Starost("Осигуреникот е помлад од 15 години", "Проверете го ЕМБГ");
            Union vidPresmetka = new Union("Вредноста не припаѓа во множеството на дозволени вредности");
            string greskiTekst = "", hint = "";

            if (site)
            {
                // Totals are reset only on a full run. A single-person run must leave the part 4
                // totals from the last full run unchanged.
                tot_ef_net = tot_ben_all = tot_ben_net = tot_net = tot_gros = tot_cont = tot_min = tot_incr_gr = tot_incr = tot_op_net = tot_opcv = tot_opmc = 0;
                tot_340 = tot_341 = tot_342 = tot_343 = tot_344 = tot_345 = tot_346 = tot_322b = 0;
            }

            foreach (int j in redovi)
            {
                DetailItem[] detail = (DetailItem[])detaillist[j];
                string red = rowNo(j), pin = vrednost(j, "3.1.");
                // Reads a numeric field of the current row by its form field code, through
                // mapField2Data.
                Func<string, double> iznos = pole => detail[mapField2Data(pole)].getContentDouble();

                // Age is only checked when the EMBG itself passes, so a bad number gives error 10
                // and not also error 8.
                if (!embg.check(detail[mapField2Data("3.1.")]))
                    Error_code(j, 10, red, pin, pin);
                else if (!starost.check("3.1.", detail[mapField2Data("3.1.")], mesec, godina, ref greskiTekst, ref hint))
                    Error_code(j, 8, red, pin, pin);

                // шифрите во нивните табели
                if (loadGrow(j) == 0) Error_code(j, mapField2ErrorCode("3.9."), red, pin, vrednost(j, "3.9."));
                if (!loadMrow(vrednost(j, "3.4.ц"))) Error_code(j, mapField2ErrorCode("3.4.ц"), red, pin, vrednost(j, "3.4.ц"));
                if (loadJrow(j) == 0) Error_code(j, mapField2ErrorCode("3.18."), red, pin, vrednost(j, "3.18."));
                if (vrednost(j, "3.23.").Length > 0 && loadHrow(j) == 0) Error_code(j, mapField2ErrorCode("3.23."), red, pin, vrednost(j, "3.23."));
                serv_c = vrednost(j, "3.17.");
                incre_c = vrednost(j, "3.18.");
                if (serv_c.Length > 0 && loadIrow(j) == 0) Error_code(j, mapField2ErrorCode("3.17."), red, pin, serv_c + " ; " + incre_c);
                // Single quotes are doubled so that a value containing one cannot break the
                // DataTable filter expression.
                if (vrednost(j, "3.17.б").Length > 0 && strukturaN.Tables["N"].Select("[code_3.17b]='" + vrednost(j, "3.17.б").Replace("'", "''") + "'").Length == 0)
                    Error_code(j, mapField2ErrorCode("3.17.б"), red, pin, vrednost(j, "3.17.б"));
                if (period >= mapField2VDate("3.30.") && !vidPresmetka.check("3.30.", detail[mapField2Data("3.30.")], new int[] { 1, 2 }, ref greskiTekst, ref hint))
                    Error_code(j, 9, red, pin, vrednost(j, "3.30."));

                // нето и бруто
                double neto = iznos("3.7.") + iznos("3.8.") + iznos("3.10.") + iznos("3.11.") + iznos("3.12.");
                // Error 513 reports the sum 3.7.+3.8.+3.10.+3.11.+3.12. against the declared 3.13.
                // when ToleranceFunction flags them.
                if (ToleranceFunction(neto, neto, iznos("3.13.")))
                    Error_code(j, 513, red, pin, neto.ToString("#0.00", culture), iznos("3.13.").ToString("#0.00", culture));
                double bruto = iznos("3.14.");
                if (netSalaryIndicator())
                {
                    // Gross is recomputed from the declared 3.13. and A3 only when
                    // netSalaryIndicator is true; otherwise 3.14. is taken as given.
                    double presmetanoBruto = FormulaGrossCalculation((int)F["NetGrossIndicator"], iznos("3.13."), A3);
                    if (ToleranceFunction(presmetanoBruto, presmetanoBruto, bruto))
                        Error_code(j, 514, red, pin, presmetanoBruto.ToString("#0.00", culture), bruto.ToString("#0.00", culture));
                }
                // The gross is clamped into the allowed range. With bounds 15000 to 150000, a
                // gross of 10000 is assessed on 15000 and a gross of 200000 on 150000.
                double osnova = Math.Min(Math.Max(bruto, minOsnova), maxOsnova);

                // придонесите, намалени за ослободувањето на шифрата 3.17.б
                EXCO.Clear();
                polniEXCO(ref EXCO, j);
                polniContrVidStaz(ref contrVidStaz, j);
                // opcv and opmc collect, per row, the exempted amounts of the contributions whose
                // Parameter is C3 or C4. They are added to the totals further down.
                opcv = opmc = 0;
                double pridonesiZaDanok = 0;
                // tableF2joinQ rows come in calculation order, one per contribution the payer owes
                // in the period.
                foreach (DataRow rq in tableF2joinQ.Rows)
                {
                    double stapka = Convert.ToDouble(rq["Rate"].ToString(), culture);
                    double oslobodeno = 0;
                    foreach (DataRow ex in EXCO.Select("[ContrType]='" + rq["ContributionType"] + "'"))
                        oslobodeno += osnova * stapka / 100 * Convert.ToDouble(ex["PCEX"].ToString(), culture) / 100;
                    if (rq["Parameter"].Equals("C3")) opcv += oslobodeno;
                    if (rq["Parameter"].Equals("C4")) opmc += oslobodeno;
                    double presmetan = Math.Round(osnova * stapka / 100 - oslobodeno, 0);
                    int kelija = Convert.ToInt32(rq["DataCell"].ToString(), culture);
                    double prijaven = detail[kelija].getContentDouble();
                    // The error code comes from the Q rule when it has one. Otherwise it is
                    // derived from the data cell that holds the contribution.
                    int kod = rq["ErrorCode"].ToString().Length > 0 ? Convert.ToInt32(rq["ErrorCode"].ToString(), culture) : mapData2ErrorCode(kelija);
                    if (ToleranceFunction(presmetan, presmetan, prijaven))
                        Error_code(j, kod, red, pin, presmetan.ToString("#0.00", culture), prijaven.ToString("#0.00", culture));
                    // Only contributions whose TaxFormula is "1" lower the tax base below, and the
                    // computed amount is used, not the declared one.
                    if (rq["TaxFormula"].ToString().Equals("1")) pridonesiZaDanok += presmetan;
                    // The per-type Sum in contributionsTable accumulates the declared amounts. It
                    // is stored back as a culture-formatted string.
                    if (site)
                        foreach (DataRow rc in contributionsTable.Select("[Description]='" + rq["ContributionType"] + "'"))
                            rc["Sum"] = (Convert.ToDouble(rc["Sum"].ToString(), culture) + prijaven).ToString(culture);
                }

                // зголемен стаж: процентот од табела J на основицата, и придонесот за ПИО на него
                double procent = loadJrow(j) > 0 ? Convert.ToDouble(J["PercentageValue"].ToString(), culture) : 0;
                double zgolemena = Math.Round(osnova * procent / 100, 0);
                if (ToleranceFunction(zgolemena, zgolemena, iznos("3.21.")))
                    Error_code(j, 521, red, pin, zgolemena.ToString("#0.00", culture), iznos("3.21.").ToString("#0.00", culture));
                // The contribution on the increased base uses the rate C3. For example, 5000 at
                // 18.8 gives 940.
                double zgolemenPridones = Math.Round(zgolemena * C3 / 100, 0);
                if (ToleranceFunction(zgolemenPridones, zgolemenPridones, iznos("3.22.")))
                    Error_code(j, 522, red, pin, zgolemenPridones.ToString("#0.00", culture), iznos("3.22.").ToString("#0.00", culture));

                // персонален данок по даночната табела, по личното ослободување A3
                double osnovaDanok = bruto - pridonesiZaDanok - ((int)F["TaxExemptionIndicator"] == 1 ? A3 : 0);
                double danok = 0, dolna = 0;
                // Progressive tax over the bands in strukturaB from row index 2. Column 1 is a
                // band's upper bound (0 means no bound) and column 2 its rate. A band with rate 0
                // is skipped without moving the lower bound. For example, a base of 30000 with
                // bands (20000, 10) and (0, 18) gives 2000 + 1800 = 3800.
                for (int r = 2; r < strukturaB.Tables[0].Rows.Count; r++)
                {
                    double stapka = Convert.ToDouble(strukturaB.Tables[0].Rows[r][2], culture);
                    double gorna = Convert.ToDouble(strukturaB.Tables[0].Rows[r][1], culture);
                    if (stapka == 0) continue;
                    if (gorna == 0) gorna = double.MaxValue;
                    danok += Math.Max(0, Math.Min(osnovaDanok, gorna) - dolna) * stapka / 100;
                    dolna = gorna;
                }
                danok = Math.Round(danok, 0);
                if (ToleranceFunction(danok, danok, iznos("3.25.")))
                    Error_code(j, 525, red, pin, danok.ToString("#0.00", culture), iznos("3.25.").ToString("#0.00", culture));

                if (site)
                {
                    // The part 4 totals add the declared amounts, except opcv and opmc, which are
                    // the computed exemptions.
                    tot_ef_net += iznos("3.7.");
                    tot_ben_net += iznos("3.8.");
                    tot_ben_all += iznos("3.10.");
                    tot_net += iznos("3.13.");
                    tot_gros += bruto;
                    tot_cont += iznos("3.15.");
                    tot_min += iznos("3.16.");
                    tot_incr_gr += iznos("3.21.");
                    tot_incr += iznos("3.22.");
                    tot_322b += iznos("3.22.б");
                    tot_op_net += iznos("3.25.");
                    tot_340 += iznos("3.40.");
                    tot_341 += iznos("3.41.");
                    tot_342 += iznos("3.42.");
                    tot_343 += iznos("3.43.");
                    tot_344 += iznos("3.44.");
                    tot_345 += iznos("3.45.");
                    tot_346 += iznos("3.46.");
                    tot_opcv += opcv;
                    tot_opmc += opmc;
                }
            }

            // осигуреник со повеќе редови: редовна пресметка (3.30. = 1) точно еднаш
            Kontrola kontrola = new Kontrola();
            // Groups row indices by the 3.1. value, so that each insured person is checked once
            // over all their rows.
            Hashtable osigurenici = new Hashtable();
            foreach (int j in redovi)
            {
                if (osigurenici[vrednost(j, "3.1.")] == null) osigurenici[vrednost(j, "3.1.")] = new ArrayList();
                ((ArrayList)osigurenici[vrednost(j, "3.1.")]).Add(j);
            }
            // The number of distinct 3.1. values is the employee count for part 4.
            if (site) tot_emp = osigurenici.Count;
            foreach (ArrayList osigurenik in osigurenici.Values)
            {
                int redovni = 0;
                // The && makes only rows with 3.30. equal to "1" count. The error fires exactly
                // when the second such row is reached, so a third one adds no further error.
                foreach (int j in osigurenik)
                    if (vrednost(j, "3.30.").Equals("1") && ++redovni == 2)
                    {
                        string g = "", h = "";
                        kontrola.embg_kontrola(rowNo(j), "3.30.", ref g, ref h);
                        // The message passed on is the seventh line of the text that Kontrola
                        // writes into g.
                        Error_code1(j, 12, rowNo(j), vrednost(j, "3.1."), vrednost(j, "3.30."), "3.30.", g.Split('\n')[6]);
                    }
                // A person with no row marked "1" gets the error on their first row.
                if (redovni == 0)
                {
                    int j = (int)osigurenik[0];
                    string g = "", h = "";
                    kontrola.samoedna_kontrola(rowNo(j), "30", ref g, ref h);
                    Error_code1(j, 12, rowNo(j), vrednost(j, "3.1."), "", "3.30.", g.Split('\n')[6]);
                }
            }

            // The single-person recheck is only enabled after a full run has filled the totals.
            if (site) validateO.Enabled = true;
            // The list is shown whenever the errors table has rows, which may include warnings.
            // Only Error_switch decides the return value.
            if (dijalog.getGreskiTable().Rows.Count > 0) InconsistencyList();
            return !Error_switch;
        }

        /// <summary>
        /// Повторна проверка само на осигуреникот во тековниот ред, по измена: ги собира неговите
        /// редови, ги обновува, ги брише нивните стари грешки и ги проверува.
        /// </summary>
        private void validateO_Click(object sender, EventArgs e)
        {
            int kolona = mapField2Grid("3.1.");
            // The key is taken from the grid's 3.1. column at the current row, and every grid row
            // with the same text is collected.
            string pin = detailDG[detailDG.CurrentCell.RowNumber, kolona].ToString();
            int n = myDataSet.Tables["DetailsTable"].Rows.Count;
            // The array is sized for the worst case of every row matching. Only the first
            // brRedoviOsigurenik entries are filled.
            redoviOsigurenik = new int[n, 1];
            brRedoviOsigurenik = 0;
            for (int i = 0; i < n; i++)
                if (detailDG[i, kolona].ToString().Equals(pin)) redoviOsigurenik[brRedoviOsigurenik++, 0] = i;
            for (int k = 0; k < brRedoviOsigurenik; k++) updatefieldsOsigurenik(k);
            // The dialog is recreated over the same greski table when the user has closed it, so
            // that earlier errors are kept.
            if (dijalog.IsDisposed)
            {
                dijalog = new Dialog(this);
                dijalog.setGreskiTable(greski);
            }
            // Earlier errors of these rows are removed before rechecking, so fixed faults
            // disappear from the list.
            dijalog.otstraniDadeniRedovi(redoviOsigurenik, brRedoviOsigurenik);
            // Reset so that the result reflects only this person's rows.
            Error_switch = false;
            ValidationLogic(false);
            InconsistencyList();
        }

        /// <summary>
        /// Ги подготвува придонесите што ги должи обврзникот за обврската од дел 1 во периодот:
        /// tableF2joinQ (редовите на F2 споени со правилата на Q за официјалниот формат) и
        /// contributionsTable (опис, показател за формулата за бруто, стапка од месечните
        /// параметри, збир). Придонесите што не се должат во периодот се изоставени од двете.
        /// </summary>
        private void notNeededContributions()
        {
            tableF2joinQ = new DataTable("F2joinQ");
            // All columns are created as text by createColumn. The contribution loop converts
            // Rate, DataCell and ErrorCode back when it reads them.
            foreach (string k in new string[] { "ContributionType", "Order", "ExemptionCodes", "VidStaz", "DataCell", "ErrorCode", "Rate", "MinimumSalary%", "MaximumSalary%", "TaxFormula", "Parameter" })
                tableF2joinQ = createColumn(tableF2joinQ, k);
            contributionsTable = new DataTable("Contributions");
            contributionsTable = createColumn(contributionsTable, "Description");
            contributionsTable = createColumn(contributionsTable, "Tax formula indicator");
            contributionsTable = createColumn(contributionsTable, "value");
            contributionsTable = createColumn(contributionsTable, "Sum");

            int period;
            try
            {
                // The YYYYMM period from the header. Year 2024 and month 3 give 202403.
                period = Convert.ToInt32(hdr1[1].getContentString(), culture) * 100 + Convert.ToInt32(hdr1[0].getContentString(), culture);
            }
            catch (Exception)
            {
                // Returning here leaves both tables created but empty, so the contribution checks
                // find no rows.
                return; // периодот уште не е внесен
            }
            loadStrukturaF();
            loadStrukturaQ();
            // Loads the period's rates into the form, so that C3 to C6 read below belong to the
            // declared month.
            parametri.loadFinancialDataACD(hdr1[1].getContentString(), hdr1[0].getContentString());

            DataRow[] f2 = strukturaF.Tables["F2"].Select("[PayerCode]='" + hdr1[3].getContentString().Replace("'", "''") + "' AND [ObligationCode]='" + hdr1[2].getContentString().Replace("'", "''") + "'");
            // The Q rules for the official format, sorted by order_of_calculation so that
            // tableF2joinQ keeps that order.
            DataRow[] q = strukturaQ.Tables["Q"].Select("[code_of_mppp_file]='" + officialFormat + "'", "[order_of_calculation] ASC");
            foreach (DataRow rq in q)
            {
                if (!vaziVoPeriod(rq["start_date"], rq["expiry_date"], period)) continue;
                foreach (DataRow rf in f2)
                {
                    if (!rf["ContributionType"].Equals(rq["contribution_type"]) || !vaziVoPeriod(rf["StartDate"], rf["ExpiryDate"], period)) continue;
                    // Any contr_type other than C3, C4 or C5 takes the rate C6.
                    double stapka = rq["contr_type"].Equals("C3") ? C3 : rq["contr_type"].Equals("C4") ? C4 : rq["contr_type"].Equals("C5") ? C5 : C6;
                    // A pair is added only when the Q rule and the F2 row share the contribution
                    // type and both are valid in the period.
                    tableF2joinQ.Rows.Add(rq["contribution_type"], rq["order_of_calculation"], rq["exemption_codes"], rq["data_position_of_mandatory_field"],
                        rq["pridones_data_block_cell"], rq["pridones_error_warning_message_code"], stapka.ToString(culture),
                        rf["MinimumSalary%"], rf["MaximumSalary%"], rq["gross_salary"], rq["contr_type"]);
                    contributionsTable.Rows.Add(rq["contribution_type"], rq["gross_salary"], stapka.ToString(culture), "0");
                }
            }
        }

        /// <summary>
        /// Периодите се во облик ГГГГММ; празен краен датум значи без крај.
        /// </summary>
        private bool vaziVoPeriod(object od, object doo, int period)
        {
            // Both bounds are inclusive. For period 202403, a start of "202401" with an empty
            // expiry is valid, and an expiry of "202402" is not.
            return Convert.ToInt32(od.ToString(), culture) <= period
                && (doo.ToString().Length == 0 || period <= Convert.ToInt32(doo.ToString(), culture));
        }
    }
}
