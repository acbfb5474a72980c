using AvForm;
using LoadResources;

namespace IMailer
{
    // Le plugin de messagerie interne
    public class PluginIMailer : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "IMailer";
        }

        protected override int GetPriority()
        {
            return 9000;
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // Both entries share the translated "&Outils" prefix, joined to each label by "|".
            string Entry = LoadPack.Translate( "&Outils" ) + "|";
            // Both entries require the same rfMessagerie right.
            return new PlugIns.PluginEntry[] {
                new VFormPluginEntry( "", Entry + LoadPack.Translate( "&Messagerie interne" ), "", typeof( MsgReceiptBox ), IOLicence.CSTRights.rfMessagerie ),
                new VFormPluginEntry( "", Entry + LoadPack.Translate( "&Annuaire" ), "", typeof( Annuaire ), IOLicence.CSTRights.rfMessagerie ),
            };
        }
    }
}
