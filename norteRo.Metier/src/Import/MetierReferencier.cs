/*
 * Wraps one param_referencier row, which holds a supplier id, a mapping referencier id, XML data
 * and a label. LoadReferencier loads a row by id. CloneReferencier loads a row, turns it into a
 * new record with CloneNew, and, if the clone has no mapping referencier, points it at the source
 * id. The ref_mapping lookups in MetierRefMapping match that mapping referencier against
 * ref_mapping.no_param_referencier, so such a copy reads the source's mappings. ListCheckData
 * requires a supplier and a label.
 */
using RepGestionBase;
using RepMetier;
using System;
using System.Collections.Generic;

namespace norteRo.Metier.Import
{
    public class MetierReferencier : CMetier
    {
        private TClassTable _Param_Referencier;
        public MetierReferencier()
            : base()
        {
            // Unlike MetierRefMapping, saves run inside a client transaction with local
            // asynchronous replication.
            TransactionClient = true;
            RepPriorities = RepCommon.Constantes.RepPriorities.LocalAsync;

            EvApresSauvegardeAvantCommit += (sender, e) =>
            {
            };

        }
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Param_Referencier = new TClassTable(Parent, new Ref_ParamReferencier(), ContexteCMetier);

            return new[] { _Param_Referencier };
        }
        #region Property

        public long? NoParamReferencier { get { return (long?)_Param_Referencier["no_param_referencier"]; } }
        public long? NoFournisseur { get { return (long?)_Param_Referencier["no_fournisseur"]; } set { _Param_Referencier["no_fournisseur"] = value; } }
        public long? NoMappageReferencier { get { return (long?)_Param_Referencier["no_mappage_referencier"]; } set { _Param_Referencier["no_mappage_referencier"] = value; } }
        public string DonneeXml { get { return (string)_Param_Referencier["donneexml"]; } set { _Param_Referencier["donneexml"] = value; } }
        /// <summary>
        /// Trimmed and lowercased on write, so "  Stock " is stored as "stock".
        /// </summary>
        public string Libelle { get { return (string)_Param_Referencier["libelle"]; } set { _Param_Referencier["libelle"] = value?.Trim().ToLower(); } }
        #endregion

        public static MetierReferencier LoadReferencier(ContexteMetier Contexte, long no_param_referencier)
        {
            var metierRef = new MetierReferencier();

            metierRef.Load(Contexte, new ChampWhere("param_referencier", $"param_referencier.no_param_referencier = {no_param_referencier}", "", ""));

            return metierRef;
        }
        public static MetierReferencier CloneReferencier(ContexteMetier Contexte, long no_param_referencier)
        {
            var metierRef = new MetierReferencier();

            metierRef.Load(Contexte, new ChampWhere("param_referencier", $"param_referencier.no_param_referencier = {no_param_referencier}", "", ""));
            // The source id is read before CloneNew so it is still available once the object
            // stands for a new record.
            long? NoMapping = metierRef.NoParamReferencier;
            metierRef.CloneNew();

            // Example: cloning 42 when NoMappageReferencier is empty after CloneNew sets it to 42;
            // a non-empty value is left as it is.
            if (!metierRef.NoMappageReferencier.HasValue)
                metierRef.NoMappageReferencier = NoMapping;

            return metierRef;
        }

        /// <summary>
        /// Codes 1 and 3 are the only ones returned; code 3 tests only for null, so a blank label,
        /// which Libelle stores as "", passes.
        /// </summary>
        [ErreurAttribut(@"1 : Aucun compte de banque rélié
                         
                         3 : Le libellé n'est pas saisie")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            var l = new List<int>();

            if (!NoFournisseur.HasValue)
                l.Add(1);

            if (Libelle == null)
                l.Add(3);

            return l;
        }


        #region SubClass
        /// <summary>
        /// Table description binding this object to param_referencier.
        /// </summary>
        private class Ref_ParamReferencier : TRefTable
        {
            public Ref_ParamReferencier()
                : base("param_referencier")
            {
                EvConstruction += (sender, e) =>
                {
                };
            }

        }

        #endregion
    }
}
