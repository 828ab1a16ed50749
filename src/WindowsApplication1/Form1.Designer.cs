using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label211 = new System.Windows.Forms.Label();
            this.label210 = new System.Windows.Forms.Label();
            this.label214 = new System.Windows.Forms.Label();
            this.label213 = new System.Windows.Forms.Label();
            this.label212 = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.label82 = new System.Windows.Forms.Label();
            this.label83 = new System.Windows.Forms.Label();
            this.label84 = new System.Windows.Forms.Label();
            this.label85 = new System.Windows.Forms.Label();
            this.label86 = new System.Windows.Forms.Label();
            this.label89 = new System.Windows.Forms.Label();
            this.label90 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label87 = new System.Windows.Forms.Label();
            this.label88 = new System.Windows.Forms.Label();
            this.label91 = new System.Windows.Forms.Label();
            this.label92 = new System.Windows.Forms.Label();
            this.label93 = new System.Windows.Forms.Label();
            this.label94 = new System.Windows.Forms.Label();
            this.label95 = new System.Windows.Forms.Label();
            this.label96 = new System.Windows.Forms.Label();
            this.label97 = new System.Windows.Forms.Label();
            this.label98 = new System.Windows.Forms.Label();
            this.label99 = new System.Windows.Forms.Label();
            this.label100 = new System.Windows.Forms.Label();
            this.label101 = new System.Windows.Forms.Label();
            this.labelDel3 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.labelDel4 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.status = new System.Windows.Forms.Label();
            this.matBR = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.maskaLbl = new System.Windows.Forms.Label();
            this.lbl41 = new System.Windows.Forms.Label();
            this.dataLbl = new System.Windows.Forms.Label();
            this.mesecTB = new System.Windows.Forms.TextBox();
            this.godinaTB = new System.Windows.Forms.TextBox();
            this.obvrskaTB = new System.Windows.Forms.TextBox();
            this.obvrznikTB = new System.Windows.Forms.TextBox();
            this.vrabTB = new System.Windows.Forms.TextBox();
            this.telTB = new System.Windows.Forms.TextBox();
            this.povTB = new System.Windows.Forms.TextBox();
            this.nazivTB = new System.Windows.Forms.TextBox();
            this.dbTB = new System.Windows.Forms.TextBox();
            this.faksTB = new System.Windows.Forms.TextBox();
            this.mestoTB = new System.Windows.Forms.TextBox();
            this.oznakaTB = new System.Windows.Forms.TextBox();
            this.gradTB = new System.Windows.Forms.TextBox();
            this.brojTB = new System.Windows.Forms.TextBox();
            this.adresaTB = new System.Windows.Forms.TextBox();
            this.posTB = new System.Windows.Forms.TextBox();
            this.telkTB = new System.Windows.Forms.TextBox();
            this.kontaktTB = new System.Windows.Forms.TextBox();
            this.mailTB = new System.Windows.Forms.TextBox();
            this.mppTB = new System.Windows.Forms.TextBox();
            this.matBrTB = new System.Windows.Forms.TextBox();
            this.vcitajBtn = new System.Windows.Forms.Button();
            this.proveriBtn = new System.Windows.Forms.Button();
            this.greskiBtn = new System.Windows.Forms.Button();
            this.pratiBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            this.zapisiBtn = new System.Windows.Forms.Button();
            this.sortBtn = new System.Windows.Forms.Button();
            this.mesecniBtn = new System.Windows.Forms.Button();
            this.izbrisiBtn = new System.Windows.Forms.Button();
            this.disketa = new System.Windows.Forms.Button();
            this.search = new System.Windows.Forms.Button();
            this.helpBtn = new System.Windows.Forms.Button();
            this.validateO = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.detailDG = new System.Windows.Forms.DataGrid();
            this.greskiDG = new System.Windows.Forms.DataGrid();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogKeys = new System.Windows.Forms.OpenFileDialog();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.disk = new System.Windows.Forms.ComboBox();
            this.pridonesiCB = new System.Windows.Forms.ComboBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.components = new System.ComponentModel.Container();
            ((System.ComponentModel.ISupportInitialize)(this.detailDG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.greskiDG)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label80
            // 
            this.label80.Location = new System.Drawing.Point(5, 3);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(480, 16);
            this.label80.Text = "ДЕЛ 1    Податоци за пресметката";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(5, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(120, 16);
            this.label11.Text = "1.1. Месец";
            // 
            // mesecTB
            // 
            this.mesecTB.Location = new System.Drawing.Point(5, 37);
            this.mesecTB.Name = "mesecTB";
            this.mesecTB.Size = new System.Drawing.Size(100, 20);
            this.mesecTB.Text = "";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(130, 20);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(120, 16);
            this.label12.Text = "1.2. Година";
            // 
            // godinaTB
            // 
            this.godinaTB.Location = new System.Drawing.Point(130, 37);
            this.godinaTB.Name = "godinaTB";
            this.godinaTB.Size = new System.Drawing.Size(100, 20);
            this.godinaTB.Text = "";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(255, 20);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(120, 16);
            this.label13.Text = "1.3. Обврска";
            // 
            // obvrskaTB
            // 
            this.obvrskaTB.Location = new System.Drawing.Point(255, 37);
            this.obvrskaTB.Name = "obvrskaTB";
            this.obvrskaTB.Size = new System.Drawing.Size(100, 20);
            this.obvrskaTB.Text = "";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(380, 20);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(120, 16);
            this.label14.Text = "1.4. Обврзник";
            // 
            // obvrznikTB
            // 
            this.obvrznikTB.Location = new System.Drawing.Point(380, 37);
            this.obvrznikTB.Name = "obvrznikTB";
            this.obvrznikTB.Size = new System.Drawing.Size(100, 20);
            this.obvrznikTB.Text = "";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(505, 20);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(120, 16);
            this.label15.Text = "1.5. Вработени";
            // 
            // vrabTB
            // 
            this.vrabTB.Location = new System.Drawing.Point(505, 37);
            this.vrabTB.Name = "vrabTB";
            this.vrabTB.Size = new System.Drawing.Size(100, 20);
            this.vrabTB.Text = "";
            // 
            // label67
            // 
            this.label67.Location = new System.Drawing.Point(630, 20);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(130, 16);
            this.label67.Text = "Просечна плата";
            // 
            // mppTB
            // 
            this.mppTB.Location = new System.Drawing.Point(630, 37);
            this.mppTB.Name = "mppTB";
            this.mppTB.Size = new System.Drawing.Size(110, 20);
            this.mppTB.Text = "";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(765, 20);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(245, 16);
            this.label16.Text = "Придонеси";
            // 
            // pridonesiCB
            // 
            this.pridonesiCB.Location = new System.Drawing.Point(765, 37);
            this.pridonesiCB.Name = "pridonesiCB";
            this.pridonesiCB.Size = new System.Drawing.Size(245, 21);
            this.pridonesiCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // label81
            // 
            this.label81.Location = new System.Drawing.Point(5, 64);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(480, 16);
            this.label81.Text = "ДЕЛ 2    Податоци за исплатувачот";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(5, 82);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(195, 16);
            this.label21.Text = "2.1. Даночен број";
            // 
            // dbTB
            // 
            this.dbTB.Location = new System.Drawing.Point(5, 98);
            this.dbTB.Name = "dbTB";
            this.dbTB.Size = new System.Drawing.Size(195, 20);
            this.dbTB.Text = "";
            // 
            // matBR
            // 
            this.matBR.Location = new System.Drawing.Point(207, 82);
            this.matBR.Name = "matBR";
            this.matBR.Size = new System.Drawing.Size(195, 16);
            this.matBR.Text = "2.16. Матичен број (ЦР)";
            // 
            // matBrTB
            // 
            this.matBrTB.Location = new System.Drawing.Point(207, 98);
            this.matBrTB.Name = "matBrTB";
            this.matBrTB.Size = new System.Drawing.Size(195, 20);
            this.matBrTB.Text = "";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(409, 82);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(195, 16);
            this.label22.Text = "2.2. Назив";
            // 
            // nazivTB
            // 
            this.nazivTB.Location = new System.Drawing.Point(409, 98);
            this.nazivTB.Name = "nazivTB";
            this.nazivTB.Size = new System.Drawing.Size(195, 20);
            this.nazivTB.Text = "";
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(611, 82);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(195, 16);
            this.label23.Text = "2.3. Шифра на подрачје";
            // 
            // povTB
            // 
            this.povTB.Location = new System.Drawing.Point(611, 98);
            this.povTB.Name = "povTB";
            this.povTB.Size = new System.Drawing.Size(195, 20);
            this.povTB.Text = "";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(813, 82);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(195, 16);
            this.label24.Text = "2.4. Телефон";
            // 
            // telTB
            // 
            this.telTB.Location = new System.Drawing.Point(813, 98);
            this.telTB.Name = "telTB";
            this.telTB.Size = new System.Drawing.Size(195, 20);
            this.telTB.Text = "";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(5, 124);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(195, 16);
            this.label25.Text = "2.5. Факс";
            // 
            // faksTB
            // 
            this.faksTB.Location = new System.Drawing.Point(5, 140);
            this.faksTB.Name = "faksTB";
            this.faksTB.Size = new System.Drawing.Size(195, 20);
            this.faksTB.Text = "";
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(207, 124);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(195, 16);
            this.label26.Text = "2.6. Улица";
            // 
            // adresaTB
            // 
            this.adresaTB.Location = new System.Drawing.Point(207, 140);
            this.adresaTB.Name = "adresaTB";
            this.adresaTB.Size = new System.Drawing.Size(195, 20);
            this.adresaTB.Text = "";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(409, 124);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(195, 16);
            this.label27.Text = "2.7. Број";
            // 
            // brojTB
            // 
            this.brojTB.Location = new System.Drawing.Point(409, 140);
            this.brojTB.Name = "brojTB";
            this.brojTB.Size = new System.Drawing.Size(195, 20);
            this.brojTB.Text = "";
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(611, 124);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(195, 16);
            this.label28.Text = "2.8. Место";
            // 
            // mestoTB
            // 
            this.mestoTB.Location = new System.Drawing.Point(611, 140);
            this.mestoTB.Name = "mestoTB";
            this.mestoTB.Size = new System.Drawing.Size(195, 20);
            this.mestoTB.Text = "";
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(813, 124);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(195, 16);
            this.label29.Text = "2.9. Град";
            // 
            // gradTB
            // 
            this.gradTB.Location = new System.Drawing.Point(813, 140);
            this.gradTB.Name = "gradTB";
            this.gradTB.Size = new System.Drawing.Size(195, 20);
            this.gradTB.Text = "";
            // 
            // label210
            // 
            this.label210.Location = new System.Drawing.Point(5, 166);
            this.label210.Name = "label210";
            this.label210.Size = new System.Drawing.Size(195, 16);
            this.label210.Text = "2.10. Шифра на општина";
            // 
            // oznakaTB
            // 
            this.oznakaTB.Location = new System.Drawing.Point(5, 182);
            this.oznakaTB.Name = "oznakaTB";
            this.oznakaTB.Size = new System.Drawing.Size(195, 20);
            this.oznakaTB.Text = "";
            // 
            // label211
            // 
            this.label211.Location = new System.Drawing.Point(207, 166);
            this.label211.Name = "label211";
            this.label211.Size = new System.Drawing.Size(195, 16);
            this.label211.Text = "2.11. Поштенски број";
            // 
            // posTB
            // 
            this.posTB.Location = new System.Drawing.Point(207, 182);
            this.posTB.Name = "posTB";
            this.posTB.Size = new System.Drawing.Size(195, 20);
            this.posTB.Text = "";
            // 
            // label212
            // 
            this.label212.Location = new System.Drawing.Point(409, 166);
            this.label212.Name = "label212";
            this.label212.Size = new System.Drawing.Size(195, 16);
            this.label212.Text = "2.12. Лице за контакт";
            // 
            // kontaktTB
            // 
            this.kontaktTB.Location = new System.Drawing.Point(409, 182);
            this.kontaktTB.Name = "kontaktTB";
            this.kontaktTB.Size = new System.Drawing.Size(195, 20);
            this.kontaktTB.Text = "";
            // 
            // label213
            // 
            this.label213.Location = new System.Drawing.Point(611, 166);
            this.label213.Name = "label213";
            this.label213.Size = new System.Drawing.Size(195, 16);
            this.label213.Text = "2.13. Телефон за контакт";
            // 
            // telkTB
            // 
            this.telkTB.Location = new System.Drawing.Point(611, 182);
            this.telkTB.Name = "telkTB";
            this.telkTB.Size = new System.Drawing.Size(195, 20);
            this.telkTB.Text = "";
            // 
            // label214
            // 
            this.label214.Location = new System.Drawing.Point(813, 166);
            this.label214.Name = "label214";
            this.label214.Size = new System.Drawing.Size(195, 16);
            this.label214.Text = "2.14. Е-пошта";
            // 
            // mailTB
            // 
            this.mailTB.Location = new System.Drawing.Point(813, 182);
            this.mailTB.Name = "mailTB";
            this.mailTB.Size = new System.Drawing.Size(195, 20);
            this.mailTB.Text = "";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.mesecTB);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.godinaTB);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.obvrskaTB);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.obvrznikTB);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.vrabTB);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.dbTB);
            this.panel1.Controls.Add(this.matBR);
            this.panel1.Controls.Add(this.matBrTB);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.nazivTB);
            this.panel1.Controls.Add(this.label23);
            this.panel1.Controls.Add(this.povTB);
            this.panel1.Controls.Add(this.label24);
            this.panel1.Controls.Add(this.telTB);
            this.panel1.Controls.Add(this.label25);
            this.panel1.Controls.Add(this.faksTB);
            this.panel1.Controls.Add(this.label26);
            this.panel1.Controls.Add(this.adresaTB);
            this.panel1.Controls.Add(this.label27);
            this.panel1.Controls.Add(this.brojTB);
            this.panel1.Controls.Add(this.label28);
            this.panel1.Controls.Add(this.mestoTB);
            this.panel1.Controls.Add(this.label29);
            this.panel1.Controls.Add(this.gradTB);
            this.panel1.Controls.Add(this.label210);
            this.panel1.Controls.Add(this.oznakaTB);
            this.panel1.Controls.Add(this.label211);
            this.panel1.Controls.Add(this.posTB);
            this.panel1.Controls.Add(this.label212);
            this.panel1.Controls.Add(this.kontaktTB);
            this.panel1.Controls.Add(this.label213);
            this.panel1.Controls.Add(this.telkTB);
            this.panel1.Controls.Add(this.label214);
            this.panel1.Controls.Add(this.mailTB);
            this.panel1.Controls.Add(this.label80);
            this.panel1.Controls.Add(this.label81);
            this.panel1.Controls.Add(this.label67);
            this.panel1.Controls.Add(this.mppTB);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.pridonesiCB);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1016, 212);
            // 
            // labelDel3
            // 
            this.labelDel3.Location = new System.Drawing.Point(0, 214);
            this.labelDel3.Name = "labelDel3";
            this.labelDel3.Size = new System.Drawing.Size(1010, 16);
            this.labelDel3.Text = "ДЕЛ 3    Идентификација на вработени и пресметка";
            // 
            // detailDG
            // 
            this.detailDG.Location = new System.Drawing.Point(0, 130);
            this.detailDG.Name = "detailDG";
            this.detailDG.Size = new System.Drawing.Size(1010, 170);
            this.detailDG.CaptionVisible = false;
            this.detailDG.DataMember = "";
            this.detailDG.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.detailDG.PreferredColumnWidth = 60;
            this.detailDG.CurrentCellChanged += new System.EventHandler(this.promena_na_kelija);
            this.detailDG.Scroll += new System.EventHandler(this.detailDG_Scroll);
            this.helpProvider1.SetHelpNavigator(this.detailDG, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider1.SetShowHelp(this.detailDG, true);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Location = new System.Drawing.Point(0, 302);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(1010, 17);
            this.hScrollBar1.Minimum = 0;
            this.hScrollBar1.Maximum = 109;
            this.hScrollBar1.LargeChange = 10;
            this.hScrollBar1.SmallChange = 1;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.skroliranje);
            // 
            // lbl41
            // 
            this.lbl41.Location = new System.Drawing.Point(0, 302);
            this.lbl41.Name = "lbl41";
            this.lbl41.Size = new System.Drawing.Size(100, 17);
            this.lbl41.Text = "Колони";
            this.lbl41.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelDel4
            // 
            this.labelDel4.Location = new System.Drawing.Point(0, 321);
            this.labelDel4.Name = "labelDel4";
            this.labelDel4.Size = new System.Drawing.Size(600, 17);
            this.labelDel4.Text = "ДЕЛ 4    Вкупно за сите вработени";
            // 
            // search
            // 
            this.search.Location = new System.Drawing.Point(610, 319);
            this.search.Name = "search";
            this.search.Size = new System.Drawing.Size(90, 20);
            this.search.Text = "Барај МБГ";
            this.search.Click += new System.EventHandler(this.search_Click);
            // 
            // sortBtn
            // 
            this.sortBtn.Location = new System.Drawing.Point(705, 319);
            this.sortBtn.Name = "sortBtn";
            this.sortBtn.Size = new System.Drawing.Size(90, 20);
            this.sortBtn.Text = "Подреди";
            this.sortBtn.Click += new System.EventHandler(this.sortBtn_Click);
            // 
            // validateO
            // 
            this.validateO.Location = new System.Drawing.Point(800, 319);
            this.validateO.Name = "validateO";
            this.validateO.Size = new System.Drawing.Size(150, 20);
            this.validateO.Text = "Провери осигуреник";
            this.validateO.Enabled = false;
            this.validateO.Click += new System.EventHandler(this.validateO_Click);
            // 
            // maskaLbl
            // 
            this.maskaLbl.Location = new System.Drawing.Point(0, 340);
            this.maskaLbl.Name = "maskaLbl";
            this.maskaLbl.Size = new System.Drawing.Size(372, 41);
            this.maskaLbl.Text = "ДЕЛ 4";
            this.maskaLbl.BackColor = System.Drawing.SystemColors.Control;
            this.maskaLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dataLbl
            // 
            this.dataLbl.Location = new System.Drawing.Point(0, 382);
            this.dataLbl.Name = "dataLbl";
            this.dataLbl.Size = new System.Drawing.Size(100, 16);
            this.dataLbl.Text = "Износи во денари";
            this.groupBox.Controls.Add(this.panel5);
            this.groupBox.Controls.Add(this.panel2);
            this.groupBox.Controls.Add(this.panel3);
            this.groupBox.Controls.Add(this.detailDG);
            this.groupBox.Controls.Add(this.hScrollBar1);
            this.groupBox.Controls.Add(this.lbl41);
            this.groupBox.Controls.Add(this.labelDel4);
            this.groupBox.Controls.Add(this.search);
            this.groupBox.Controls.Add(this.sortBtn);
            this.groupBox.Controls.Add(this.validateO);
            this.groupBox.Controls.Add(this.maskaLbl);
            this.groupBox.Controls.Add(this.dataLbl);
            this.groupBox.Location = new System.Drawing.Point(0, 230);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(1016, 400);
            // 
            // greskiDG
            // 
            this.greskiDG.Location = new System.Drawing.Point(0, 632);
            this.greskiDG.Name = "greskiDG";
            this.greskiDG.Size = new System.Drawing.Size(1010, 46);
            this.greskiDG.ReadOnly = true;
            this.greskiDG.Visible = false;
            this.greskiDG.CaptionVisible = false;
            this.greskiDG.DataMember = "";
            this.greskiDG.ForeColor = System.Drawing.Color.Red;
            // 
            // vcitajBtn
            // 
            this.vcitajBtn.Location = new System.Drawing.Point(5, 682);
            this.vcitajBtn.Name = "vcitajBtn";
            this.vcitajBtn.Size = new System.Drawing.Size(80, 24);
            this.vcitajBtn.Text = "Вчитај";
            this.vcitajBtn.Click += new System.EventHandler(this.vcitajBtn_Click);
            // 
            // proveriBtn
            // 
            this.proveriBtn.Location = new System.Drawing.Point(90, 682);
            this.proveriBtn.Name = "proveriBtn";
            this.proveriBtn.Size = new System.Drawing.Size(80, 24);
            this.proveriBtn.Text = "Провери";
            this.proveriBtn.Click += new System.EventHandler(this.proveriBtn_Click);
            // 
            // greskiBtn
            // 
            this.greskiBtn.Location = new System.Drawing.Point(175, 682);
            this.greskiBtn.Name = "greskiBtn";
            this.greskiBtn.Size = new System.Drawing.Size(80, 24);
            this.greskiBtn.Text = "Грешки";
            this.greskiBtn.Click += new System.EventHandler(this.greskiBtn_Click);
            this.greskiBtn.Enabled = false;
            // 
            // zapisiBtn
            // 
            this.zapisiBtn.Location = new System.Drawing.Point(260, 682);
            this.zapisiBtn.Name = "zapisiBtn";
            this.zapisiBtn.Size = new System.Drawing.Size(140, 24);
            this.zapisiBtn.Text = "Запиши меѓу состојба";
            this.zapisiBtn.Click += new System.EventHandler(this.zapisi_megu_sostojba);
            // 
            // pratiBtn
            // 
            this.pratiBtn.Location = new System.Drawing.Point(405, 682);
            this.pratiBtn.Name = "pratiBtn";
            this.pratiBtn.Size = new System.Drawing.Size(80, 24);
            this.pratiBtn.Text = "Прати";
            this.pratiBtn.Click += new System.EventHandler(this.pratiBtn_Click);
            this.pratiBtn.Enabled = false;
            // 
            // mesecniBtn
            // 
            this.mesecniBtn.Location = new System.Drawing.Point(490, 682);
            this.mesecniBtn.Name = "mesecniBtn";
            this.mesecniBtn.Size = new System.Drawing.Size(130, 24);
            this.mesecniBtn.Text = "Месечни параметри";
            this.mesecniBtn.Click += new System.EventHandler(this.mesecni_Click);
            // 
            // izbrisiBtn
            // 
            this.izbrisiBtn.Location = new System.Drawing.Point(625, 682);
            this.izbrisiBtn.Name = "izbrisiBtn";
            this.izbrisiBtn.Size = new System.Drawing.Size(80, 24);
            this.izbrisiBtn.Text = "Избриши";
            this.izbrisiBtn.Click += new System.EventHandler(this.izbrisi_click);
            // 
            // disketa
            // 
            this.disketa.Location = new System.Drawing.Point(710, 682);
            this.disketa.Name = "disketa";
            this.disketa.Size = new System.Drawing.Size(80, 24);
            this.disketa.Text = "Дискета";
            this.disketa.Click += new System.EventHandler(this.disketa_Click);
            this.disketa.Enabled = false;
            // 
            // helpBtn
            // 
            this.helpBtn.Location = new System.Drawing.Point(880, 682);
            this.helpBtn.Name = "helpBtn";
            this.helpBtn.Size = new System.Drawing.Size(60, 24);
            this.helpBtn.Text = "Помош";
            this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.Location = new System.Drawing.Point(945, 682);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(65, 24);
            this.closeBtn.Text = "Затвори";
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // disk
            // 
            this.disk.Location = new System.Drawing.Point(795, 684);
            this.disk.Name = "disk";
            this.disk.Size = new System.Drawing.Size(80, 21);
            this.disk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // status
            // 
            this.status.Location = new System.Drawing.Point(2, 3);
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(600, 18);
            this.status.Text = "";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(610, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(400, 18);
            this.panel4.Controls.Add(this.status);
            this.panel4.Controls.Add(this.progressBar);
            this.panel4.Location = new System.Drawing.Point(0, 710);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1016, 24);
            this.mesecTB.Leave += new System.EventHandler(this.mesecLostFocus);
            this.godinaTB.Leave += new System.EventHandler(this.finansiskiParametri);
            this.mppTB.Leave += new System.EventHandler(this.mpplostfocus);
            this.mppTB.TextChanged += new System.EventHandler(this.mpp_promena);
            this.openFileDialog1.Filter = "МПИН пријави (*.txt)|*.txt|Сите фајлови (*.*)|*.*";
            this.openFileDialog1.Title = "Вчитување на МПИН пријава";
            this.helpProvider1.HelpNamespace = "MPINClient_Help.chm";
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(1016, 736);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelDel3);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.greskiDG);
            this.Controls.Add(this.vcitajBtn);
            this.Controls.Add(this.proveriBtn);
            this.Controls.Add(this.greskiBtn);
            this.Controls.Add(this.zapisiBtn);
            this.Controls.Add(this.pratiBtn);
            this.Controls.Add(this.mesecniBtn);
            this.Controls.Add(this.izbrisiBtn);
            this.Controls.Add(this.disketa);
            this.Controls.Add(this.helpBtn);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.disk);
            this.Controls.Add(this.panel4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(0, 0);
            this.Text = "УЈП - МПИН Месечна пријава за придонеси и персонален данок";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.Form1_Layout);
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pomosF1);
            ((System.ComponentModel.ISupportInitialize)(this.detailDG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.greskiDG)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The row number shown in the grid for detail row j.
        /// </summary>
        private string rowNo(int j)
        {
            return myDataSet.Tables["DetailsTable"].Rows[j][0].ToString();
        }

        /// <summary>
        /// The text of the field (e.g. "3.1.") in detail row j.
        /// </summary>
        private string vrednost(int j, string field)
        {
            return ((DetailItem[])detaillist[j])[mapField2Data(field)].getContentString();
        }

        /// <summary>
        /// F1 in part 3 opens the page of the current column (the keyword promena_na_kelija sets):
        /// Mono raises no HelpRequested for F1, so the form takes the key first.
        /// </summary>
        private void pomosF1(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.F1 || !detailDG.ContainsFocus) return;
            Help.ShowHelp(detailDG, helpProvider1.HelpNamespace, helpProvider1.GetHelpKeyword(detailDG));
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Mono's DataGrid applies the MappingName of its columns (an empty one hides the column)
        /// only when it is bound, so the grid is bound again and keeps its current cell. While the
        /// grid is still moving to a cell (a Tab or a click that scrolls the panel) it ignores a new
        /// current cell, so the cell is then set again once the move is done.
        /// </summary>
        private void primeniKoloni()
        {
            DataGridCell kelija = detailDG.CurrentCell;
            detailDG.SetDataBinding(null, "");
            detailDG.SetDataBinding(myDataSet, "DetailsTable");
            MethodInvoker vratiKelija = delegate
            {
                detailDG.CurrentCellChanged -= new System.EventHandler(this.promena_na_kelija);
                if (detailDG.IsHandleCreated && !detailDG.CurrentCell.Equals(kelija) && kelija.RowNumber < detailDG.BindingContext[myDataSet, "DetailsTable"].Count) detailDG.CurrentCell = kelija;
                detailDG.CurrentCellChanged += new System.EventHandler(this.promena_na_kelija);
            };
            vratiKelija();
            if (detailDG.IsHandleCreated && !detailDG.CurrentCell.Equals(kelija)) detailDG.BeginInvoke(vratiKelija);
        }

        /// <summary>
        /// An edit makes the last check stale, as a key press does (taster).
        /// </summary>
        private void modified(object sender, EventArgs e)
        {
            taster(sender, null);
        }
    }
}
