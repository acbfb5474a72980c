/*
 * Wraps one row of the ref_mapping table, which ties a code, scoped to a param_referencier id and
 * a mapping type, to the id held in the column named "no_" plus the type name. LoadNoTable returns
 * that linked id directly. LoadMetier returns either the stored row or, when none matches, a new
 * row flagged Importation with type, code and referencier already filled in. ListCheckData
 * validates a row before saving. TypeMapping has to be set before NoLien or SetMagicNoLien is
 * used, since both build their column name from it.
 */
using RepGestionBase;
using RepMetier;
using System;
using System.Collections.Generic;

namespace norteRo.Metier.Import
{
    public class MetierRefMapping : CMetier
    {
        private TClassTable _RefMapping;
        /// <summary>
        /// Used by LoadFromRefMapping before Load; it makes the mapping save outside a client
        /// transaction with local synchronous replication priority.
        /// </summary>
        internal MetierRefMapping()
            : base()
        {
            TransactionClient = false;
            RepPriorities = RepCommon.Constantes.RepPriorities.LocalSynchrone;

        }
        /// <summary>
        /// Does not chain to the parameterless constructor, so TransactionClient and RepPriorities
        /// are not set here; only the mapping type is stored.
        /// </summary>
        public MetierRefMapping(TypeRefMapping typeMapping)
        {
            TypeMapping = typeMapping;
        }
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _RefMapping = new TClassTable(Parent, new Ref_Ref_Mapping(), ContexteCMetier);

            return new[] { _RefMapping };
        }
        #region Property

        public long? NoRefMapping { get { return (long?)_RefMapping["no_ref_mapping"]; } }
        public long? NoParamReferencier { get { return (long?)_RefMapping["no_param_referencier"]; } set { _RefMapping["no_param_referencier"] = value; } }
        /// <summary>
        /// Stored trimmed and lowercased, so " Nike " is kept as "nike"; null stays null.
        /// </summary>
        public string CodeMapping { get { return (string)_RefMapping["code_mapping"]; } set { _RefMapping["code_mapping"] = value?.Trim().ToLower(); } }

        /// <summary>
        /// The enum is stored as its int value and cast back on read.
        /// </summary>
        public TypeRefMapping TypeMapping { get { return (TypeRefMapping)_RefMapping["typemapping"]; } internal set { _RefMapping["typemapping"] = (int)value; } }

        /// <summary>
        /// The column depends on the current type: marque reads and writes "no_marque", fournisseur
        /// uses "no_fournisseur".
        /// </summary>
        public long? NoLien { get { return (long?)_RefMapping["no_" + TypeMapping.ToString()]; } set { _RefMapping["no_" + TypeMapping.ToString()] = value; } }
        /// <summary>
        /// The int value of each member is what typemapping holds and what the lookup queries
        /// compare, so reordering members changes stored meaning; aucun (0) counts as undefined in
        /// ListCheckData.
        /// </summary>
        public enum TypeRefMapping { aucun, categorie1, categorie2, categorie3, categorie4, niveau1, niveau2, niveau3, niveau4, marque, fournisseur, magasin, classification, saison, collection, grille_taille, pays }

        /// <summary>
        /// When true, ListCheckData skips error 4, so a row built during import can pass checks
        /// before its link id is known.
        /// </summary>
        public bool Importation;
        #endregion
        /// <summary>
        /// Puts a MagicField instead of a concrete value into the same type-dependent column that
        /// NoLien uses.
        /// </summary>
        public void SetMagicNoLien(RepGestionBase.Replication.MagicField magicfield)
        {
            _RefMapping.SetMagicField("no_" + TypeMapping.ToString(), magicfield);
        }

        /// <summary>
        /// Convert.ToInt64 throws on non-numeric text and turns null into 0.
        /// </summary>
        public static MetierRefMapping LoadFromRefMapping(ContexteMetier Contexte, string No_Ref_Mapping)
        {
            return LoadFromRefMapping(Contexte, Convert.ToInt64(No_Ref_Mapping));
        }

        public static MetierRefMapping LoadFromRefMapping(ContexteMetier Contexte, long No_Ref_Mapping)
        {
            var metierRef = new MetierRefMapping();

            metierRef.Load(Contexte, new ChampWhere("ref_mapping", $"ref_mapping.no_ref_mapping = {No_Ref_Mapping}", "", ""));

            return metierRef;
        }

        [ErreurAttribut(@"1 : Type de mappage non défini
                          2 : Code de mapapge non défini
                          3 : référencier non défini
                          4 : lien non défini")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            var l = new List<int>();

            // Error 1 covers both an unset type and aucun.
            if (_RefMapping["typemapping"] == null || (int)_RefMapping["typemapping"] == (int)TypeRefMapping.aucun)
                l.Add(1);

            if (_RefMapping["code_mapping"] == null || (string)_RefMapping["code_mapping"] == "")
                l.Add(2);

            if (_RefMapping["no_param_referencier"] == null)
                l.Add(3);

            // Error 4 is checked only outside import and once a type is set, because NoLien needs
            // the type to pick its column.
            if (!Importation && _RefMapping["typemapping"] != null)
                if (!NoLien.HasValue)
                    l.Add(4);

            return l;
        }
        #region Lister / Loader
        /// <summary>
        /// Returns null without querying when no referencier is given. Otherwise it reads the
        /// type's link column from the matching non-quarantined row: for marque (9) it selects
        /// no_marque where typemapping = 9. Single quotes in the code are doubled so the literal
        /// stays valid.
        /// </summary>
        public static long? LoadNoTable(ContexteMetier ContexteMetier, TypeRefMapping TypeRefMapping, long? NoMappageReferencier, string Control)
        {
            if (!NoMappageReferencier.HasValue)
                return null;

            return (long?)ContexteMetier.SQLReader($"SELECT no_{TypeRefMapping.ToString()} FROM ref_mapping WHERE code_mapping = '{Control.Replace("'", "''")}' and typemapping = {(int)TypeRefMapping} and no_param_referencier = {NoMappageReferencier} AND quarantaine = 0");
        }

        public static MetierRefMapping LoadMetier(ContexteMetier ContexteMetier, TypeRefMapping TypeRefMapping, long? NoMappageReferencier, string Control)
        {
            if (!NoMappageReferencier.HasValue)
                return null;

            // Only the row id is read here; the full row is then loaded through
            // LoadFromRefMapping.
            var noRefMapping = (long?)ContexteMetier.SQLReader($"SELECT no_ref_mapping FROM ref_mapping WHERE code_mapping = '{Control.Replace("'", "''")}' and typemapping = {(int)TypeRefMapping} and no_param_referencier = {NoMappageReferencier} AND quarantaine = 0");
            if (noRefMapping.HasValue)
                return LoadFromRefMapping(ContexteMetier, noRefMapping.Value);
            else
            {
                // Nothing matched, so an unsaved row is returned with Importation set, which lets
                // it pass ListCheckData until the caller fills NoLien.
                return new MetierRefMapping(TypeRefMapping)
                {
                    Importation = true,
                    CodeMapping = Control,
                    NoParamReferencier = NoMappageReferencier,
                };
            }
        }
        #endregion

        #region SubClass
        /// <summary>
        /// Table description for ref_mapping; on construction it forces the quarantaine column to
        /// read-write.
        /// </summary>
        class Ref_Ref_Mapping : TRefTable
        {
            public Ref_Ref_Mapping()
                : base("ref_mapping")
            {
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(RepCommon.TypeRW.ReadWrite, new[] { "quarantaine" });
                };
            }

        }

        #endregion
    }
}
