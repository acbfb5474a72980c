/*
 * Adapts the objectives entry window to a salesperson. It sets the translated title and labels,
 * takes the salesperson box as the chosen entity, and returns true from IsVendeur, so the base
 * class uses the Vendeur objective type and writes choices to avVendeur.
 */
using InfosReaders;
using LoadResources;

namespace Objectif
{
	// La saisie des objectifs d'un vendeur
	public class SaisieObjectifsVendeur : SaisieObjectifs
	{
		protected override string Titre()
		{
			return LoadPack.Translate("Objectifs vendeur");
		}

		protected override string TagLabel()
		{
			return LoadPack.Translate("Vendeur");
		}

		protected override string TagLabel5()
		{
			return LoadPack.Translate("Vendeur source");
		}

		protected override bool IsVendeur()
		{
			return true;
		}

		protected override string Choix()
		{
			return avVendeur.ContenuText;
		}

		protected override InfosMagasin GetCurrentMagasin()
		{
			return new InfosMagasin { Surcom = LoadPack.Translate("vendeur") + " " };
		}
	}
}
