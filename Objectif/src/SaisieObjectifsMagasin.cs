/*
 * Adapts the objectives entry window to a store. It sets the translated title and labels, takes
 * the store box as the chosen entity, and returns false from IsVendeur, so the base class uses the
 * Magasin objective type and writes choices to avMagasin.
 */
using InfosReaders;
using LoadResources;

namespace Objectif
{
	// La saisie des objectifs d'un magasin
	public class SaisieObjectifsMagasin : SaisieObjectifs
	{
		protected override string Titre()
		{
			return LoadPack.Translate("Objectifs magasin");
		}

		protected override string TagLabel()
		{
			return LoadPack.Translate("Magasin");
		}

		protected override string TagLabel5()
		{
			return LoadPack.Translate("Magasin source");
		}

		protected override bool IsVendeur()
		{
			return false;
		}

		protected override string Choix()
		{
			return avMagasin.ContenuText;
		}

		protected override InfosMagasin GetCurrentMagasin()
		{
			return new InfosMagasin { Surcom = LoadPack.Translate("magasin") + " " };
		}
	}
}
