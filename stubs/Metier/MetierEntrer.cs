// Stand-in for the maker's reception engine that ValorisationKilometre.ApplicationDePrix calls: cancelling and
// cloning a movement, loading, saving and closing a reception (entmvt), and the recalculation of temporary
// purchase prices, which only writes what it is asked to recalculate to the log. Compiled into norteRoMetier.
using System.Collections.Generic;
using logger;
using RepGestionBase;
using RepMetier;

namespace norteRo.Metier.Mouvement.Entrer
{
    public class MetierEntrer : CMetier
    {
        public enum CloneType { CollectionMagasin }

        TClassTable _Entmvt;

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Entmvt = new TClassTable(Parent, new Ref_Entmvt(), ContexteCMetier);
            return new[] { _Entmvt };
        }

        // Annule le mouvement et le remplace par une copie non validée, dont le numéro est ajouté à Clones
        public static void ChangmentDeX(ContexteMetier ContexteMetier, string Type, CloneType CloneType, long No_Entmvt,
            long? No_Magasin, long? No_Collection, System.DateTime? DateValeur, string Libelle, decimal? Coef_Pa, bool Valide, List<long> Clones)
        {
            ContexteMetier.Transaction(true);
            try
            {
                ContexteMetier.SQLReader($"UPDATE entmvt SET annulation = true WHERE no_entmvt = {No_Entmvt}");
                var clone = (long)ContexteMetier.SQLReader($@"INSERT INTO entmvt (flag_type, libelle, coef_pa, date_valeur, no_collection, qte, maj)
SELECT flag_type, libelle, coef_pa, date_valeur, no_collection, qte, 0 FROM entmvt WHERE no_entmvt = {No_Entmvt} RETURNING no_entmvt");
                ContexteMetier.SQLReader($@"INSERT INTO mvtmagasin (no_entmvt, no_magasin, emission, tag, coef_pa)
SELECT {clone}, no_magasin, emission, tag, coef_pa FROM mvtmagasin WHERE no_entmvt = {No_Entmvt}");
                foreach (var ligne in ContexteMetier.SqlQueryListInt64($"SELECT no_ligmvt FROM ligmvt WHERE no_entmvt = {No_Entmvt}"))
                {
                    var nouvelle = (long)ContexteMetier.SQLReader($@"INSERT INTO ligmvt (no_entmvt, no_critmod, no_magasin_e, no_magasin_r, no_ligmvtlien)
SELECT {clone}, no_critmod, no_magasin_e, no_magasin_r, no_ligmvt FROM ligmvt WHERE no_ligmvt = {ligne} RETURNING no_ligmvt");
                    ContexteMetier.SQLReader($@"INSERT INTO detmvt (no_ligmvt, no_article, ordre, qte, pa, pa_hc)
SELECT {nouvelle}, no_article, ordre, qte, pa, pa_hc FROM detmvt WHERE no_ligmvt = {ligne}");
                }
                ContexteMetier.Commit();
                Clones.Add(clone);
            }
            catch
            {
                ContexteMetier.RollBack();
                throw;
            }
        }

        public static MetierEntrer LoadReception(ContexteMetier ContexteMetier, long No_Entmvt)
        {
            var rec = new MetierEntrer();
            rec.Load(ContexteMetier, new ChampWhere("entmvt", $"entmvt.no_entmvt = {No_Entmvt}", "", ""));
            return rec;
        }

        public void SetAllMajPv(bool MajPv)
        {
            _Entmvt["maj_pv"] = MajPv;
        }

        public void Cloture(ContexteMetier ContexteMetier)
        {
            _Entmvt["maj"] = 1;
            Sauvegarde(ContexteMetier);
        }

        class Ref_Entmvt : TRefTable
        {
            public Ref_Entmvt()
                : base("entmvt")
            {
            }
        }
    }
}

namespace norteRo.Metier.Utilitaire
{
    public class ParametrePATemporel
    {
        public bool recalculRF;
        public bool reclaculTransfertFull;
    }

    public static class MetierPATemporel
    {
        public static void Calcul(ContexteMetier ContexteMetier, ParametrePATemporel Parametre, ULog ULog, List<long> No_Articles)
        {
            (ULog ?? ContexteMetier.Logs).Info($"Recalcul du PA temporel de {No_Articles.Count} article(s) (RF : {Parametre.recalculRF}, transferts : {Parametre.reclaculTransfertFull})");
        }
    }
}
