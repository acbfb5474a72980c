/*
 * Keeps, for one profile, a flag for each group of a given type. Load reads every group of the
 * type with the profile's flag, which is false when no composition row exists. Callers change
 * Actif on the returned list, and Sauvegarde writes each flag back, inserting missing rows and
 * updating the others. Subclasses choose the type; PMGroupProfilGroupeDeDiffusion uses SYSTEME.
 */
using RepGestionBase;
using System.Collections.Generic;
using System.ComponentModel;

namespace norteRo.Metier.BaseSetup
{
    // Les groupes de profils d'un type (groupe_profil) et l'appartenance du profil à chacun (groupe_profil_composition)
    public abstract class PMGroupProfil : PluginMetier
    {
        public class GroupeProfilsComposition
        {
            /// <summary>
            /// Not settable from outside the assembly, so callers can only change Actif, never
            /// which group a flag belongs to.
            /// </summary>
            internal long NoGroupeProfil;
            public string NomGroupe { get; internal set; }
            public bool Actif { get; set; }
        }

        private List<GroupeProfilsComposition> _Compositions = new List<GroupeProfilsComposition>();

        protected abstract string TypeGroupe { get; }

        /// <summary>
        /// Returns the list itself rather than a copy, so edits to Actif are exactly what
        /// Sauvegarde saves.
        /// </summary>
        public List<GroupeProfilsComposition> GetGroupeProfilsCompositions()
        {
            return _Compositions;
        }

        internal override void Load(ContexteMetier Contexte, long No_Profil)
        {
            // A new list on each load, so reloading drops earlier entries and unsaved edits.
            _Compositions = new List<GroupeProfilsComposition>();
            // The LEFT JOIN keeps groups the profile is not in, and COALESCE turns their missing
            // flag into false. For example, a group with no row for profile 7 loads with Actif
            // false. Rows are ordered by group number.
            Contexte.SQLReader($@"SELECT g.no_groupe_profil, g.nom, COALESCE(c.actif, false) FROM groupe_profil g
LEFT JOIN groupe_profil_composition c ON (c.no_groupe_profil = g.no_groupe_profil AND c.no_profil = {No_Profil})
WHERE g.type = '{TypeGroupe}' ORDER BY g.no_groupe_profil", data =>
            {
                _Compositions.Add(new GroupeProfilsComposition
                {
                    NoGroupeProfil = data.DataReader.GetInt64(0),
                    NomGroupe = data.DataReader.GetString(1),
                    Actif = data.DataReader.GetBoolean(2)
                });
            });
        }

        /// <summary>
        /// Writes only what Load put in the list; without a Load first, the list is empty and
        /// nothing is written.
        /// </summary>
        internal override void Sauvegarde(ContexteMetier Contexte, long No_Profil)
        {
            foreach (var composition in _Compositions)
            {
                string where = $"no_groupe_profil = {composition.NoGroupeProfil} AND no_profil = {No_Profil}";
                // The test compares with 0L and so relies on count coming back as a boxed long. If
                // it compared with an int 0, Equals would never match, and every group would take
                // the UPDATE path.
                if (Contexte.SQLReader($"SELECT count(*) FROM groupe_profil_composition WHERE {where}").Equals(0L))
                    Contexte.SQLReader($"INSERT INTO groupe_profil_composition (no_groupe_profil, no_profil, actif) VALUES ({composition.NoGroupeProfil}, {No_Profil}, {composition.Actif})");
                else
                    Contexte.SQLReader($"UPDATE groupe_profil_composition SET actif = {composition.Actif} WHERE {where}");
            }
        }
    }

    // Les groupes de diffusion des notifications système : un par TypeInfoSyst
    public class PMGroupProfilGroupeDeDiffusion : PMGroupProfil
    {
        protected override string TypeGroupe { get { return "SYSTEME"; } }
    }

    // Les notifications système auxquelles un profil peut s'abonner
    public enum TypeInfoSyst
    {
        [Description("Alertes de stock")]
        AlerteStock,
        [Description("Synchronisation des caisses")]
        Synchronisation,
        [Description("Mises à jour du programme")]
        MiseAJour,
    }
}
