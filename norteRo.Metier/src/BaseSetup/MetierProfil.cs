/*
 * Loads and saves a profile row together with the modules plugged onto it. LoadFromProfil reads
 * the profile by number, then lets each module load its own data for that profile. Sauvegarde
 * writes the profile and then each module inside one transaction; any failure rolls everything
 * back and is rethrown. Modules derive from PluginMetier.
 */
using IOLicence;
using RepGestionBase;
using RepMetier;
using System.Collections.Generic;

namespace norteRo.Metier.BaseSetup
{
    // Un profil (utilisateur), avec les modules métier chargés et enregistrés avec lui
    public class MetierProfil : CMetier
    {
        private TClassTable _Profil;
        private List<PluginMetier> _Modules = new List<PluginMetier>();

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Profil = new TClassTable(Parent, new Ref_Profil(), ContexteCMetier);

            return new[] { _Profil };
        }
        #region Property
        /// <summary>
        /// The modules' Load and Sauvegarde are called with NoProfil.Value, so they need the
        /// profile number to be set.
        /// </summary>
        public long? NoProfil { get { return (long?)_Profil["no_profil"]; } }
        #endregion

        public static MetierProfil LoadFromProfil(ContexteMetier Contexte, string No_Profil, List<PluginMetier> Modules, Licence Licence, Filters.UserFilterComponent Filtres)
        {
            var metierProfil = new MetierProfil();

            // long.Parse throws on a number that is not an integer, and keeps the where clause to
            // a plain integer.
            metierProfil.Load(Contexte, new ChampWhere("profil", $"profil.no_profil = {long.Parse(No_Profil)}", "", ""));
            // The caller's list is kept by reference, so later changes to it change what
            // Sauvegarde writes.
            metierProfil._Modules = Modules;
            foreach (var module in Modules)
                module.Load(Contexte, metierProfil.NoProfil.Value);

            return metierProfil;
        }

        // Le profil et ses modules, dans une transaction
        public void Sauvegarde(ContexteMetier Contexte)
        {
            Contexte.Transaction(true);
            try
            {
                // Modules are saved after the profile, using its number, and inside the same
                // transaction.
                Sauvegarde(Contexte, true);
                foreach (var module in _Modules)
                    module.Sauvegarde(Contexte, NoProfil.Value);
                Contexte.Commit();
            }
            catch
            {
                Contexte.RollBack();
                throw;
            }
        }

        #region SubClass
        class Ref_Profil : TRefTable
        {
            public Ref_Profil()
                : base("profil")
            {
            }
        }
        #endregion
    }

    // Un module métier rattaché à un profil
    public abstract class PluginMetier
    {
        internal abstract void Load(ContexteMetier Contexte, long No_Profil);
        internal abstract void Sauvegarde(ContexteMetier Contexte, long No_Profil);
    }
}
