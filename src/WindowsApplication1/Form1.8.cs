using System;
using System.Data;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        private bool ValidationLogic(bool site)
        {
            throw new NotImplementedException();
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
            foreach (string k in new string[] { "ContributionType", "Order", "ExemptionCodes", "VidStaz", "DataCell", "ErrorCode", "Rate", "MinimumSalary%", "MaximumSalary%", "TaxFormula" })
                tableF2joinQ = createColumn(tableF2joinQ, k);
            contributionsTable = new DataTable("Contributions");
            contributionsTable = createColumn(contributionsTable, "Description");
            contributionsTable = createColumn(contributionsTable, "Tax formula indicator");
            contributionsTable = createColumn(contributionsTable, "value");
            contributionsTable = createColumn(contributionsTable, "Sum");

            int period;
            try
            {
                period = Convert.ToInt32(hdr1[1].getContentString(), culture) * 100 + Convert.ToInt32(hdr1[0].getContentString(), culture);
            }
            catch (Exception)
            {
                return; // периодот уште не е внесен
            }
            loadStrukturaF();
            loadStrukturaQ();
            parametri.loadFinancialDataACD(hdr1[1].getContentString(), hdr1[0].getContentString());

            DataRow[] f2 = strukturaF.Tables["F2"].Select("[PayerCode]='" + hdr1[3].getContentString().Replace("'", "''") + "' AND [ObligationCode]='" + hdr1[2].getContentString().Replace("'", "''") + "'");
            DataRow[] q = strukturaQ.Tables["Q"].Select("[code_of_mppp_file]='" + officialFormat + "'", "[order_of_calculation] ASC");
            foreach (DataRow rq in q)
            {
                if (!vaziVoPeriod(rq["start_date"], rq["expiry_date"], period)) continue;
                foreach (DataRow rf in f2)
                {
                    if (!rf["ContributionType"].Equals(rq["contribution_type"]) || !vaziVoPeriod(rf["StartDate"], rf["ExpiryDate"], period)) continue;
                    double stapka = rq["contr_type"].Equals("C3") ? C3 : rq["contr_type"].Equals("C4") ? C4 : rq["contr_type"].Equals("C5") ? C5 : C6;
                    tableF2joinQ.Rows.Add(rq["contribution_type"], rq["order_of_calculation"], rq["exemption_codes"], rq["data_position_of_mandatory_field"],
                        rq["pridones_data_block_cell"], rq["pridones_error_warning_message_code"], stapka.ToString(culture),
                        rf["MinimumSalary%"], rf["MaximumSalary%"], rq["gross_salary"]);
                    contributionsTable.Rows.Add(rq["contribution_type"], rq["gross_salary"], stapka.ToString(culture), "0");
                }
            }
        }

        /// <summary>
        /// Периодите се во облик ГГГГММ; празен краен датум значи без крај.
        /// </summary>
        private bool vaziVoPeriod(object od, object doo, int period)
        {
            return Convert.ToInt32(od.ToString(), culture) <= period
                && (doo.ToString().Length == 0 || period <= Convert.ToInt32(doo.ToString(), culture));
        }
    }
}
