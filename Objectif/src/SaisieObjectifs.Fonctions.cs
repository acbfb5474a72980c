using System;
using Listes;
using LoadResources;
using TemplateObjet.ParamsControl;

namespace Objectif
{
	public partial class SaisieObjectifs
	{
		#region Evènements (suite)
		private void SaisieObjectifs_Load(object sender, EventArgs e)
		{
			LoadObjectifs(DateTime.Today);
		}

		private void vOk_Click(object sender, EventArgs e)
		{
			Sauvegarde(true);
		}

		private void vOptions_CheckedChanged(object sender, EventArgs e)
		{
			// "tous" combines every entity; otherwise only the current one.
			if (_CurrentObjectifs != null)
				listeObjectif1.Objectif = ManageObjectifs.CalculateObjectifGrp(vCheckTout.Checked ? "tous" : _NoEntite, _CurrentObjectifs, _AN1Objectifs);
		}
		#endregion

		#region Fonctions privées (suite)
		// Le jour de la vente, ou la semaine sur une ligne de sous-total
		private string _Transform(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// An int first value is the week number of a subtotal row; any other value is
			// formatted as a sale day.
			if (Reader.Length > 0 && Reader[0] is int)
				return LoadPack.Translate("Semaine") + " " + Reader[0];
			return ProcedureFormatageJournee.PJourneeDeVente(UserParams, IDonneeTransform, Reader);
		}

		// Les variations de la ligne : réalisé sur objectif, pour N et N-1, et réalisé N sur réalisé N-1
		private void _CalculSurLaLigne(BListViewItem Ligne)
		{
			bool relatif = vCheckRelatif.Checked;
			// Each block gets objective and realised for N, the same for N-1, and realised N
			// against realised N-1, with N-1 as the base.
			Ligne.data[bVariation.Index].donnee = new object[] { Variation(Montant(Ligne, bObjectif), Montant(Ligne, bRealiser), relatif) };
			Ligne.data[bVariationAnn_1.Index].donnee = new object[] { VariationAnn_1(Montant(Ligne, bObjectifAnn_1), Montant(Ligne, bRealiserAnn_1), relatif) };
			Ligne.data[bVariationAAnn_1.Index].donnee = new object[] { Variation(Montant(Ligne, bRealiserAnn_1), Montant(Ligne, bRealiser), relatif) };

			Ligne.data[bVariationC.Index].donnee = new object[] { Variation(Montant(Ligne, bObjectifC), Montant(Ligne, bRealiserC), relatif) };
			Ligne.data[bVariationAnn_1C.Index].donnee = new object[] { VariationAnn_1(Montant(Ligne, bObjectifAnn_1C), Montant(Ligne, bRealiserAnn_1C), relatif) };
			Ligne.data[bVariationAAnn_1C.Index].donnee = new object[] { Variation(Montant(Ligne, bRealiserAnn_1C), Montant(Ligne, bRealiserC), relatif) };
		}

		private static decimal Montant(BListViewItem Ligne, BColumnHeader Colonne)
		{
			// A cell with no values counts as 0.
			object[] donnee = Ligne.data[Colonne.Index].donnee as object[];
			return donnee == null ? 0 : Convert.ToDecimal(donnee[0]);
		}

		// Vrai quand la date ne peut pas être montrée : aucun objectif, ou hors des bornes du filtre de dates
		private bool DateErronner(DateTime date, ManageObjectifs objectifs, DateTime baseDate, string noEntite)
		{
			// MinValue means no objective was found. The other arguments are not used.
			return date == DateTime.MinValue || date.Date < _DateRefm.Date || date.Date > _DateRefp.Date;
		}

		// La liste montre le mois de la date choisie
		private void UpdateBrowseName()
		{
			listeObjectif1.Date = avDate.Date;
			// The month name follows the current culture.
			vTabObjectif.Text = LoadPack.Translate("Objectifs") + " " + avDate.Date.ToString("MMMM yyyy");
		}

		// L'entité choisie devient celle de la liste et de la boîte du type de la fenêtre
		private void ChangeEntite(string choix)
		{
			_NoEntite = choix;
			if (IsVendeur())
				avVendeur.ContenuText = choix;
			else
				avMagasin.ContenuText = choix;
			// Recomputed only once loading has filled the managers.
			if (_CurrentObjectifs != null)
				listeObjectif1.Objectif = ManageObjectifs.CalculateObjectifGrp(vCheckTout.Checked ? "tous" : _NoEntite, _CurrentObjectifs, _AN1Objectifs);
		}

		// Le filtre de la source "Objectifs" : les objectifs du type de la fenêtre
		private void _Invalidate(Design.Filter filtre)
		{
			filtre.Add("DescriptionObjectif", TypeObjectif.ToString());
		}

		// Le type des objectifs de la fenêtre
		private ManageObjectifs.TypesObjectif TypeObjectif
		{
			get { return IsVendeur() ? ManageObjectifs.TypesObjectif.Vendeur : ManageObjectifs.TypesObjectif.Magasin; }
		}
		#endregion
	}
}
