namespace Objectif
{
	partial class SaisieObjectifs
	{
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vPanel1 = new VegaControl.VPanel();
			this.vLabel1 = new VegaControl.VLabel();
			this.avDate = new AvForm.AvDate();
			this.vPlusMois = new VegaControl.VButton();
			this.vMoinsMois = new VegaControl.VButton();
			this.vTagLabel = new VegaControl.VLabel();
			this.avMagasin = new AvTextBox.AvMagasin();
			this.avVendeur = new AvTextBox.AvVendeur();
			this.vCheckTout = new VegaControl.VCheckBox();
			this.vLabel3 = new VegaControl.VLabel();
			this.vTrie = new VegaControl.AvComboBoxEnum();
			this.vCheckMJ = new VegaControl.VCheckBox();
			this.vTSemaine = new VegaControl.VCheckBox();
			this.vCheckRelatif = new VegaControl.VCheckBox();
			this.vCheckO = new VegaControl.VCheckBox();
			this.vCheckOn = new VegaControl.VCheckBox();
			this.vCheckC = new VegaControl.VCheckBox();
			this.vCheckCn = new VegaControl.VCheckBox();
			this.vOk = new VegaControl.Templates.VButtonTemplate();
			this.vFermer = new VegaControl.Templates.VButtonTemplate();
			this.vSeparator2 = new VegaControl.VSeparator();
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vSplitContainer1 = new VegaControl.VSplitContainer();
			this.vRetractGroup21 = new VegaControl.VRetractGroup2();
			this.vTabControl1 = new VegaControl.VTabControl();
			this.vTabReport = new VegaControl.VTabPage();
			this.vGroupBoxNmoins1 = new VegaControl.VGroupBox();
			this.vRObjectif = new VegaControl.VRadioButton();
			this.vRCa = new VegaControl.VRadioButton();
			this.vNmoins1 = new VegaControl.VNumericUpDown();
			this.vApReporter = new VegaControl.Templates.VButtonTemplate();
			this.vTabSJour = new VegaControl.VTabPage();
			this.vGroupBox2 = new VegaControl.VGroupBox();
			this.vLabel6 = new VegaControl.VLabel();
			this.vSaisieJObjectif = new LienSGBDM.UIs.SchemaNumericUpDown();
			this.avSelectDays1 = new AvTextBox.AvSelectDays();
			this.vApSJour = new VegaControl.Templates.VButtonTemplate();
			this.vTabMagasin = new VegaControl.VTabPage();
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.vLabel4 = new VegaControl.VLabel();
			this.avDateObjCopieMag = new AvForm.AvDate();
			this.vLabel5 = new VegaControl.VLabel();
			this.avRechFileObjCopie = new AvTextBox.AvRechFile();
			this.vRSelection = new VegaControl.VRadioButton();
			this.vRAnnee_1 = new VegaControl.VRadioButton();
			this.fileobjectif = new LienSGBDM.UIs.FileSchema();
			this.avMultiMag1 = new AvControl.AvMultiMag();
			this.vDupliquation = new VegaControl.Templates.VButtonTemplate();
			this.vTabDispatchMags = new VegaControl.VTabPage();
			this.vLabel14 = new VegaControl.VLabel();
			this.vVentilObjPerc = new VegaControl.VNumericUpDown();
			this.vLabel15 = new VegaControl.VLabel();
			this.avMultiVendeurs1 = new AvControl.AvMultiVendeurs();
			this.vButtonVentilObj = new VegaControl.Templates.VButtonTemplate();
			this.vTabVendeur = new VegaControl.VTabPage();
			this.vLabel16 = new VegaControl.VLabel();
			this.avMultiVd1 = new AvControl.AvMultiVendeurs();
			this.vButtonDVendeur = new VegaControl.Templates.VButtonTemplate();
			this.vEnJour = new VegaControl.VTabPage();
			this.vGroupBox3 = new VegaControl.VGroupBox();
			this.vEnFJMontant = new VegaControl.VRadioButton();
			this.vEnFJAnn = new VegaControl.VRadioButton();
			this.label8 = new VegaControl.VLabel();
			this.vMontantEnJour = new LienSGBDM.UIs.SchemaNumericUpDown();
			this.label1 = new VegaControl.VLabel();
			this.vLundi = new VegaControl.VNumericUpDown();
			this.label2 = new VegaControl.VLabel();
			this.vMardi = new VegaControl.VNumericUpDown();
			this.label3 = new VegaControl.VLabel();
			this.vMercredi = new VegaControl.VNumericUpDown();
			this.label4 = new VegaControl.VLabel();
			this.vJeudi = new VegaControl.VNumericUpDown();
			this.label5 = new VegaControl.VLabel();
			this.vVendredi = new VegaControl.VNumericUpDown();
			this.label6 = new VegaControl.VLabel();
			this.vSamedi = new VegaControl.VNumericUpDown();
			this.label7 = new VegaControl.VLabel();
			this.vDimanche = new VegaControl.VNumericUpDown();
			this.vTotalp100 = new VegaControl.VLabel();
			this.vAppJour = new VegaControl.Templates.VButtonTemplate();
			this.vTabControlObjectif = new VegaControl.VTabControl();
			this.vTabObjectif = new VegaControl.VTabPage();
			this.listeObjectif1 = new Objectif.Object.NewListeObjectif();
			this.vTabGrapheMois = new VegaControl.VTabPage();
			this.statistiqueMois = new GraphStat.Statistique();
			this.vTabGrapheAnnee = new VegaControl.VTabPage();
			this.statistiqueAnnee = new GraphStat.Statistique();
			this.bJour = new Listes.BColumnHeader();
			this.bObjectif = new Listes.BColumnHeader();
			this.bRealiser = new Listes.BColumnHeader();
			this.bVariation = new Listes.BColumnHeader();
			this.bJour2 = new Listes.BColumnHeader();
			this.bObjectifAnn_1 = new Listes.BColumnHeader();
			this.bRealiserAnn_1 = new Listes.BColumnHeader();
			this.bVariationAnn_1 = new Listes.BColumnHeader();
			this.bVariationAAnn_1 = new Listes.BColumnHeader();
			this.bJourC = new Listes.BColumnHeader();
			this.bObjectifC = new Listes.BColumnHeader();
			this.bRealiserC = new Listes.BColumnHeader();
			this.bVariationC = new Listes.BColumnHeader();
			this.bJour2C = new Listes.BColumnHeader();
			this.bObjectifAnn_1C = new Listes.BColumnHeader();
			this.bRealiserAnn_1C = new Listes.BColumnHeader();
			this.bVariationAnn_1C = new Listes.BColumnHeader();
			this.bVariationAAnn_1C = new Listes.BColumnHeader();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bSamedi = new Listes.BStyle();
			this.bStyle1 = new Listes.BStyle();
			this.bSeparateur = new Listes.BStyle();
			this.bStyle2 = new Listes.BStyle();
			this.vPanel1.SuspendLayout();
			this.vRetractGroup21.SuspendLayout();
			this.vTabControl1.SuspendLayout();
			this.vTabReport.SuspendLayout();
			this.vGroupBoxNmoins1.SuspendLayout();
			this.vTabSJour.SuspendLayout();
			this.vGroupBox2.SuspendLayout();
			this.vTabMagasin.SuspendLayout();
			this.vGroupBox1.SuspendLayout();
			this.vTabDispatchMags.SuspendLayout();
			this.vTabVendeur.SuspendLayout();
			this.vEnJour.SuspendLayout();
			this.vGroupBox3.SuspendLayout();
			this.vTabControlObjectif.SuspendLayout();
			this.vTabObjectif.SuspendLayout();
			this.vTabGrapheMois.SuspendLayout();
			this.vTabGrapheAnnee.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vPanel1
			// 
			this.vPanel1.Controls.Add(this.vSeparator2);
			this.vPanel1.Controls.Add(this.vFermer);
			this.vPanel1.Controls.Add(this.vOk);
			this.vPanel1.Controls.Add(this.vCheckCn);
			this.vPanel1.Controls.Add(this.vCheckC);
			this.vPanel1.Controls.Add(this.vCheckOn);
			this.vPanel1.Controls.Add(this.vCheckO);
			this.vPanel1.Controls.Add(this.vCheckRelatif);
			this.vPanel1.Controls.Add(this.vTSemaine);
			this.vPanel1.Controls.Add(this.vCheckMJ);
			this.vPanel1.Controls.Add(this.vTrie);
			this.vPanel1.Controls.Add(this.vLabel3);
			this.vPanel1.Controls.Add(this.vCheckTout);
			this.vPanel1.Controls.Add(this.avVendeur);
			this.vPanel1.Controls.Add(this.avMagasin);
			this.vPanel1.Controls.Add(this.vTagLabel);
			this.vPanel1.Controls.Add(this.vMoinsMois);
			this.vPanel1.Controls.Add(this.vPlusMois);
			this.vPanel1.Controls.Add(this.avDate);
			this.vPanel1.Controls.Add(this.vLabel1);
			this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanel1.Size = new System.Drawing.Size(1000, 100);
			this.vPanel1.Name = "vPanel1";
			// 
			// vLabel1
			// 
			this.vLabel1.Text = "Date";
			this.vLabel1.Location = new System.Drawing.Point(10, 11);
			this.vLabel1.Size = new System.Drawing.Size(60, 20);
			this.vLabel1.Name = "vLabel1";
			// 
			// avDate
			// 
			this.avDate.Location = new System.Drawing.Point(75, 8);
			this.avDate.Size = new System.Drawing.Size(110, 22);
			this.avDate.Name = "avDate";
			this.avDate.DataChanged += new System.EventHandler(this.avDate_DataChanged);
			// 
			// vPlusMois
			// 
			this.vPlusMois.Text = "<";
			this.vPlusMois.Location = new System.Drawing.Point(190, 7);
			this.vPlusMois.Size = new System.Drawing.Size(30, 24);
			this.vPlusMois.Name = "vPlusMois";
			this.vPlusMois.Click += new System.EventHandler(this.vPlusMois_Click);
			// 
			// vMoinsMois
			// 
			this.vMoinsMois.Text = ">";
			this.vMoinsMois.Location = new System.Drawing.Point(222, 7);
			this.vMoinsMois.Size = new System.Drawing.Size(30, 24);
			this.vMoinsMois.Name = "vMoinsMois";
			this.vMoinsMois.Click += new System.EventHandler(this.vMoinsMois_Click);
			// 
			// vTagLabel
			// 
			this.vTagLabel.Location = new System.Drawing.Point(270, 11);
			this.vTagLabel.Size = new System.Drawing.Size(70, 20);
			this.vTagLabel.Name = "vTagLabel";
			// 
			// avMagasin
			// 
			this.avMagasin.Location = new System.Drawing.Point(345, 8);
			this.avMagasin.Size = new System.Drawing.Size(80, 22);
			this.avMagasin.Name = "avMagasin";
			this.avMagasin.DataChanged += new System.EventHandler(this.avMagasin_DataChanged);
			// 
			// avVendeur
			// 
			this.avVendeur.Location = new System.Drawing.Point(345, 8);
			this.avVendeur.Size = new System.Drawing.Size(80, 22);
			this.avVendeur.Name = "avVendeur";
			this.avVendeur.DataChanged += new System.EventHandler(this.avMagasin_DataChanged);
			// 
			// vCheckTout
			// 
			this.vCheckTout.Text = "Tous";
			this.vCheckTout.Location = new System.Drawing.Point(440, 9);
			this.vCheckTout.Size = new System.Drawing.Size(80, 22);
			this.vCheckTout.Name = "vCheckTout";
			this.vCheckTout.CheckedChanged += new System.EventHandler(this.vOptions_CheckedChanged);
			// 
			// vLabel3
			// 
			this.vLabel3.Text = "Tri rapide";
			this.vLabel3.Location = new System.Drawing.Point(10, 41);
			this.vLabel3.Size = new System.Drawing.Size(60, 20);
			this.vLabel3.Name = "vLabel3";
			// 
			// vTrie
			// 
			this.vTrie.Location = new System.Drawing.Point(75, 38);
			this.vTrie.Size = new System.Drawing.Size(420, 22);
			this.vTrie.Name = "vTrie";
			this.vTrie.DataChanged += new System.EventHandler(this.vTrie_DataChanged);
			// 
			// vCheckMJ
			// 
			this.vCheckMJ.Text = "Même jour N-1";
			this.vCheckMJ.Checked = true;
			this.vCheckMJ.Location = new System.Drawing.Point(10, 70);
			this.vCheckMJ.Size = new System.Drawing.Size(130, 22);
			this.vCheckMJ.Name = "vCheckMJ";
			this.vCheckMJ.CheckedChanged += new System.EventHandler(this.vOptions_CheckedChanged);
			// 
			// vTSemaine
			// 
			this.vTSemaine.Text = "Sous-totaux par semaine";
			this.vTSemaine.Checked = true;
			this.vTSemaine.Location = new System.Drawing.Point(145, 70);
			this.vTSemaine.Size = new System.Drawing.Size(180, 22);
			this.vTSemaine.Name = "vTSemaine";
			this.vTSemaine.CheckedChanged += new System.EventHandler(this.vOptions_CheckedChanged);
			// 
			// vCheckRelatif
			// 
			this.vCheckRelatif.Text = "Variation relative";
			this.vCheckRelatif.Location = new System.Drawing.Point(330, 70);
			this.vCheckRelatif.Size = new System.Drawing.Size(150, 22);
			this.vCheckRelatif.Name = "vCheckRelatif";
			this.vCheckRelatif.CheckedChanged += new System.EventHandler(this.vOptions_CheckedChanged);
			// 
			// vCheckO
			// 
			this.vCheckO.Text = "Objectifs";
			this.vCheckO.Checked = true;
			this.vCheckO.Location = new System.Drawing.Point(520, 40);
			this.vCheckO.Size = new System.Drawing.Size(100, 22);
			this.vCheckO.Name = "vCheckO";
			// 
			// vCheckOn
			// 
			this.vCheckOn.Text = "Objectifs N-1";
			this.vCheckOn.Checked = true;
			this.vCheckOn.Location = new System.Drawing.Point(625, 40);
			this.vCheckOn.Size = new System.Drawing.Size(110, 22);
			this.vCheckOn.Name = "vCheckOn";
			// 
			// vCheckC
			// 
			this.vCheckC.Text = "Cumulés";
			this.vCheckC.Checked = true;
			this.vCheckC.Location = new System.Drawing.Point(520, 70);
			this.vCheckC.Size = new System.Drawing.Size(100, 22);
			this.vCheckC.Name = "vCheckC";
			// 
			// vCheckCn
			// 
			this.vCheckCn.Text = "Cumulés N-1";
			this.vCheckCn.Checked = true;
			this.vCheckCn.Location = new System.Drawing.Point(625, 70);
			this.vCheckCn.Size = new System.Drawing.Size(110, 22);
			this.vCheckCn.Name = "vCheckCn";
			// 
			// vOk
			// 
			this.vOk.Text = "OK";
			this.vOk.Location = new System.Drawing.Point(880, 8);
			this.vOk.Size = new System.Drawing.Size(100, 26);
			this.vOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.vOk.Name = "vOk";
			this.vOk.Click += new System.EventHandler(this.vOk_Click);
			// 
			// vFermer
			// 
			this.vFermer.Text = "Fermer";
			this.vFermer.Location = new System.Drawing.Point(880, 40);
			this.vFermer.Size = new System.Drawing.Size(100, 26);
			this.vFermer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.vFermer.Name = "vFermer";
			this.vFermer.Click += new System.EventHandler(this.vFermer_Click);
			// 
			// vSeparator2
			// 
			this.vSeparator2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.vSeparator2.Name = "vSeparator2";
			// 
			// vSeparator1
			// 
			this.vSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vSeparator1.Name = "vSeparator1";
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Panel1.Controls.Add(this.vRetractGroup21);
			this.vSplitContainer1.Panel2.Controls.Add(this.vTabControlObjectif);
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.vSplitContainer1.SplitterDistance = 160;
			this.vSplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.vSplitContainer1.Name = "vSplitContainer1";
			// 
			// vRetractGroup21
			// 
			this.vRetractGroup21.vPanelContainer.Controls.Add(this.vTabControl1);
			this.vRetractGroup21.Title = "Outils";
			this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vRetractGroup21.CollapseSize = new System.Drawing.Size(1000, 24);
			this.vRetractGroup21.ExpandSize = new System.Drawing.Size(1000, 160);
			this.vRetractGroup21.Name = "vRetractGroup21";
			this.vRetractGroup21.Collapsed += new System.EventHandler(this.vRetractGroup21_Collapsed);
			this.vRetractGroup21.Expanded += new System.EventHandler(this.vRetractGroup21_Expanded);
			// 
			// vTabControl1
			// 
			this.vTabControl1.Controls.Add(this.vTabReport);
			this.vTabControl1.Controls.Add(this.vTabSJour);
			this.vTabControl1.Controls.Add(this.vTabMagasin);
			this.vTabControl1.Controls.Add(this.vTabDispatchMags);
			this.vTabControl1.Controls.Add(this.vTabVendeur);
			this.vTabControl1.Controls.Add(this.vEnJour);
			this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl1.Name = "vTabControl1";
			// 
			// vTabReport
			// 
			this.vTabReport.Controls.Add(this.vGroupBoxNmoins1);
			this.vTabReport.Text = "Report N-1";
			this.vTabReport.Name = "vTabReport";
			// 
			// vGroupBoxNmoins1
			// 
			this.vGroupBoxNmoins1.Controls.Add(this.vApReporter);
			this.vGroupBoxNmoins1.Controls.Add(this.vNmoins1);
			this.vGroupBoxNmoins1.Controls.Add(this.vRCa);
			this.vGroupBoxNmoins1.Controls.Add(this.vRObjectif);
			this.vGroupBoxNmoins1.Text = "Report de l'année N-1";
			this.vGroupBoxNmoins1.Location = new System.Drawing.Point(6, 6);
			this.vGroupBoxNmoins1.Size = new System.Drawing.Size(420, 90);
			this.vGroupBoxNmoins1.Name = "vGroupBoxNmoins1";
			// 
			// vRObjectif
			// 
			this.vRObjectif.Text = "Objectifs";
			this.vRObjectif.Checked = true;
			this.vRObjectif.Location = new System.Drawing.Point(10, 20);
			this.vRObjectif.Size = new System.Drawing.Size(120, 22);
			this.vRObjectif.Name = "vRObjectif";
			// 
			// vRCa
			// 
			this.vRCa.Text = "Chiffre d'affaires";
			this.vRCa.Location = new System.Drawing.Point(10, 45);
			this.vRCa.Size = new System.Drawing.Size(150, 22);
			this.vRCa.Name = "vRCa";
			// 
			// vNmoins1
			// 
			this.vNmoins1.Location = new System.Drawing.Point(170, 20);
			this.vNmoins1.Size = new System.Drawing.Size(80, 22);
			this.vNmoins1.Name = "vNmoins1";
			// 
			// vApReporter
			// 
			this.vApReporter.Text = "Reporter";
			this.vApReporter.Location = new System.Drawing.Point(300, 20);
			this.vApReporter.Size = new System.Drawing.Size(100, 26);
			this.vApReporter.Name = "vApReporter";
			// 
			// vTabSJour
			// 
			this.vTabSJour.Controls.Add(this.vGroupBox2);
			this.vTabSJour.Text = "Saisie par jour";
			this.vTabSJour.Name = "vTabSJour";
			// 
			// vGroupBox2
			// 
			this.vGroupBox2.Controls.Add(this.vApSJour);
			this.vGroupBox2.Controls.Add(this.avSelectDays1);
			this.vGroupBox2.Controls.Add(this.vSaisieJObjectif);
			this.vGroupBox2.Controls.Add(this.vLabel6);
			this.vGroupBox2.Text = "Objectif par jour";
			this.vGroupBox2.Location = new System.Drawing.Point(6, 6);
			this.vGroupBox2.Size = new System.Drawing.Size(520, 90);
			this.vGroupBox2.Name = "vGroupBox2";
			// 
			// vLabel6
			// 
			this.vLabel6.Text = "Objectif";
			this.vLabel6.Location = new System.Drawing.Point(10, 23);
			this.vLabel6.Size = new System.Drawing.Size(60, 20);
			this.vLabel6.Name = "vLabel6";
			// 
			// vSaisieJObjectif
			// 
			this.vSaisieJObjectif.Location = new System.Drawing.Point(75, 20);
			this.vSaisieJObjectif.Size = new System.Drawing.Size(100, 22);
			this.vSaisieJObjectif.Name = "vSaisieJObjectif";
			// 
			// avSelectDays1
			// 
			this.avSelectDays1.Location = new System.Drawing.Point(185, 15);
			this.avSelectDays1.Size = new System.Drawing.Size(200, 70);
			this.avSelectDays1.Name = "avSelectDays1";
			// 
			// vApSJour
			// 
			this.vApSJour.Text = "Appliquer";
			this.vApSJour.Location = new System.Drawing.Point(400, 20);
			this.vApSJour.Size = new System.Drawing.Size(100, 26);
			this.vApSJour.Name = "vApSJour";
			// 
			// vTabMagasin
			// 
			this.vTabMagasin.Controls.Add(this.vGroupBox1);
			this.vTabMagasin.Text = "Copie";
			this.vTabMagasin.Name = "vTabMagasin";
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Controls.Add(this.vDupliquation);
			this.vGroupBox1.Controls.Add(this.avMultiMag1);
			this.vGroupBox1.Controls.Add(this.fileobjectif);
			this.vGroupBox1.Controls.Add(this.vRAnnee_1);
			this.vGroupBox1.Controls.Add(this.vRSelection);
			this.vGroupBox1.Controls.Add(this.avRechFileObjCopie);
			this.vGroupBox1.Controls.Add(this.vLabel5);
			this.vGroupBox1.Controls.Add(this.avDateObjCopieMag);
			this.vGroupBox1.Controls.Add(this.vLabel4);
			this.vGroupBox1.Text = "Copie des objectifs";
			this.vGroupBox1.Location = new System.Drawing.Point(6, 6);
			this.vGroupBox1.Size = new System.Drawing.Size(700, 95);
			this.vGroupBox1.Name = "vGroupBox1";
			// 
			// vLabel4
			// 
			this.vLabel4.Text = "Date";
			this.vLabel4.Location = new System.Drawing.Point(10, 23);
			this.vLabel4.Size = new System.Drawing.Size(50, 20);
			this.vLabel4.Name = "vLabel4";
			// 
			// avDateObjCopieMag
			// 
			this.avDateObjCopieMag.Location = new System.Drawing.Point(65, 20);
			this.avDateObjCopieMag.Size = new System.Drawing.Size(110, 22);
			this.avDateObjCopieMag.Name = "avDateObjCopieMag";
			// 
			// vLabel5
			// 
			this.vLabel5.Location = new System.Drawing.Point(185, 23);
			this.vLabel5.Size = new System.Drawing.Size(110, 20);
			this.vLabel5.Name = "vLabel5";
			// 
			// avRechFileObjCopie
			// 
			this.avRechFileObjCopie.Location = new System.Drawing.Point(300, 20);
			this.avRechFileObjCopie.Size = new System.Drawing.Size(100, 22);
			this.avRechFileObjCopie.Name = "avRechFileObjCopie";
			// 
			// vRSelection
			// 
			this.vRSelection.Text = "Sélection";
			this.vRSelection.Checked = true;
			this.vRSelection.Location = new System.Drawing.Point(10, 55);
			this.vRSelection.Size = new System.Drawing.Size(100, 22);
			this.vRSelection.Name = "vRSelection";
			// 
			// vRAnnee_1
			// 
			this.vRAnnee_1.Text = "Année N-1";
			this.vRAnnee_1.Location = new System.Drawing.Point(115, 55);
			this.vRAnnee_1.Size = new System.Drawing.Size(100, 22);
			this.vRAnnee_1.Name = "vRAnnee_1";
			// 
			// fileobjectif
			// 
			this.fileobjectif.Location = new System.Drawing.Point(220, 55);
			this.fileobjectif.Size = new System.Drawing.Size(180, 22);
			this.fileobjectif.Name = "fileobjectif";
			// 
			// avMultiMag1
			// 
			this.avMultiMag1.Location = new System.Drawing.Point(410, 15);
			this.avMultiMag1.Size = new System.Drawing.Size(160, 70);
			this.avMultiMag1.Name = "avMultiMag1";
			// 
			// vDupliquation
			// 
			this.vDupliquation.Text = "Dupliquer";
			this.vDupliquation.Location = new System.Drawing.Point(585, 20);
			this.vDupliquation.Size = new System.Drawing.Size(100, 26);
			this.vDupliquation.Name = "vDupliquation";
			// 
			// vTabDispatchMags
			// 
			this.vTabDispatchMags.Controls.Add(this.vButtonVentilObj);
			this.vTabDispatchMags.Controls.Add(this.avMultiVendeurs1);
			this.vTabDispatchMags.Controls.Add(this.vLabel15);
			this.vTabDispatchMags.Controls.Add(this.vVentilObjPerc);
			this.vTabDispatchMags.Controls.Add(this.vLabel14);
			this.vTabDispatchMags.Text = "Ventilation";
			this.vTabDispatchMags.Name = "vTabDispatchMags";
			// 
			// vLabel14
			// 
			this.vLabel14.Text = "Pourcentage";
			this.vLabel14.Location = new System.Drawing.Point(10, 13);
			this.vLabel14.Size = new System.Drawing.Size(80, 20);
			this.vLabel14.Name = "vLabel14";
			// 
			// vVentilObjPerc
			// 
			this.vVentilObjPerc.Location = new System.Drawing.Point(95, 10);
			this.vVentilObjPerc.Size = new System.Drawing.Size(80, 22);
			this.vVentilObjPerc.Name = "vVentilObjPerc";
			// 
			// vLabel15
			// 
			this.vLabel15.Text = "Vendeurs";
			this.vLabel15.Location = new System.Drawing.Point(190, 13);
			this.vLabel15.Size = new System.Drawing.Size(70, 20);
			this.vLabel15.Name = "vLabel15";
			// 
			// avMultiVendeurs1
			// 
			this.avMultiVendeurs1.Location = new System.Drawing.Point(265, 6);
			this.avMultiVendeurs1.Size = new System.Drawing.Size(180, 80);
			this.avMultiVendeurs1.Name = "avMultiVendeurs1";
			// 
			// vButtonVentilObj
			// 
			this.vButtonVentilObj.Text = "Ventiler";
			this.vButtonVentilObj.Location = new System.Drawing.Point(460, 10);
			this.vButtonVentilObj.Size = new System.Drawing.Size(100, 26);
			this.vButtonVentilObj.Name = "vButtonVentilObj";
			// 
			// vTabVendeur
			// 
			this.vTabVendeur.Controls.Add(this.vButtonDVendeur);
			this.vTabVendeur.Controls.Add(this.avMultiVd1);
			this.vTabVendeur.Controls.Add(this.vLabel16);
			this.vTabVendeur.Text = "Vendeurs";
			this.vTabVendeur.Name = "vTabVendeur";
			// 
			// vLabel16
			// 
			this.vLabel16.Text = "Vendeurs";
			this.vLabel16.Location = new System.Drawing.Point(10, 13);
			this.vLabel16.Size = new System.Drawing.Size(70, 20);
			this.vLabel16.Name = "vLabel16";
			// 
			// avMultiVd1
			// 
			this.avMultiVd1.Location = new System.Drawing.Point(85, 6);
			this.avMultiVd1.Size = new System.Drawing.Size(180, 80);
			this.avMultiVd1.Name = "avMultiVd1";
			// 
			// vButtonDVendeur
			// 
			this.vButtonDVendeur.Text = "Dupliquer";
			this.vButtonDVendeur.Location = new System.Drawing.Point(280, 10);
			this.vButtonDVendeur.Size = new System.Drawing.Size(100, 26);
			this.vButtonDVendeur.Name = "vButtonDVendeur";
			// 
			// vEnJour
			// 
			this.vEnJour.Controls.Add(this.vGroupBox3);
			this.vEnJour.Text = "Répartition par jour";
			this.vEnJour.Name = "vEnJour";
			// 
			// vGroupBox3
			// 
			this.vGroupBox3.Controls.Add(this.vAppJour);
			this.vGroupBox3.Controls.Add(this.vTotalp100);
			this.vGroupBox3.Controls.Add(this.vDimanche);
			this.vGroupBox3.Controls.Add(this.label7);
			this.vGroupBox3.Controls.Add(this.vSamedi);
			this.vGroupBox3.Controls.Add(this.label6);
			this.vGroupBox3.Controls.Add(this.vVendredi);
			this.vGroupBox3.Controls.Add(this.label5);
			this.vGroupBox3.Controls.Add(this.vJeudi);
			this.vGroupBox3.Controls.Add(this.label4);
			this.vGroupBox3.Controls.Add(this.vMercredi);
			this.vGroupBox3.Controls.Add(this.label3);
			this.vGroupBox3.Controls.Add(this.vMardi);
			this.vGroupBox3.Controls.Add(this.label2);
			this.vGroupBox3.Controls.Add(this.vLundi);
			this.vGroupBox3.Controls.Add(this.label1);
			this.vGroupBox3.Controls.Add(this.vMontantEnJour);
			this.vGroupBox3.Controls.Add(this.label8);
			this.vGroupBox3.Controls.Add(this.vEnFJAnn);
			this.vGroupBox3.Controls.Add(this.vEnFJMontant);
			this.vGroupBox3.Text = "Répartition de la semaine";
			this.vGroupBox3.Location = new System.Drawing.Point(6, 6);
			this.vGroupBox3.Size = new System.Drawing.Size(900, 95);
			this.vGroupBox3.Name = "vGroupBox3";
			// 
			// vEnFJMontant
			// 
			this.vEnFJMontant.Text = "Montant";
			this.vEnFJMontant.Checked = true;
			this.vEnFJMontant.Location = new System.Drawing.Point(10, 20);
			this.vEnFJMontant.Size = new System.Drawing.Size(90, 22);
			this.vEnFJMontant.Name = "vEnFJMontant";
			// 
			// vEnFJAnn
			// 
			this.vEnFJAnn.Text = "Selon N-1";
			this.vEnFJAnn.Location = new System.Drawing.Point(10, 45);
			this.vEnFJAnn.Size = new System.Drawing.Size(90, 22);
			this.vEnFJAnn.Name = "vEnFJAnn";
			// 
			// label8
			// 
			this.label8.Text = "Montant";
			this.label8.Location = new System.Drawing.Point(105, 23);
			this.label8.Size = new System.Drawing.Size(60, 20);
			this.label8.Name = "label8";
			// 
			// vMontantEnJour
			// 
			this.vMontantEnJour.Location = new System.Drawing.Point(165, 20);
			this.vMontantEnJour.Size = new System.Drawing.Size(90, 22);
			this.vMontantEnJour.Name = "vMontantEnJour";
			// 
			// label1
			// 
			this.label1.Text = "Lundi";
			this.label1.Location = new System.Drawing.Point(265, 18);
			this.label1.Size = new System.Drawing.Size(70, 18);
			this.label1.Name = "label1";
			// 
			// vLundi
			// 
			this.vLundi.Location = new System.Drawing.Point(265, 40);
			this.vLundi.Size = new System.Drawing.Size(70, 22);
			this.vLundi.Name = "vLundi";
			// 
			// label2
			// 
			this.label2.Text = "Mardi";
			this.label2.Location = new System.Drawing.Point(340, 18);
			this.label2.Size = new System.Drawing.Size(70, 18);
			this.label2.Name = "label2";
			// 
			// vMardi
			// 
			this.vMardi.Location = new System.Drawing.Point(340, 40);
			this.vMardi.Size = new System.Drawing.Size(70, 22);
			this.vMardi.Name = "vMardi";
			// 
			// label3
			// 
			this.label3.Text = "Mercredi";
			this.label3.Location = new System.Drawing.Point(415, 18);
			this.label3.Size = new System.Drawing.Size(70, 18);
			this.label3.Name = "label3";
			// 
			// vMercredi
			// 
			this.vMercredi.Location = new System.Drawing.Point(415, 40);
			this.vMercredi.Size = new System.Drawing.Size(70, 22);
			this.vMercredi.Name = "vMercredi";
			// 
			// label4
			// 
			this.label4.Text = "Jeudi";
			this.label4.Location = new System.Drawing.Point(490, 18);
			this.label4.Size = new System.Drawing.Size(70, 18);
			this.label4.Name = "label4";
			// 
			// vJeudi
			// 
			this.vJeudi.Location = new System.Drawing.Point(490, 40);
			this.vJeudi.Size = new System.Drawing.Size(70, 22);
			this.vJeudi.Name = "vJeudi";
			// 
			// label5
			// 
			this.label5.Text = "Vendredi";
			this.label5.Location = new System.Drawing.Point(565, 18);
			this.label5.Size = new System.Drawing.Size(70, 18);
			this.label5.Name = "label5";
			// 
			// vVendredi
			// 
			this.vVendredi.Location = new System.Drawing.Point(565, 40);
			this.vVendredi.Size = new System.Drawing.Size(70, 22);
			this.vVendredi.Name = "vVendredi";
			// 
			// label6
			// 
			this.label6.Text = "Samedi";
			this.label6.Location = new System.Drawing.Point(640, 18);
			this.label6.Size = new System.Drawing.Size(70, 18);
			this.label6.Name = "label6";
			// 
			// vSamedi
			// 
			this.vSamedi.Location = new System.Drawing.Point(640, 40);
			this.vSamedi.Size = new System.Drawing.Size(70, 22);
			this.vSamedi.Name = "vSamedi";
			// 
			// label7
			// 
			this.label7.Text = "Dimanche";
			this.label7.Location = new System.Drawing.Point(715, 18);
			this.label7.Size = new System.Drawing.Size(70, 18);
			this.label7.Name = "label7";
			// 
			// vDimanche
			// 
			this.vDimanche.Location = new System.Drawing.Point(715, 40);
			this.vDimanche.Size = new System.Drawing.Size(70, 22);
			this.vDimanche.Name = "vDimanche";
			// 
			// vTotalp100
			// 
			this.vTotalp100.Text = "100 %";
			this.vTotalp100.Location = new System.Drawing.Point(790, 43);
			this.vTotalp100.Size = new System.Drawing.Size(60, 20);
			this.vTotalp100.Name = "vTotalp100";
			// 
			// vAppJour
			// 
			this.vAppJour.Text = "Appliquer";
			this.vAppJour.Location = new System.Drawing.Point(855, 38);
			this.vAppJour.Size = new System.Drawing.Size(90, 26);
			this.vAppJour.Name = "vAppJour";
			// 
			// vTabControlObjectif
			// 
			this.vTabControlObjectif.Controls.Add(this.vTabObjectif);
			this.vTabControlObjectif.Controls.Add(this.vTabGrapheMois);
			this.vTabControlObjectif.Controls.Add(this.vTabGrapheAnnee);
			this.vTabControlObjectif.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControlObjectif.Name = "vTabControlObjectif";
			// 
			// vTabObjectif
			// 
			this.vTabObjectif.Controls.Add(this.listeObjectif1);
			this.vTabObjectif.Text = "Objectifs";
			this.vTabObjectif.Name = "vTabObjectif";
			// 
			// listeObjectif1
			// 
			this.listeObjectif1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.bJour,
			this.bObjectif,
			this.bRealiser,
			this.bVariation,
			this.bJour2,
			this.bObjectifAnn_1,
			this.bRealiserAnn_1,
			this.bVariationAnn_1,
			this.bVariationAAnn_1,
			this.bJourC,
			this.bObjectifC,
			this.bRealiserC,
			this.bVariationC,
			this.bJour2C,
			this.bObjectifAnn_1C,
			this.bRealiserAnn_1C,
			this.bVariationAnn_1C,
			this.bVariationAAnn_1C,
			this.bColumnHeader1});
			this.listeObjectif1.StyleCase.Add(this.bStyle1);
			this.listeObjectif1.StyleCase.Add(this.bStyle2);
			this.listeObjectif1.StyleCase.Add(this.bSamedi);
			this.listeObjectif1.StyleCase.Add(this.bStyle1);
			this.listeObjectif1.StyleCase.Add(this.bSeparateur);
			this.listeObjectif1.StyleCase.Add(this.bStyle2);
			this.listeObjectif1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listeObjectif1.Name = "listeObjectif1";
			// 
			// vTabGrapheMois
			// 
			this.vTabGrapheMois.Controls.Add(this.statistiqueMois);
			this.vTabGrapheMois.Text = "Graphe du mois";
			this.vTabGrapheMois.Name = "vTabGrapheMois";
			// 
			// statistiqueMois
			// 
			this.statistiqueMois.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statistiqueMois.Name = "statistiqueMois";
			// 
			// vTabGrapheAnnee
			// 
			this.vTabGrapheAnnee.Controls.Add(this.statistiqueAnnee);
			this.vTabGrapheAnnee.Text = "Graphe de l'année";
			this.vTabGrapheAnnee.Name = "vTabGrapheAnnee";
			// 
			// statistiqueAnnee
			// 
			this.statistiqueAnnee.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statistiqueAnnee.Name = "statistiqueAnnee";
			// 
			// bJour
			// 
			this.bJour.Text = "Jour";
			this.bJour.Width = 90;
			// 
			// bObjectif
			// 
			this.bObjectif.Text = "Objectif";
			this.bObjectif.Width = 95;
			this.bObjectif.ColonneEdit = true;
			this.bObjectif.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bRealiser
			// 
			this.bRealiser.Text = "Réalisé";
			this.bRealiser.Width = 95;
			this.bRealiser.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bVariation
			// 
			this.bVariation.Text = "Variation";
			this.bVariation.Width = 70;
			this.bVariation.Format = "P1";
			this.bVariation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bJour2
			// 
			this.bJour2.Text = "Jour N-1";
			this.bJour2.Width = 90;
			// 
			// bObjectifAnn_1
			// 
			this.bObjectifAnn_1.Text = "Objectif N-1";
			this.bObjectifAnn_1.Width = 95;
			this.bObjectifAnn_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bRealiserAnn_1
			// 
			this.bRealiserAnn_1.Text = "Réalisé N-1";
			this.bRealiserAnn_1.Width = 95;
			this.bRealiserAnn_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bVariationAnn_1
			// 
			this.bVariationAnn_1.Text = "Variation N-1";
			this.bVariationAnn_1.Width = 80;
			this.bVariationAnn_1.Format = "P1";
			this.bVariationAnn_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bVariationAAnn_1
			// 
			this.bVariationAAnn_1.Text = "Réalisé / N-1";
			this.bVariationAAnn_1.Width = 80;
			this.bVariationAAnn_1.Format = "P1";
			this.bVariationAAnn_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bJourC
			// 
			this.bJourC.Text = "Jour";
			this.bJourC.Width = 90;
			// 
			// bObjectifC
			// 
			this.bObjectifC.Text = "Objectif cumulé";
			this.bObjectifC.Width = 105;
			this.bObjectifC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bRealiserC
			// 
			this.bRealiserC.Text = "Réalisé cumulé";
			this.bRealiserC.Width = 105;
			this.bRealiserC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bVariationC
			// 
			this.bVariationC.Text = "Variation cumulée";
			this.bVariationC.Width = 80;
			this.bVariationC.Format = "P1";
			this.bVariationC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bJour2C
			// 
			this.bJour2C.Text = "Jour N-1";
			this.bJour2C.Width = 90;
			// 
			// bObjectifAnn_1C
			// 
			this.bObjectifAnn_1C.Text = "Objectif cumulé N-1";
			this.bObjectifAnn_1C.Width = 115;
			this.bObjectifAnn_1C.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bRealiserAnn_1C
			// 
			this.bRealiserAnn_1C.Text = "Réalisé cumulé N-1";
			this.bRealiserAnn_1C.Width = 115;
			this.bRealiserAnn_1C.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bVariationAnn_1C
			// 
			this.bVariationAnn_1C.Text = "Variation cumulée N-1";
			this.bVariationAnn_1C.Width = 80;
			this.bVariationAnn_1C.Format = "P1";
			this.bVariationAnn_1C.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bVariationAAnn_1C
			// 
			this.bVariationAAnn_1C.Text = "Réalisé cumulé / N-1";
			this.bVariationAAnn_1C.Width = 80;
			this.bVariationAAnn_1C.Format = "P1";
			this.bVariationAAnn_1C.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.Text = "";
			this.bColumnHeader1.Width = 10;
			// 
			// bSamedi
			// 
			this.bSamedi.ForeColor = System.Drawing.Color.DarkBlue;
			this.bSamedi.BackColor = System.Drawing.Color.AliceBlue;
			// 
			// bStyle1
			// 
			this.bStyle1.ForeColor = System.Drawing.Color.Black;
			this.bStyle1.BackColor = System.Drawing.Color.White;
			// 
			// bSeparateur
			// 
			this.bSeparateur.ForeColor = System.Drawing.Color.Black;
			this.bSeparateur.BackColor = System.Drawing.Color.Gainsboro;
			this.bSeparateur.Font = new System.Drawing.Font("DejaVu Sans", 8.25F, System.Drawing.FontStyle.Bold);
			// 
			// bStyle2
			// 
			this.bStyle2.ForeColor = System.Drawing.Color.Black;
			this.bStyle2.BackColor = System.Drawing.Color.Gainsboro;
			this.bStyle2.Font = new System.Drawing.Font("DejaVu Sans", 8.25F, System.Drawing.FontStyle.Bold);
			// 
			// SaisieObjectifs
			// 
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.vSplitContainer1);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.vPanel1);
			this.Name = "SaisieObjectifs";
			this.Load += new System.EventHandler(this.SaisieObjectifs_Load);
			this.vPanel1.ResumeLayout(false);
			this.vRetractGroup21.ResumeLayout(false);
			this.vTabControl1.ResumeLayout(false);
			this.vTabReport.ResumeLayout(false);
			this.vGroupBoxNmoins1.ResumeLayout(false);
			this.vTabSJour.ResumeLayout(false);
			this.vGroupBox2.ResumeLayout(false);
			this.vTabMagasin.ResumeLayout(false);
			this.vGroupBox1.ResumeLayout(false);
			this.vTabDispatchMags.ResumeLayout(false);
			this.vTabVendeur.ResumeLayout(false);
			this.vEnJour.ResumeLayout(false);
			this.vGroupBox3.ResumeLayout(false);
			this.vTabControlObjectif.ResumeLayout(false);
			this.vTabObjectif.ResumeLayout(false);
			this.vTabGrapheMois.ResumeLayout(false);
			this.vTabGrapheAnnee.ResumeLayout(false);
			this.vSplitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
