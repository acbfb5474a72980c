/*
 * Registers the objectives plugin: its name, a fixed priority and menu entries under Sales. Those
 * entries open the store and seller objective forms, each gated by the sales-entry right.
 */
using AvForm;
using LoadResources;

namespace Objectif
{
    // Le plugin d'objectifs
    public class PluginInfos : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "Objectif";
        }

        protected override int GetPriority()
        {
            return 9999;
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // A pipe-separated menu path, Sales then Objectives entry, to which each form entry
            // appends its own item.
            string Entry = LoadPack.Translate( "&Ventes" ) + "|" + LoadPack.Translate( "&Saisie des objectifs" ) + "|";
            // A separator under Sales comes first, then the two form entries, and all three
            // require rfSaisieVte.
            return new PlugIns.PluginEntry[] {
                new PluginMenuSeparator( LoadPack.Translate( "&Ventes" ) + "|", IOLicence.CSTRights.rfSaisieVte ),
                new VFormPluginEntry(       "", Entry + LoadPack.Translate( "Objectifs &magasin" ),  "", typeof( SaisieObjectifsMagasin ),  IOLicence.CSTRights.rfSaisieVte ),
              new VFormPluginEntry(       "", Entry + LoadPack.Translate( "Objectifs &vendeur" ),  "", typeof( SaisieObjectifsVendeur ),  IOLicence.CSTRights.rfSaisieVte ),
            };
        }
    }
}
