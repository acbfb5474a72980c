/*
 * Wraps one valorisation row, keyed by profile, critmod and an optional dispotaille, that holds a
 * PA and a PCF price along with child valorisationlien rows, each naming a ligmvt.
 * LoadValorisation returns the stored row for a key or a new unsaved one carrying that key.
 * AddLigMvt and RemoveLigMvt edit the child list in memory; nothing reaches the database until the
 * object is saved. ValorisationKilometre builds and saves these objects in batches.
 */
using RepGestionBase;
using RepMetier;
using System.Collections.Generic;

namespace norteRo.Metier.Mouvement.Entrer
{
    public class MetierValorisation : CMetier
    {
        private TClassTable _Valorisation;
        #region Constructeur
        /// <summary>
        /// Used on its own only by LoadValorisation before Load, so no profile is set at that
        /// point.
        /// </summary>
        private MetierValorisation()
        {
            JobTypes = RepCommon.Constantes.JobTypes.LocalSynchrone;
        }
        public MetierValorisation(long no_profil)
            : this()
        {
            NoProfil = no_profil;
        }
        #endregion
        #region Property
        public long? NoValorisation
        {
            get
            {
                return (long?)_Valorisation["no_valorisation"];
            }
        }
        /// <summary>
        /// The getter unboxes to long, so reading it while no_profil is null throws; ListCheckData
        /// reads the raw field instead.
        /// </summary>
        public long NoProfil { get { return (long)_Valorisation["no_profil"]; } internal set { _Valorisation["no_profil"] = value; } }
        public long? NoCritmod { get { return (long?)_Valorisation["no_critmod"]; } set { _Valorisation["no_critmod"] = value; } }
        public long? NoDispotaille { get { return (long?)_Valorisation["no_dispotaille"]; } set { _Valorisation["no_dispotaille"] = value; } }
        public decimal? Pa { get { return (decimal?)_Valorisation["pa"]; } set { _Valorisation["pa"] = value; } }
        public decimal? PCF { get { return (decimal?)_Valorisation["pcf"]; } set { _Valorisation["pcf"] = value; } }
        #endregion

        /// <summary>
        /// Looks for an existing link to the same line and calls Restore on it rather than adding a
        /// second one, so a remove followed by an add of the same line in one batch keeps a single
        /// link.
        /// </summary>
        public void AddLigMvt(long no_ligmvt)
        {
            var listBase = _Valorisation.GetTables("valorisationlien");
            foreach (var nbase in listBase)
            {
                if ((long)nbase["no_ligmvt"] == no_ligmvt)
                {
                    nbase.Restore();
                    return;
                }
            }

            var lien = listBase.AddNewClassTable();
            lien["no_ligmvt"] = no_ligmvt;
        }

        /// <summary>
        /// Deletes the first link matching the line; if none matches, nothing changes.
        /// </summary>
        public void RemoveLigMvt(long no_ligmvt)
        {
            var listBase = _Valorisation.GetTables("valorisationlien");
            foreach (var nbase in listBase)
            {
                if ((long)nbase["no_ligmvt"] == no_ligmvt)
                {
                    nbase.Delete();
                    return;
                }
            }
        }

        [ErreurAttribut("1 : le profil n'est pa définie")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            var l = new List<int>();

            if (_Valorisation["no_profil"] == null)
                l.Add(1);

            return l;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Valorisation = new TClassTable(Parent, new Ref_Valorisation(), ContexteCMetier);
            return new[] { _Valorisation };
        }
        public static MetierValorisation LoadValorisation(ContexteMetier Contexte, long no_profil, long no_critmod, long? no_dispotaille)
        {
            MetierValorisation val = new MetierValorisation();
            // A null dispotaille needs "is null" in the filter, because "= null" never matches in
            // SQL.
            if (no_dispotaille.HasValue)
                val.Load(Contexte, new ChampWhere("valorisation", $"valorisation.no_profil = {no_profil} and valorisation.no_critmod = {no_critmod} and valorisation.no_dispotaille = {no_dispotaille}", "", ""));
            else
                val.Load(Contexte, new ChampWhere("valorisation", $"valorisation.no_profil = {no_profil} and valorisation.no_critmod = {no_critmod} and valorisation.no_dispotaille is null", "", ""));

            // No stored row matched, so a fresh object carries the key; saving it inserts a new
            // row.
            if (!val.NoValorisation.HasValue)
            {
                val = new MetierValorisation(no_profil);
                val.NoProfil = no_profil;
                val.NoCritmod = no_critmod;
                val.NoDispotaille = no_dispotaille;
            }
            return val;
        }
        #region Sous-Class
        /// <summary>
        /// On construction it attaches the valorisationlien child collection that AddLigMvt and
        /// RemoveLigMvt read through GetTables.
        /// </summary>
        private class Ref_Valorisation : TRefTable
        {
            public Ref_Valorisation()
                : base("valorisation")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new Ref_ValorisationLien());
                };
            }
        }
        private class Ref_ValorisationLien : TRefTable
        {
            public Ref_ValorisationLien()
                : base("valorisationlien")
            {
                EvConstruction += (sender, e) =>
                {
                };
            }
        }
        #endregion
    }
}
