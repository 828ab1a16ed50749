/*
 * Declares the state of the application's main Windows Forms window, a partial Form subclass that
 * holds fields and no logic. The fields fall into groups: empty DataTables and a Hashtable,
 * DataRow references, numeric working fields and totals, sort index arrays, scroll and layout
 * positions, DetailItem arrays, dialog and data set references, and the designer-declared
 * controls. Being instance fields (apart from hdr2), their values persist for the lifetime of each
 * form and are visible to every member of the class. Warning 1591, missing XML documentation on
 * publicly visible members, is suppressed before the namespace and restored after it.
 */
#pragma warning disable 1591

namespace WindowsApplication1
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using System.Security.Cryptography.X509Certificates;
    using CAPICOM;

    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// A DateTime field that is never assigned holds DateTime.MinValue, not the current time.
        /// </summary>
        private System.DateTime m_dt;
       
        /// <summary>
        /// Field initializers run before any constructor body, so these four tables exist from the
        /// start and are never null, but they have no columns or rows until code adds them.
        /// </summary>
        DataTable map = new DataTable();
        DataTable mapH1 = new DataTable();
        DataTable mapH2 = new DataTable();
        DataTable mapH4 = new DataTable();
        /// <summary>
        /// Non-generic Hashtable, so keys and values are typed as object and every read needs a
        /// cast; it is created empty, unlike embgTShash, which stays null until assigned.
        /// </summary>
        Hashtable mapHashT = new Hashtable();
        DataTable tableF2joinQ = new DataTable();

        /// <summary>
        /// These public rows start as null, and code outside the form can also replace them, so any
        /// access must allow for null.
        /// </summary>
        public DataRow F;
        public DataRow I;
        public DataRow J;
        public DataRow G;
        public DataRow H;
        public DataRow N;
        /// <summary>
        /// The explicit zero here matches the default that the uninitialized int fields below also
        /// get.
        /// </summary>
        private int iB = 0;
        private int fdm = 0;
        private int ldm = 0;

        //calculation vars
        public double A3, C3, C4, C5, C6, E2;
        public int bruto;
        public double D3, D4, D5, specHours, fullHours;
        /// <summary>
        /// All these private doubles start at 0.0, so reading one before it is set yields zero
        /// rather than an error.
        /// </summary>
        private double nadomestokHours, SnadomestokHours, mins, mhr, maxs, m3l, mdv, mxgr, m3hr, m3dv, mx3g, m3Percent3g, cPercent, migr, cmxg, cm3g, cPercent3g;
        private string cm, Pid, PIN, contract;
        private int Srow, ngi;
        private double nph;
        /// <summary>
        /// Like m_dt, this date reads as DateTime.MinValue until assigned.
        /// </summary>
        private DateTime death_d;
        private double Smh, Sxh, Srnh, SfPercent, Soph, Sdech, Scd, Swd, Sfd, Sbhrs,numdays,opcv,opmc;
        private int Sldm, Sfdm;

        private double cd, wd, fd, mh, xh, fPercent, bhrs, rnh, nicd, oph, dech, Ca322, Ca310;

        private int fdate;
        private int ldate;

        private string serv_c;
        private string incre_c;

        private double MPhours;
        private double Sum_Days;
        private double Sum_Hours;
        private double Limit_Days;
        private double Limit_Hours;

        private DateTime data;
        private double cmig;
        private double cte;
        private double ocPercent;

        //global vars for xml
        private double tot_emp, tot_ef_net, tot_ben_all, tot_ben_net, tot_net, tot_gros, tot_cont, tot_min, tot_incr_gr, tot_incr, tot_op_net, tot_opcv, tot_opmc;

        /// <summary>
        /// These totals start at 0.0 for each new form instance.
        /// </summary>
        private double tot_340, tot_341, tot_342, tot_343, tot_344, tot_345, tot_346, tot_322b;

        private int multi_e;

        //ndd
        private double Difc, specialcode, foundspecial;//:2007/06/05:
        private double CR322,CR310;
        /// <summary>
        /// Unassigned string fields are null, not empty, so string methods called on them throw
        /// until a value is stored.
        /// </summary>
        private string speccodes1;//:2007/06/19:
        private string speccodes2;//:2007/06/19:

        private int daycalculation;
        /// <summary>
        /// Both fields are null until assigned; the DataRow array has a fixed length once created.
        /// </summary>
        DataRow[] drCtrCalcDec;
        Hashtable embgTShash;

        //sorting
        int[,] redoviOsigurenik;//for sorting
        int brRedoviOsigurenik;//for sorting
        int[,] mapDataSort;
        int[,] mapLabelSort;
        int[,] mapInputSort;
        /// <summary>
        /// Null until assigned, like the other string fields.
        /// </summary>
        string officialFormat;

        //vga
        String[] help;
        /// <summary>
        /// These position and width ints start at 0 until set.
        /// </summary>
        int pozicijaPanel2X;
        int range;
        int firstVisibleColumn, lastVisibleColumn;
        int gridSirina;

        //strip
        public DetailItem[] hdr1;//header m item array
        /// <summary>
        /// Static, so a single array is shared by every Form1 instance; assigning it from one form
        /// changes what every other form sees, while hdr1 belongs to each instance.
        /// </summary>
        public static DetailItem[] hdr2;//header 2 m item array
        DetailItem[] details;//detail m item array
        /// <summary>
        /// Elements are typed as object, so each entry must be cast back to its real type when
        /// read.
        /// </summary>
        Object[] detaillist;//details: detail + arraylist of subitems(array)
        DetailItem[] detaillistRowNum;// DETAIL item in detaillist
        

        //nabavka
        System.Data.DataSet myDataSet;
        private System.Windows.Forms.Button vcitajBtn;
        private System.Windows.Forms.Button proveriBtn;
        private System.Windows.Forms.Button greskiBtn;
        private System.Windows.Forms.Button pratiBtn;
        /// <summary>
        /// Dialog and progress references are null until created, so they must be checked or set
        /// before use.
        /// </summary>
        Dialog dijalog;
        private DataTable greski;
        Progres progresDijalog;
        

        //arguments
        public Parametri parametri;
        public string st;


        /// <summary>
        /// Null until assigned, like every reference field without an initializer.
        /// </summary>
        private System.ComponentModel.IContainer components;

        //DRS-To-XML begin
        public System.Data.DataTable contributionsTable;
        //DRS-To-XML end

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;

        private System.Windows.Forms.Label label211;
        private System.Windows.Forms.Label label210;
        private System.Windows.Forms.Label label214;
        private System.Windows.Forms.Label label213;
        private System.Windows.Forms.Label label212;

        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.TextBox mesecTB;
        private System.Windows.Forms.TextBox godinaTB;
        private System.Windows.Forms.TextBox obvrskaTB;
        private System.Windows.Forms.TextBox obvrznikTB;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.Label label86;

        private System.Windows.Forms.TextBox vrabTB;
        private System.Windows.Forms.Label label89;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.Label label88;
        private System.Windows.Forms.Label label91;
        private System.Windows.Forms.Label label92;

        private System.Windows.Forms.TextBox telTB;
        private System.Windows.Forms.TextBox povTB;
        private System.Windows.Forms.TextBox nazivTB;
        private System.Windows.Forms.TextBox dbTB;
        private System.Windows.Forms.TextBox faksTB;
        private System.Windows.Forms.Label label93;

        private System.Windows.Forms.Label label94;
        private System.Windows.Forms.Label label95;
        private System.Windows.Forms.Label label96;
        private System.Windows.Forms.Label label97;
        private System.Windows.Forms.Label label98;
        private System.Windows.Forms.TextBox mestoTB;
        private System.Windows.Forms.TextBox oznakaTB;
        private System.Windows.Forms.TextBox gradTB;
        private System.Windows.Forms.TextBox brojTB;
        private System.Windows.Forms.TextBox adresaTB;
        private System.Windows.Forms.TextBox posTB;

        private System.Windows.Forms.Label label99;
        private System.Windows.Forms.Label label100;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.TextBox telkTB;
        private System.Windows.Forms.TextBox kontaktTB;
        private System.Windows.Forms.TextBox mailTB;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox;
        /// <summary>
        /// Public unlike most controls here, so code outside the form can reach this grid directly.
        /// </summary>
        public System.Windows.Forms.DataGrid detailDG;
        private System.Windows.Forms.Label labelDel3;
        /// <summary>
        /// Control arrays are null until allocated, and each element is null until a Label is
        /// created and stored in it.
        /// </summary>
        private System.Windows.Forms.Label[] del4ime;
        private System.Windows.Forms.Label[] del4;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button closeBtn;
        private System.Windows.Forms.Button zapisiBtn;
        private System.Windows.Forms.Button sortBtn;
        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label labelDel4;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button mesecniBtn;
        private System.Windows.Forms.Button izbrisiBtn;
        private System.Windows.Forms.Button disketa;
        private System.Windows.Forms.Button search;
        private System.Windows.Forms.ComboBox disk;
        private System.Windows.Forms.OpenFileDialog openFileDialogKeys;
        private System.Windows.Forms.Button helpBtn;
        /// <summary>
        /// Public, so its text can be read or set from outside the form.
        /// </summary>
        public System.Windows.Forms.TextBox mppTB;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.Label status;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TextBox matBrTB;
        private System.Windows.Forms.Label matBR;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label maskaLbl;
        private System.Windows.Forms.ComboBox pridonesiCB;
        private System.Windows.Forms.Label lbl41;
        private System.Windows.Forms.Label dataLbl;
        /// <summary>
        /// Public like detailDG, exposing this button and the grid below to code outside the form.
        /// </summary>
        public System.Windows.Forms.Button validateO;
        public System.Windows.Forms.DataGrid greskiDG;
        #endregion
    }
}

#pragma warning restore 1591
