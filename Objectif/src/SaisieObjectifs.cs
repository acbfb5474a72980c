/*
 * Lets the user view and enter daily sales objectives for one store or seller, set day by day
 * beside the matching day a year earlier, with running cumulative columns, ratio columns and
 * optional weekly subtotal rows. LoadObjectifs reads objective rows in a background task into two
 * ManageObjectifs stores, settles the entity and the date, and hands a combined group to the list.
 * The list then calls the row callback wired in the constructor once per date; it reads both
 * stores, feeds the eight decimal running totals and may add a weekly subtotal row.
 * SousTotalSemaine and the load completion also reset those totals. Changing the store or the date
 * calls Sauvegarde, which writes the pending changes of both stores in the background, and the cpt
 * counter stops the date handler from running while a load or another date change is in progress.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using InfosReaders;
using RepCommon;
using System.Globalization;
using LoadResources;
using Listes;
using RepGestionBase;
using VegaControl;
using AvControl;
using GraphStat;
using System.ComponentModel;
using TemplateObjet;
using TemplateObjet.API;
using static TemplateObjet.API.FormatDate;
using AvTextBox;
using AvForm;
using Objectif.Object;
using IOLicence;
using LienSGBDM;
using PlugIns;

namespace Objectif
{
	public partial class SaisieObjectifs : VForm
	{
		#region Champs
		bool _Action = false;
		/// <summary>
		/// Re-entry counter: the load completion and avDate_DataChanged raise it while they work,
		/// and avDate_DataChanged returns at once whenever it is above zero.
		/// </summary>
		int cpt = 0;
		/// <summary>
		/// Key of the entity whose objectives are shown; the row callback does nothing while it is
		/// null or empty.
		/// </summary>
		protected string _NoEntite = "";
		/// <summary>
		/// Objectives of the shown period, rebuilt by each LoadObjectifs; _AN1Objectifs below is
		/// filled the same way and is read at the year-earlier dates.
		/// </summary>
		protected ManageObjectifs _CurrentObjectifs;
		protected ManageObjectifs _AN1Objectifs;
		private JourBase _JoursOuverture = JourBase.Aucun6;
		#endregion

		#region Membres privés
		protected string _SymboleMonetaire = "";

        /// <summary>
        /// Running totals since the list last invoked Action; they feed the cumulative "C" columns,
        /// so three days with objectives 100, 200 and 150 show cumulative objectives of 100, 300
        /// and 450.
        /// </summary>
        decimal _TotalCumulObjToDoA = 0;
        decimal _TotalCumulObjToDoA1 = 0;
        decimal _TotalCumulObjDoneA = 0;
        decimal _TotalCumulObjDoneA1 = 0;

        /// <summary>
        /// Weekly totals, fed alongside the running totals. SousTotalSemaine empties them when it
        /// writes a subtotal row, and the load completion also empties them.
        /// </summary>
        decimal _TotalCumulSemObjToDoA = 0;
        decimal _TotalCumulSemObjToDoA1 = 0;
        decimal _TotalCumulSemObjDoneA = 0;
        decimal _TotalCumulSemObjDoneA1 = 0;

        /// <summary>
        /// Four column orders, one for each TrieRapide value. Each list holds the same 18 headers,
        /// and vTrie_DataChanged assigns their display positions in list order.
        /// </summary>
        List<BColumnHeader>[] _Buffer = new List<BColumnHeader>[4];

		/// <summary>
		/// Bounds that avDate_DataChanged clamps the chosen date to; dateFiltre narrows them from
		/// the profile's date filters, and they stay at the extreme values when no filter is
		/// active.
		/// </summary>
		private DateTime _DateRefm = DateTime.MinValue;
		private DateTime _DateRefp = DateTime.MaxValue;

		#endregion

		#region Contrôles
		private System.ComponentModel.IContainer components;
		private VegaControl.Templates.VButtonTemplate vFermer;
		private VegaControl.Templates.VButtonTemplate vOk;
		private VSeparator vSeparator1;
		private VSeparator vSeparator2;
		private VLabel vLabel1;
		private BColumnHeader bJour;
		private BColumnHeader bObjectif;
		private BColumnHeader bRealiser;
		private BColumnHeader bVariation;
		private BColumnHeader bJour2;
		private BColumnHeader bObjectifAnn_1;
		private BColumnHeader bRealiserAnn_1;
		private BColumnHeader bVariationAnn_1;
		private BColumnHeader bVariationAAnn_1;
		private BColumnHeader bColumnHeader1;
		private BColumnHeader bJourC;
		private BColumnHeader bObjectifC;
		private BColumnHeader bRealiserC;
		private BColumnHeader bVariationC;
		private BColumnHeader bJour2C;
		private BColumnHeader bObjectifAnn_1C;
		private BColumnHeader bRealiserAnn_1C;
		private BColumnHeader bVariationAnn_1C;
		private BColumnHeader bVariationAAnn_1C;
		private VButton vPlusMois;
		private VButton vMoinsMois;
		private VPanel vPanel1;
		private BStyle bSamedi;
		private BStyle bSeparateur;
		private AvComboBoxEnum vTrie;
		private VRetractGroup2 vRetractGroup21;
		private VGroupBox vGroupBoxNmoins1;
		private VLabel vLabel3;
		private VRadioButton vRObjectif;
		private VRadioButton vRCa;
		private AvTextBox.AvSelectDays avSelectDays1;
		private VGroupBox vGroupBox1;
		private AvForm.AvDate avDateObjCopieMag;
		private VLabel vLabel5;
		private VLabel vLabel4;
		private AvTextBox.AvRechFile avRechFileObjCopie;
		private VRadioButton vRSelection;
		private VRadioButton vRAnnee_1;
		private VSplitContainer vSplitContainer1;
		private VTabControl vTabControl1;
		private VTabPage vTabReport;
		private VTabPage vTabSJour;
		private VGroupBox vGroupBox2;
		private VLabel vLabel6;
		private VegaControl.Templates.VButtonTemplate vApReporter;
		private VegaControl.Templates.VButtonTemplate vApSJour;
		private LienSGBDM.UIs.FileSchema fileobjectif;
		private LienSGBDM.UIs.SchemaNumericUpDown vSaisieJObjectif;
		private VNumericUpDown vNmoins1;
		private VTabPage vTabMagasin;
		private VegaControl.Templates.VButtonTemplate vDupliquation;
		private AvControl.AvMultiMag avMultiMag1;
		private VLabel vTagLabel;
		private VTabControl vTabControlObjectif;
		private VTabPage vTabObjectif;
		private VTabPage vTabGrapheMois;
		private VTabPage vTabGrapheAnnee;
		private VCheckBox vCheckCn;
		private VCheckBox vCheckC;
		private VCheckBox vCheckOn;
		private VCheckBox vCheckO;
		private VCheckBox vCheckRelatif;
		private VCheckBox vCheckMJ;
		protected AvTextBox.AvMagasin avMagasin;
		protected AvTextBox.AvVendeur avVendeur;
		protected AvForm.AvDate avDate;
		protected NewListeObjectif listeObjectif1;
		private VTabPage vTabDispatchMags;
		private VNumericUpDown vVentilObjPerc;
		private VLabel vLabel14;
		private VLabel vLabel15;
		private VegaControl.Templates.VButtonTemplate vButtonVentilObj;
		private AvControl.AvMultiVendeurs avMultiVendeurs1;
		private VLabel vLabel16;
		private GraphStat.Statistique statistiqueMois;
		private GraphStat.Statistique statistiqueAnnee;
		private VCheckBox vCheckTout;
		private VTabPage vTabVendeur;
		private VegaControl.Templates.VButtonTemplate vButtonDVendeur;
		private AvControl.AvMultiVendeurs avMultiVd1;
		private VCheckBox vTSemaine;
		private BStyle bStyle1;
		private BStyle bStyle2;
		private VTabPage vEnJour;
		private VGroupBox vGroupBox3;
		private VRadioButton vEnFJMontant;
		private VRadioButton vEnFJAnn;
		private VLabel label6;
		private VLabel label5;
		private VLabel label4;
		private VLabel label3;
		private VLabel label2;
		private LienSGBDM.UIs.SchemaNumericUpDown vMontantEnJour;
		private VNumericUpDown vDimanche;
		private VNumericUpDown vSamedi;
		private VNumericUpDown vVendredi;
		private VNumericUpDown vJeudi;
		private VNumericUpDown vMercredi;
		private VLabel label1;
		private VNumericUpDown vMardi;
		private VNumericUpDown vLundi;
		private VLabel label8;
		private VLabel label7;
		private VegaControl.Templates.VButtonTemplate vAppJour;
		private VLabel vTotalp100;
		#endregion

		#region Constructeur
		public SaisieObjectifs()
		{
			InitializeComponent();

			// Order 0: daily current-year columns, then daily year-earlier columns, then the
			// cumulative columns in the same sequence.
			_Buffer[0] = new List<BColumnHeader>();
			_Buffer[0].Add(this.bJour);
			_Buffer[0].Add(this.bObjectif);
			_Buffer[0].Add(this.bRealiser);
			_Buffer[0].Add(this.bVariation);
			_Buffer[0].Add(this.bJour2);
			_Buffer[0].Add(this.bObjectifAnn_1);
			_Buffer[0].Add(this.bRealiserAnn_1);
			_Buffer[0].Add(this.bVariationAnn_1);
			_Buffer[0].Add(this.bVariationAAnn_1);

			_Buffer[0].Add(this.bJourC);
			_Buffer[0].Add(this.bObjectifC);
			_Buffer[0].Add(this.bRealiserC);
			_Buffer[0].Add(this.bVariationC);
			_Buffer[0].Add(this.bJour2C);
			_Buffer[0].Add(this.bObjectifAnn_1C);
			_Buffer[0].Add(this.bRealiserAnn_1C);
			_Buffer[0].Add(this.bVariationAnn_1C);
			_Buffer[0].Add(this.bVariationAAnn_1C);

			// Order 1: each year's daily block is followed by its cumulative block, and both
			// year-against-year ratio columns come last.
			_Buffer[1] = new List<BColumnHeader>();
			_Buffer[1].Add(this.bJour);
			_Buffer[1].Add(this.bObjectif);
			_Buffer[1].Add(this.bRealiser);
			_Buffer[1].Add(this.bVariation);
			_Buffer[1].Add(this.bJourC);
			_Buffer[1].Add(this.bObjectifC);
			_Buffer[1].Add(this.bRealiserC);
			_Buffer[1].Add(this.bVariationC);
			_Buffer[1].Add(this.bJour2);
			_Buffer[1].Add(this.bObjectifAnn_1);
			_Buffer[1].Add(this.bRealiserAnn_1);
			_Buffer[1].Add(this.bVariationAnn_1);
			_Buffer[1].Add(this.bJour2C);
			_Buffer[1].Add(this.bObjectifAnn_1C);
			_Buffer[1].Add(this.bRealiserAnn_1C);
			_Buffer[1].Add(this.bVariationAnn_1C);

            _Buffer[1].Add(this.bVariationAAnn_1);
            _Buffer[1].Add(this.bVariationAAnn_1C);
        
			// Order 2: the cumulative block comes before the daily block.
			_Buffer[2] = new List<BColumnHeader>();
			_Buffer[2].Add(this.bJourC);
			_Buffer[2].Add(this.bObjectifC);
			_Buffer[2].Add(this.bRealiserC);
			_Buffer[2].Add(this.bVariationC);
			_Buffer[2].Add(this.bJour2C);
			_Buffer[2].Add(this.bObjectifAnn_1C);
			_Buffer[2].Add(this.bRealiserAnn_1C);
			_Buffer[2].Add(this.bVariationAnn_1C);
			_Buffer[2].Add(this.bVariationAAnn_1C);
		

			_Buffer[2].Add(this.bJour);
			_Buffer[2].Add(this.bObjectif);
			_Buffer[2].Add(this.bRealiser);
			_Buffer[2].Add(this.bVariation);
			_Buffer[2].Add(this.bJour2);
			_Buffer[2].Add(this.bObjectifAnn_1);
			_Buffer[2].Add(this.bRealiserAnn_1);
			_Buffer[2].Add(this.bVariationAnn_1);
			_Buffer[2].Add(this.bVariationAAnn_1);

			// Order 3: within each year the cumulative columns come before the daily ones, and the
			// two ratio columns come last, cumulative first.
			_Buffer[3] = new List<BColumnHeader>();
			_Buffer[3].Add(this.bJourC);
			_Buffer[3].Add(this.bObjectifC);
			_Buffer[3].Add(this.bRealiserC);
			_Buffer[3].Add(this.bVariationC);
			_Buffer[3].Add(this.bJour);
			_Buffer[3].Add(this.bObjectif);
			_Buffer[3].Add(this.bRealiser);
			_Buffer[3].Add(this.bVariation);
			_Buffer[3].Add(this.bJour2C);
			_Buffer[3].Add(this.bObjectifAnn_1C);
			_Buffer[3].Add(this.bRealiserAnn_1C);
			_Buffer[3].Add(this.bVariationAnn_1C);
			_Buffer[3].Add(this.bJour2);
			_Buffer[3].Add(this.bObjectifAnn_1);
			_Buffer[3].Add(this.bRealiserAnn_1);
			_Buffer[3].Add(this.bVariationAnn_1);

			_Buffer[3].Add(this.bVariationAAnn_1C);
			_Buffer[3].Add(this.bVariationAAnn_1);
			#region Valeurs
			// Clears every running and weekly total when the list invokes Action, so cumulative
			// values start again from zero.
			listeObjectif1.Action = (List) =>
			{
				_TotalCumulSemObjToDoA = 0;
				_TotalCumulSemObjToDoA1 = 0;
				_TotalCumulSemObjDoneA = 0;
				_TotalCumulSemObjDoneA1 = 0;
				_TotalCumulObjToDoA = 0;
				_TotalCumulObjToDoA1 = 0;
				_TotalCumulObjDoneA = 0;
				_TotalCumulObjDoneA1 = 0;
			};

			// Fills one row per date. The day columns get the date and its year-earlier
			// counterpart, the amount cells get a value with the currency symbol, and the
			// cumulative cells get the running totals after this date's amounts have been added.
			listeObjectif1.AppelLigneParLigneArbre += (BrowseMem, Liste, date, Ligne, ItemsTrie) =>
			{
				if ((_NoEntite == null) || (_NoEntite == "")) return;

				// Both stores must be loaded: before the first LoadObjectifs finishes they are
				// null and no row is filled.
				if ((_CurrentObjectifs == null) || (_AN1Objectifs == null)) return;

				if (Liste.Count == 0)
				{
					return;
				}

				DateTime dateA1;

				// With the same-weekday option, the counterpart is the matching day of the
				// previous year given by MemeJourAnn_1; otherwise it is the same calendar date one
				// year back.
				if (vCheckMJ.Checked)
                {
					dateA1 = date.MemeJourAnn_1();
				}
				else 
                {
					dateA1 = date.AddYears(-1);
				}

				Ligne.data[bJour.Index].donnee = new object[] { date };
				Ligne.data[bJourC.Index].donnee = new object[] { date };

				Ligne.data[bJour2.Index].donnee = new object[] { dateA1 };
				Ligne.data[bJour2C.Index].donnee = new object[] { dateA1 };

				decimal objectifToDo = 0;
				decimal objectifDone = 0;
				decimal objectifA1ToDo = 0;
				decimal objectifA1Done = 0;
                // With "all" unchecked, only the current entity's values are read. With it
                // checked, the amounts of every group in each store are summed for the date.
                if (!vCheckTout.Checked)
                {
					objectifToDo = _CurrentObjectifs[_NoEntite, date].ObjectifToDo;
					objectifDone = _CurrentObjectifs[_NoEntite, date].ObjectifDone;
					objectifA1ToDo = _AN1Objectifs[_NoEntite, dateA1].ObjectifToDo;
					objectifA1Done = _AN1Objectifs[_NoEntite, dateA1].ObjectifDone;
				}
                else
                {

					foreach (ManageObjectifsGroup mobj in _CurrentObjectifs)
                    {
						objectifToDo += mobj[date].ObjectifToDo;
						objectifDone += mobj[date].ObjectifDone;
					}
					foreach (ManageObjectifsGroup mobj in _AN1Objectifs)
					{
						objectifA1ToDo += mobj[dateA1].ObjectifToDo;
						objectifA1Done += mobj[dateA1].ObjectifDone;
					}
				}
				Ligne.data[bObjectif.Index].donnee = new object[] { objectifToDo, _SymboleMonetaire };
				Ligne.data[bRealiser.Index].donnee = new object[] { objectifDone, _SymboleMonetaire };
				Ligne.data[bObjectifAnn_1.Index].donnee = new object[] { objectifA1ToDo, _SymboleMonetaire };
				Ligne.data[bRealiserAnn_1.Index].donnee = new object[] { objectifA1Done, _SymboleMonetaire };

                _TotalCumulObjToDoA += objectifToDo;
                _TotalCumulObjToDoA1 += objectifA1ToDo;
                _TotalCumulObjDoneA += objectifDone;
                _TotalCumulObjDoneA1 += objectifA1Done;

                _TotalCumulSemObjToDoA += objectifToDo;
                _TotalCumulSemObjToDoA1 += objectifA1ToDo;
                _TotalCumulSemObjDoneA += objectifDone;
                _TotalCumulSemObjDoneA1 += objectifA1Done;

                Ligne.data[bObjectifC.Index].donnee = new object[] { _TotalCumulObjToDoA, _SymboleMonetaire };
                Ligne.data[bRealiserC.Index].donnee = new object[] { _TotalCumulObjDoneA, _SymboleMonetaire };
                Ligne.data[bObjectifAnn_1C.Index].donnee = new object[] { _TotalCumulObjToDoA1, _SymboleMonetaire };
                Ligne.data[bRealiserAnn_1C.Index].donnee = new object[] { _TotalCumulObjDoneA1, _SymboleMonetaire };

                // Computes the ratio columns from the cells just filled, so it has to run after
                // both the daily and the cumulative amounts are in place.
                _CalculSurLaLigne(Ligne);

				// Saturdays get appearance 2 in the day columns and other days get 3. The
				// year-earlier columns are judged on their own date, which may fall on another
				// weekday.
				if (date.DayOfWeek == DayOfWeek.Saturday)
				{
					Ligne.data[bJour.Index].Apparence = 2;
					Ligne.data[bJourC.Index].Apparence = 2;
				}
				else
				{
					Ligne.data[bJour.Index].Apparence = 3;
					Ligne.data[bJourC.Index].Apparence = 3;
				}

				if (dateA1.DayOfWeek == DayOfWeek.Saturday)
				{
					Ligne.data[bJour2.Index].Apparence = 2;
					Ligne.data[bJour2C.Index].Apparence = 2;
				}
				else
				{
					Ligne.data[bJour2.Index].Apparence = 3;
					Ligne.data[bJour2C.Index].Apparence = 3;
				}

				Ligne.data[bVariation.Index].Apparence = 3;
				Ligne.data[bVariationAnn_1.Index].Apparence = 3;

				Ligne.data[bVariationC.Index].Apparence = 3;
				Ligne.data[bVariationAnn_1C.Index].Apparence = 3;

				Ligne.data[bVariationAAnn_1.Index].Apparence = 3;
				Ligne.data[bVariationAAnn_1C.Index].Apparence = 3;

				// Ends a week either on the weekday whose DayOfWeek value is (6 +
				// JourDebutSemaine) mod 7, the day before the week starts, or on the last date of
				// the list. For example, JourDebutSemaine 1 gives 7 mod 7 = 0, which is Sunday.
				if (((int)date.DayOfWeek == ((6 +Parametre.CurrentUser.Params.LocalComportement.JourDebutSemaine)%7) || date == Liste[Liste.Count - 1]))
				{
					SousTotalSemaine(ItemsTrie, date, dateA1);
				}
			};

			// The four day columns share the _Transform formatting procedure.
			bJour.procStyle = new ProcedureFormatage.PTransform(_Transform);
			bJour2.procStyle = new ProcedureFormatage.PTransform(_Transform);
			bJourC.procStyle = new ProcedureFormatage.PTransform(_Transform);
			bJour2C.procStyle = new ProcedureFormatage.PTransform(_Transform);

			vTrie.Enumeration = "Objectif.TrieRapide";

			vRetractGroup21.IsCollapsed = true;

			// Adds a monetary input check for values typed into the list.
			listeObjectif1.ControlSaisies.Add(new AvTextBox.AvRControlMonetaire());

			// Without the SaisieObjectif right, the tool tabs are disabled and the objective
			// column cannot be edited, so the form becomes read-only.
			if (!SGBDM.Replicateur.CurrentRights[CSTRights.SaisieObjectif])
			{
				vTabControl1.Enabled = false;
				bObjectif.ColonneEdit = false;
			}
			// Forces the Total header format on the eight amount columns, daily and cumulative,
			// for both years.
			Browse.AutoFormat.ForceFormat(bObjectif, Browse.FormatHeaderType.Total, "");
			Browse.AutoFormat.ForceFormat(bObjectifAnn_1, Browse.FormatHeaderType.Total, "");
			Browse.AutoFormat.ForceFormat(bRealiserAnn_1, Browse.FormatHeaderType.Total, "");
			Browse.AutoFormat.ForceFormat(bRealiser, Browse.FormatHeaderType.Total, "");
			Browse.AutoFormat.ForceFormat(bObjectifC, Browse.FormatHeaderType.Total, "");
			Browse.AutoFormat.ForceFormat(bObjectifAnn_1C, Browse.FormatHeaderType.Total, "");
			Browse.AutoFormat.ForceFormat(bRealiserAnn_1C, Browse.FormatHeaderType.Total, "");
			Browse.AutoFormat.ForceFormat(bRealiserC, Browse.FormatHeaderType.Total, "");

			// Title and labels come from the virtual methods, so each subclass supplies its own
			// text.
			this.Text = Titre();
			vTagLabel.Text = TagLabel();
			vLabel5.Text = TagLabel5();

			// In seller mode the seller picker replaces the store picker, the store-only tabs are
			// removed and copies search the seller table. Store mode does the opposite.
			if (IsVendeur())
			{
				avMagasin.Visible = false;
				avVendeur.Visible = true;
				vTabControl1.TabPages.Remove(vTabMagasin);
				vTabControl1.TabPages.Remove(vEnJour);

				avRechFileObjCopie.TableToUse = AvRechFile.table.Vendeur;
			}
			else
			{
				avMagasin.Visible = true;
				avVendeur.Visible = false;
				vTabControl1.TabPages.Remove(vTabDispatchMags);
				vTabControl1.TabPages.Remove(vTabVendeur);

				avRechFileObjCopie.TableToUse = AvRechFile.table.Magasin;
			}

			if (SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind.Marchand) vCheckTout.Visible = false;

			// Reads the user's profile filter and takes the date bounds from the sale-date filter
			// and then the movement-date filter. When both are active, the second one sets the
			// bounds because each active call resets them before narrowing.
			var filtreProfil = (new ContexteFrontEnd(new DesignProgress.Traitment())).CreateFilterProfil();

			dateFiltre(filtreProfil, "Date.Vte");
			dateFiltre(filtreProfil, "Date.Mouvement");
			#endregion
		}

		/// <summary>
		/// Sets _DateRefm and _DateRefp from one date category of the profile filter. A missing or
		/// inactive filter leaves them unchanged.
		/// </summary>
		void dateFiltre(Filters.UserFilterComponent filtre, string categorie)
		{
			Filters.Extractor.DateFilter df = filtre.GetRawDateFilter(categorie);
			if ((df != null) && (df.Date.Mode != Filters.Extractor.FilterDateData.None)) // Filtre actif.
			{
				if (df.Date.ModeInterpretation == Filters.Extractor.Filter.FilterMode.Begins) // Filtrage Début de saisie.
				{
					// The lower bound is the filter's start date. The upper bound is the filter's
					// end date pushed forward by the day count from the first of the start month
					// to the day numbered like the end day inside the end month, reached as last
					// day of the previous month plus one month. For example, when both dates lie
					// in a 30-day month that follows a 31-day month, that day is the 30th
					// (clamped), the gap from the 1st is 29 days, and the end moves 29 days later.
					_DateRefm = DateTime.MinValue;
					_DateRefp = DateTime.MaxValue;
					DateTime debut = df.Date.CalculDateDebut();
					if (debut > _DateRefm.Date) _DateRefm = debut;
					DateTime fin = df.Date.CalculDateFin();
					TimeSpan dif = fin.AddDays(-fin.Day).AddMonths(1) - debut.AddDays(1 - debut.Day);
					fin = fin.AddDays(dif.Days);
					if (fin < _DateRefp.Date) _DateRefp = fin;
				}
				else if (df.Date.ModeInterpretation == Filters.Extractor.Filter.FilterMode.Ends) // Filtrage Fin de saisie.
				{
					// The filter's end date becomes the lower bound. The upper bound is today
					// pushed forward by the same kind of gap, counted from the first of that lower
					// bound's month to today's day number moved into the current month.
					_DateRefm = DateTime.MinValue;
					_DateRefp = DateTime.MaxValue;
					DateTime debut = df.Date.CalculDateFin();
					if (debut > _DateRefm.Date) _DateRefm = debut;
					DateTime finnow = DateTime.Now;
					finnow = finnow.AddDays((finnow.AddDays(-finnow.Day).AddMonths(1) - debut.AddDays(1 - debut.Day)).Days);
					if (finnow < _DateRefp.Date) _DateRefp = finnow;
				}
			}
		}

		/// <summary>
		/// Adds a subtotal row to the sorted items only when both the same-weekday and the weekly
		/// options are checked. Otherwise nothing is added and the weekly totals keep growing until
		/// the next reset.
		/// </summary>
		void SousTotalSemaine(BListViewItemCollection ItemsTrie, DateTime date, DateTime dateA1)
		{
			if (vCheckMJ.Checked && vTSemaine.Checked)
			{
				BListViewItem itemsum = new BListViewItem(listeObjectif1.GetMaxcolonne());
				itemsum.Tag = "";

				// The daily amount cells carry the week's sums, while the cumulative cells are set
				// to zero with no currency symbol.
				itemsum.data[bObjectif.Index].donnee = new object[] { _TotalCumulSemObjToDoA, _SymboleMonetaire };
				itemsum.data[bRealiser.Index].donnee = new object[] { _TotalCumulSemObjDoneA, _SymboleMonetaire };
				itemsum.data[bObjectifAnn_1.Index].donnee = new object[] { _TotalCumulSemObjToDoA1, _SymboleMonetaire };
				itemsum.data[bRealiserAnn_1.Index].donnee = new object[] { _TotalCumulSemObjDoneA1, _SymboleMonetaire };

				itemsum.data[bObjectifC.Index].donnee = new object[] { 0, "" };
				itemsum.data[bRealiserC.Index].donnee = new object[] { 0, "" };
				itemsum.data[bObjectifAnn_1C.Index].donnee = new object[] { 0, "" };
				itemsum.data[bRealiserAnn_1C.Index].donnee = new object[] { 0, "" };


				// Empties the weekly totals after the sums have been written, so the next week
				// starts from zero.
				_TotalCumulSemObjToDoA = 0;
				_TotalCumulSemObjToDoA1 = 0;
				_TotalCumulSemObjDoneA = 0;
				_TotalCumulSemObjDoneA1 = 0;


				// The day columns show week numbers from the invariant calendar, with weeks
				// starting on Sunday and week 1 holding the first day of the year. The
				// year-earlier columns use the counterpart date.
				itemsum.data[bJour.Index].donnee = new object[] { CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday) };
				itemsum.data[bJourC.Index].donnee = new object[] { CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday) };

				itemsum.data[bJour2.Index].donnee = new object[] { CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(dateA1, CalendarWeekRule.FirstDay, System.DayOfWeek.Sunday) };
				itemsum.data[bJour2C.Index].donnee = new object[] { CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(dateA1, CalendarWeekRule.FirstDay, System.DayOfWeek.Sunday) };

				// Ratios are computed from the weekly sums before the row is added. Appearance 4
				// then marks the day and ratio cells, and 5 marks the amount cells.
				_CalculSurLaLigne(itemsum);
				ItemsTrie.Add(itemsum);

				itemsum.data[bJour.Index].Apparence = 4;
				itemsum.data[bJourC.Index].Apparence = 4;

				itemsum.data[bJour2.Index].Apparence = 4;
				itemsum.data[bJour2C.Index].Apparence = 4;

				itemsum.data[bVariation.Index].Apparence = 4;
				itemsum.data[bVariationAnn_1.Index].Apparence = 4;

				itemsum.data[bVariationC.Index].Apparence = 4;
				itemsum.data[bVariationAnn_1C.Index].Apparence = 4;

				itemsum.data[bVariationAAnn_1.Index].Apparence = 4;
				itemsum.data[bVariationAAnn_1C.Index].Apparence = 4;

				itemsum.data[bObjectif.Index].Apparence = 5;
				itemsum.data[bRealiser.Index].Apparence = 5;
				itemsum.data[bObjectifAnn_1.Index].Apparence = 5;
				itemsum.data[bRealiserAnn_1.Index].Apparence = 5;
				itemsum.data[bObjectifC.Index].Apparence = 5;
				itemsum.data[bRealiserC.Index].Apparence = 5;
				itemsum.data[bObjectifAnn_1C.Index].Apparence = 5;
				itemsum.data[bRealiserAnn_1C.Index].Apparence = 5;
			}
		}

		#endregion

		#region Méthodes virtuelles protégées
		protected virtual string Titre()
		{
			return "";
		}

		protected virtual string TagLabel()
		{
			return "";
		}
		protected virtual string TagLabel5()
		{
			return "";
		}
		protected virtual bool IsVendeur()
		{
			return false;
		}

		protected virtual string Choix()
		{
			return "";
		}

		#endregion

		#region Méthodes publiques

		/// <summary>
		/// Méthode pour le chargement des objectifs.
		/// </summary>
		public void LoadObjectifs(DateTime baseDate)
		{
            // The checkbox is read here, before the background work starts, and the completion
            // uses this captured value.
            bool tous = vCheckTout.Checked;
            DesignProgress.Traitment dp = new DesignProgress.Traitment(LoadPack.Translate("Chargement des objectifs..."));
            dp.TraitmentProc += (sender, e) =>
            {
                // Remplir tout les manageobjectifs !
                _CurrentObjectifs = new ManageObjectifs(TypeObjectif);
                _AN1Objectifs = new ManageObjectifs(TypeObjectif);
                DesignProgress.Traitment p = sender as DesignProgress.Traitment;

                // Maps each member store of a virtual store to the virtual store's key. Only its
                // keys are tested below.
                Dictionary<string, string> virts = new Dictionary<string, string>();
                foreach (VirtualMagasins v in Parametre.CurrentUser.Params.VirtualMagasins)
                {
                    foreach (Magasin m in v.ListMagasins)
                    {
                        virts[m.NoEntite] = v.NoEntite;
                    }
                }

                // Columns are read by position in the order requested: 0 objective, 1 second
                // objective value, 2 entity, 3 day, 4 writable flag, 5 description. The rows are
                // sorted by entity, objective descending, then day.
                using (BrowseReader bReader = new BrowseReader(SGBDM.Replicateur, "Objectifs", new Design.Filter(_Invalidate), "OBJBrowse",
                    new string[] { "Objectify", "Objectify1", "NoEntite", "Jour", "EcriturePossible", "DescriptionObjectif" }))
                {
                    bReader.MinimalReader = true;

                    bReader.OrderBy("NoEntite", "Ascending");
                    bReader.OrderBy("Objectify", "Descending");
                    bReader.OrderBy("Jour", "Ascending");
                    bReader.Fill();

                    foreach (DataRow row in bReader.Result.Rows)
                    {
                        // L'utilisation tardive des groupes cohérents ou des magasins virtuels pour la saisie d'objectifs peut amener des entités obsolètes dans la base. ICI, on retire du groupe d'objectifs tous les magasins qui ne sont pas encore désignés comme groupe cohérent ou comme magasin virtuel dans les paramètres.
                        string objMag = (string)row[2];
                        if (virts.ContainsKey(objMag) || Parametre.CurrentUser.Params.MGCoherents.Count(g => g.ObjentileCode(objMag, objMag)) > 0)
                        {
                            DateTime jour = Convert.ToDateTime(row[3]);
                            bool EcriturePossible = Convert.ToBoolean(row[4]);
                            string nomObjectif = Convert.ToString(row[5]);
                            _CurrentObjectifs.AddObjectif(objMag, jour, Convert.ToDecimal(row[0]), Convert.ToDecimal(row[1]), EcriturePossible, nomObjectif);
                        }
                    }
                }

                // Fills the year-earlier store from a query built and sorted like the one above,
                // with the same entity test.
                using (BrowseReader bReader = new BrowseReader(SGBDM.Replicateur, "Objectifs", new Design.Filter(_Invalidate), "OBJBrowse",
                    new string[] { "Objectify", "Objectify1", "NoEntite", "Jour", "EcriturePossible", "DescriptionObjectif" }))
                {
                    bReader.MinimalReader = true;
                    bReader.OrderBy("NoEntite", "Ascending");
                    bReader.OrderBy("Objectify", "Descending");
                    bReader.OrderBy("Jour", "Ascending");
                    bReader.Fill();

                    // Lecture données
                    foreach (DataRow row in bReader.Result.Rows)
                    {
                        string objMag = (string)row[2];
                        if (virts.ContainsKey(objMag) || Parametre.CurrentUser.Params.MGCoherents.Count(g => g.ObjentileCode(objMag, objMag)) > 0)
                        {
                            _AN1Objectifs.AddObjectif(objMag, Convert.ToDateTime(row[3]), Convert.ToDecimal(row[0]), Convert.ToDecimal(row[1]), Convert.ToBoolean(row[4]), Convert.ToString(row[5]));
                        }
                    }
                }
            };

            // Runs after the background work. cpt is raised so that setting avDate.Date below does
            // not trigger a save and a reload, and the finally block lowers it again even after an
            // error.
            dp.TraitmentComplete += (DesignProgress.Traitment code, Exception result, ref bool param) =>
            {
                try
                {
                    cpt++;
                    // With "all" checked, the group is built under the key "tous" rather than the
                    // current entity.
                    listeObjectif1.Objectif = ManageObjectifs.CalculateObjectifGrp(tous ? "tous":_NoEntite, _CurrentObjectifs, _AN1Objectifs);

                    // When the current entity has no objectives, another one is chosen: the first
                    // key whose objective at DateTime.MaxValue is not zero when no entity was set,
                    // otherwise simply the first key. First throws InvalidOperationException when
                    // nothing matches, and the catch below passes that to ManageException.
                    if (!_CurrentObjectifs.ObjectiveKeys.Contains(_NoEntite))
                    {
                        bool first = false;
                        if (_NoEntite == "")
                        {
                            first = true;
                            vMontantEnJour.Value = 0;
                            vLundi.Value = 0;
                            vMardi.Value = 0;
                            vMercredi.Value = 0;
                            vJeudi.Value = 0;
                            vVendredi.Value = 0;
                            vSamedi.Value = 0;
                            vDimanche.Value = 0;

                            // The objective's string form is parsed back into a decimal here, so a
                            // value whose text cannot be parsed also ends in the catch.
                            _NoEntite = _CurrentObjectifs.ObjectiveKeys.First(i => _CurrentObjectifs[i] != null && _CurrentObjectifs[i].Objectiver != null && decimal.Parse(_CurrentObjectifs[i].Objectiver[DateTime.MaxValue].ObjectifToDo.ToString()) != 0);
                        }
                        else
                        {
                            _NoEntite = _CurrentObjectifs.ObjectiveKeys.First();
                        }

                        // ChangeEntite is called only in the empty-entity case, after the day
                        // inputs have been set to zero.
                        if (first) ChangeEntite(_NoEntite);
                    }
                    // Shows the last objective date of the entity, unless DateErronner rejects it;
                    // in that case baseDate is shown.
                    listeObjectif1.Date = DateErronner(_CurrentObjectifs.GetLastObj(_NoEntite), _CurrentObjectifs, baseDate, _NoEntite) ? baseDate : _CurrentObjectifs.GetLastObj(_NoEntite);
                    avDate.Date = listeObjectif1.Date.Date;

                    this.Text = LoadPack.Translate("Objectif") +" " +GetCurrentMagasin().Surcom +avMagasin.ContenuText +" " +avMagasin.InfosLibelle;
                }
                catch (Exception ex)
                {
                    SGBDM.ManageException(ex, new CatalogueParameters(Parametre.CurrentUser.CodePays, Parametre.CurrentUser.CodeLangue));
                }
                finally
                {
                    // Whatever the outcome, the weekly totals are emptied and cpt is lowered
                    // again.
                    listeObjectif1.ForceAlternateBackColor();
                    _TotalCumulSemObjToDoA = 0;
                    _TotalCumulSemObjToDoA1 = 0;
                    _TotalCumulSemObjDoneA = 0;
                    _TotalCumulSemObjDoneA1 = 0;
                    cpt--;
                }
            };
            dp.BeginExecute(this);
		}

		#region Sauvegarde

		/// <summary>
		/// Writes the pending objectives of both stores in the background and then, if
		/// closeAfterSave is set, closes the form.
		/// </summary>
		public void Sauvegarde(bool closeAfterSave)
		{
            // Ends any edit in progress in the list before the stores are read.
            listeObjectif1.AnnuleSaisie();

            {
                DesignProgress.Traitment dp = new DesignProgress.Traitment(LoadPack.Translate("Sauvegarde des objectifs..."));
                dp.TraitmentProc += (s, e) =>
                        {

                            // Both saves use one set of connection parameters with
                            // SqlCompatibility set to 0.
                            ConnectionParameters connectionParameters = new ConnectionParameters(Parametre.CurrentUser);
                            connectionParameters.SqlCompatibility = 0;

                            try
                            {
                                // A store is written only when it reports pending changes. If the
                                // first save fails, the second is not attempted.
                                if (_CurrentObjectifs != null && _CurrentObjectifs.NeedSave)
                                {
                                    _CurrentObjectifs.ExecuteSaveRequest(connectionParameters);
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error and its inner message are shown in a dialog, then
                                // rethrown so the completion receives it as result.
                                string messageExp = ex.Message+" " + ((ex.InnerException != null) ?
                                    "(" + ex.InnerException.Message + ")" : "");
                                BddMessageManager txt = new BddMessageManager(this, vTagLabel.Text, messageExp);
                                txt.ShowDialog();
                                throw;
                            }
                            try
                            {
                                // Sauvegarde pour l'année précédente
                                if (_AN1Objectifs != null && _AN1Objectifs.NeedSave)
                                {
                                    _AN1Objectifs.ExecuteSaveRequest(connectionParameters);
                                }
                            }
                            catch (Exception ex)
                            {
                                string messageExp = ex.Message+" "+((ex.InnerException != null) ?
                                     "(" + ex.InnerException.Message + ")" : "");

                                BddMessageManager txt = new BddMessageManager(this, vTagLabel.Text, messageExp);
                                txt.ShowDialog();
                                throw;
                            }
                        };
                dp.TraitmentComplete += (DesignProgress.Traitment code, Exception result, ref bool param) =>
                {
                    // On failure the completion returns before AcceptChanges and before Close, so
                    // the form stays open and the list's changes stay pending.
                    if (result != null)
                    {
                        param = true; // l'erreur est déjà montrée, la saisie reste à enregistrer
                        return;
                    }
                    // On success the list's DataSet is marked unchanged, when the group has a row
                    // in a table of a DataSet.
                    if (listeObjectif1.Objectif.Row?.Table != null && listeObjectif1.Objectif.Row.Table.DataSet != null)
                    {
                        listeObjectif1.Objectif.Row.Table.DataSet.AcceptChanges();
                    }
                    listeObjectif1.ForceAlternateBackColor();
                    if (closeAfterSave) Close();
                };
                dp.BeginExecute(this);
            }
        }
        #endregion

        #endregion

        #region Méthodes protégées virtuelles

        protected virtual InfosMagasin GetCurrentMagasin()
        {
            return null;
        }

        #endregion

        #region Evènements
        /// <summary>
        /// Switching store loads the entity returned by Choix, then saves.
        /// </summary>
        private void avMagasin_DataChanged(object sender, System.EventArgs e)
        {
            ChangeEntite(Choix());
            Sauvegarde(false);
        }

		private void avDate_DataChanged(object sender, System.EventArgs e)
		{
			// Skipped while a load completes or another date change is running, since the clamping
			// assignments below may raise this event again.
			if (cpt > 0) return;
			try
			{
				cpt++;

				// Clamps the date into the filter bounds. With the default extreme bounds, every
				// date is accepted.
				if (avDate.Date.Date < _DateRefm.Date)
					avDate.Date = _DateRefm.Date;
				else if (avDate.Date.Date > _DateRefp.Date)
					avDate.Date = _DateRefp.Date;

				UpdateBrowseName();

				Sauvegarde(false);
			}
			finally
			{
				cpt--;
			}
		}

        /// <summary>
        /// Moves the shown date one month back; vMoinsMois below moves it one month forward. Each
        /// change goes through avDate_DataChanged.
        /// </summary>
        private void vPlusMois_Click(object sender, EventArgs e)
        {
            avDate.Date = avDate.Date.AddMonths(-1);
        }

        private void vMoinsMois_Click(object sender, EventArgs e)
        {
            avDate.Date = avDate.Date.AddMonths(1);
        }

        /// <summary>
        /// Reorders the columns using the _Buffer list indexed by the selected TrieRapide value,
        /// which must lie between 0 and 3. The updates are wrapped in BeginUpdate and EndUpdate so
        /// the list redraws only once.
        /// </summary>
        private void vTrie_DataChanged(object sender, EventArgs e)
        {
            if (vTrie.SelectedItem == null) return;
            listeObjectif1.BeginUpdate();
            try
            {
                int i = 0;
                foreach (BColumnHeader header in _Buffer[(int)(TrieRapide)vTrie.SelectedItem])
                {
                    header.PosIndex = i++;
                }
                listeObjectif1.OrderList();
                listeObjectif1.RefreshColumns();
            }
            finally
            {
                listeObjectif1.EndUpdate();
            }
        }

        /// <summary>
        /// Releases Panel1, sets the splitter to the group's collapsed height, then fixes Panel1
        /// again so later resizes keep that height. The expanded case below does the same with the
        /// expanded height.
        /// </summary>
        private void vRetractGroup21_Collapsed(object sender, System.EventArgs e)
        {
            vSplitContainer1.FixedPanel = FixedPanel.None;
            vSplitContainer1.SplitterDistance = vRetractGroup21.CollapseSize.Height;
            vSplitContainer1.FixedPanel = FixedPanel.Panel1;
        }

        private void vRetractGroup21_Expanded(object sender, System.EventArgs e)
        {
            vSplitContainer1.FixedPanel = FixedPanel.None;
            vSplitContainer1.SplitterDistance = vRetractGroup21.ExpandSize.Height;
            vSplitContainer1.FixedPanel = FixedPanel.Panel1;
        }

		private void vFermer_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion

        #region Fonctions privées
        /// <summary>
        /// Returns realised divided by objective, for example 120 over 100 gives 1.2, or that ratio
        /// minus 1 (0.2) when the flag is set. A zero objective returns 0 rather than dividing by
        /// zero.
        /// </summary>
        decimal Variation(decimal Objectif, decimal Realiser, bool Variation)
        {
            if (Variation == false)
            {
                if (Objectif == 0) return 0;
                return Realiser / Objectif;
            }
            else
            {
                if (Objectif == 0) return 0;
                return (Realiser / Objectif) - 1;
            }
        }

        /// <summary>
        /// Applies the same ratio rule to the year-earlier values: 90 over 100 gives 0.9, or -0.1
        /// with the flag, and a zero objective returns 0.
        /// </summary>
        decimal VariationAnn_1(decimal ObjectifAnn_1, decimal RealiserAnn_1, bool Variation)
        {
            if (Variation == false)
            {
                if (ObjectifAnn_1 == 0) return 0;
                return (RealiserAnn_1 / ObjectifAnn_1);
            }
            else
            {
                if (ObjectifAnn_1 == 0) return 0;
                return (RealiserAnn_1 / ObjectifAnn_1) - 1;
            }
        }
        #endregion
    }
}
