// Stand-in for the rest of the maker's stock-movement engine: the other parts of the partial class MetierMvt
// (MetierMvtImportationTransfert.cs is the project's own part) and the types it uses. A movement is stored in
// entmvt, with its stores (mvtmagasin), its lines per model (ligmvt), their quantities per size (detmvt) and
// the orders it comes from (cdemvt). Compiled into norteRoMetier.
using System;
using System.Collections.Generic;
using System.Linq;
using logger;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace norteRo.Metier.Mouvement
{
    public enum TypeUniversalMvt { Aucun, EmissionTra, EmissionVteTra, ReceptionTra, ReceptionAchTra, EmissionVteCdeTra, CommandInterne, PrepaTra, CommandInterneVte, PrepaTraVte, PrepaVteCdeTra }
    public enum PolitiqueDeSaisie { Aucune, Emission, Reception }
    public enum PolitiquePrixCession { PrixAchat, PrixVente }
    public enum PolitiquePrixBoutique { Emetteur, Recepteur }

    public class RefErreur
    {
        public RefErreur(LigneTra Ligne, string Message)
        {
            this.Ligne = Ligne;
            this.Message = Message;
        }
        public LigneTra Ligne { get; }
        public string Message { get; }
    }

    // Une ligne d'import : un modèle transféré d'un magasin à un autre, taille par taille
    public class LigneTra
    {
        public class CTailles
        {
            public int Ordre { get; set; }
            public decimal Qte { get; set; }
        }

        public Dictionary<int, CTailles> Tailles { get; } = new Dictionary<int, CTailles>();
        public TypeUniversalMvt TypeUniversalMvt { get; set; } = TypeUniversalMvt.EmissionTra;
        public string TagCde { get; set; } = "";
        public string TagTra { get; set; } = "";
        public long? No_MagasinE { get; set; }
        public long? No_MagasinR { get; set; }
        public long? No_Collection { get; set; }
        public long? No_CritMod { get; set; }
        public DateTime DateTra { get; set; } = DateTime.Today;
        public int PolitiquePrixCession { get; set; } = -1;
        public int PolitiquePrixBoutique { get; set; } = -1;
        public LigneTra LienLigneTra { get; set; }
        public List<MagicField> No_MvtMagasinsLien { get; } = new List<MagicField>();
    }

    // Les quantités d'un modèle entre deux magasins d'un mouvement
    public class MvtTransfert
    {
        public enum TypeLigneAffiche { Demande, Expedie, Recu }

        readonly MetierMvt _Mvt;
        readonly TClassTable _LigMvt;

        internal MvtTransfert(MetierMvt Mvt, TClassTable LigMvt)
        {
            _Mvt = Mvt;
            _LigMvt = LigMvt;
        }

        public void SetQuantite(ContexteMetier ContexteMetier, int Ordre, decimal Qte)
        {
            var detmvts = _LigMvt.GetTables("detmvt");
            var det = detmvts.FirstOrDefault(d => Convert.ToInt32(d["ordre"]) == Ordre) ?? detmvts.AddNewClassTable();
            det["ordre"] = Ordre;
            det["no_article"] = _Mvt.Article(ContexteMetier, (long)_LigMvt["no_critmod"], Ordre);
            det["qte"] = Qte;
        }
    }

    public partial class MetierMvt : CMetier
    {
        TClassTable _Entmvt;
        bool _ForceSauveEntete;
        bool _TousMagasins = true;
        readonly HashSet<long> _Magasins = new HashSet<long>();
        long? _NoMagasinReception;
        readonly Dictionary<long, Dictionary<int, long>> _Articles = new Dictionary<long, Dictionary<int, long>>();

        MetierMvt()
        {
            JobTypes = RepCommon.Constantes.JobTypes.LocalSynchrone;
        }

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Entmvt = new TClassTable(Parent, new Ref_Entmvt(), ContexteCMetier);
            return new[] { _Entmvt };
        }

        TClassTables MvtMagasins { get { return _Entmvt.GetTables("mvtmagasin"); } }

        #region Création / chargement
        public static MetierMvt CreateMvt(ContexteMetier ContexteMetier, TypeUniversalMvt TypeUniversalMvt)
        {
            var metier = new MetierMvt();
            metier._Entmvt["flag_type"] = (int)TypeUniversalMvt;
            return metier;
        }

        static MetierMvt LoadMvt(ContexteMetier ContexteMetier, long No_Entmvt)
        {
            var metier = new MetierMvt();
            metier.Load(ContexteMetier, new ChampWhere("entmvt", $"entmvt.no_entmvt = {No_Entmvt}", "", ""));
            if (metier._Entmvt.Key == null)
                throw new InvalidOperationException($"Mouvement {No_Entmvt} inconnu");
            return metier;
        }

        public void LoadCritMod(ContexteMetier ContexteMetier, long No_CritMod)
        {
            if (_Articles.ContainsKey(No_CritMod))
                return;
            var tailles = new Dictionary<int, long>();
            ContexteMetier.SQLReader($"SELECT ordre, no_article FROM article WHERE no_critmod = {No_CritMod}", data =>
                tailles[data.DataReader.GetInt32(0)] = data.DataReader.GetInt64(1));
            _Articles[No_CritMod] = tailles;
        }

        internal long Article(ContexteMetier ContexteMetier, long No_CritMod, int Ordre)
        {
            LoadCritMod(ContexteMetier, No_CritMod);
            if (!_Articles[No_CritMod].TryGetValue(Ordre, out var no))
                throw new InvalidOperationException($"Le modèle {No_CritMod} n'a pas de taille {Ordre}");
            return no;
        }
        #endregion

        #region Entête
        public void SetAllMagasins(bool Tous)
        {
            _TousMagasins = Tous;
            _Magasins.Clear();
        }

        public void SetMagasins(long No_Magasin, bool Actif)
        {
            if (Actif)
                _Magasins.Add(No_Magasin);
            else
                _Magasins.Remove(No_Magasin);
        }

        public void SetMagasinReception(long No_Magasin) { _NoMagasinReception = No_Magasin; }
        public void SetMvtEntCoefPa(decimal Coef) { _Entmvt["coef_pa"] = Coef; }
        public void SetMvtEntDateValeur(DateTime Date) { _Entmvt["date_valeur"] = Date; }
        public void SetMvtEntNoCollection(long No_Collection) { _Entmvt["no_collection"] = No_Collection; }
        public void SetMvtEntLibelle(string Libelle) { _Entmvt["libelle"] = Libelle; }
        public void SetMvtEntPolitiqueDeSaisie(PolitiqueDeSaisie Politique) { _Entmvt["politique_saisie"] = (int)Politique; }
        public void SetMvtEntPolitiquePrixCession(PolitiquePrixCession Politique, ContexteMetier ContexteMetier) { _Entmvt["politique_prix_cession"] = (int)Politique; }
        public void SetMvtEntPolitiquePrixBoutique(PolitiquePrixBoutique Politique) { _Entmvt["politique_prix_boutique"] = (int)Politique; }
        public void SetAutoCoefficient(bool Auto) { _Entmvt["auto_coef"] = Auto; }

        public void AddBonCde(ContexteMetier ContexteMetier, long[] No_Entcdes)
        {
            var cdes = _Entmvt.GetTables("cdemvt");
            foreach (var no in No_Entcdes.Where(n => !cdes.Any(c => (long)c["no_entcde"] == n)))
                cdes.AddNewClassTable()["no_entcde"] = no;
        }
        #endregion

        #region Magasins du mouvement
        TClassTable MvtMagasin(long No_Magasin, bool Emission)
        {
            var mvtMag = MvtMagasins.FirstOrDefault(m => (long)m["no_magasin"] == No_Magasin && (bool)m["emission"] == Emission);
            if (mvtMag == null)
            {
                mvtMag = MvtMagasins.AddNewClassTable();
                mvtMag["no_magasin"] = No_Magasin;
                mvtMag["emission"] = Emission;
                mvtMag["coef_pa"] = _Entmvt["coef_pa"];
            }
            return mvtMag;
        }

        // Le magasin récepteur est celui de la commande quand le mouvement en vient
        public void AddEnteteTransfert(long No_MagasinE, long No_MagasinR, out TClassTable MvtMagasinEmi, out TClassTable MvtMagasinRece)
        {
            long reception = _NoMagasinReception ?? No_MagasinR;
            MvtMagasinEmi = MvtMagasin(No_MagasinE, true);
            MvtMagasinRece = reception == No_MagasinE ? null : MvtMagasin(reception, false);
        }

        public void SetMvtMagasinsTag(TClassTable MvtMagasin, string Tag) { MvtMagasin["tag"] = Tag; }

        public void SetCoefMvtMagasin()
        {
            foreach (var mvtMag in MvtMagasins)
                mvtMag["coef_pa"] = _Entmvt["coef_pa"];
        }

        public IEnumerable<MagicField> GetMvtMagasinsMagicField()
        {
            return MvtMagasins.Select(m => m.MagicField);
        }

        // Lie les magasins de ce mouvement à ceux d'un autre mouvement
        public void AddLien(List<MagicField> No_MvtMagasinsLien)
        {
            int i = 0;
            foreach (var mvtMag in MvtMagasins.Take(No_MvtMagasinsLien.Count))
                mvtMag.SetMagicField("no_mvtmagasinlien", No_MvtMagasinsLien[i++]);
        }

        bool Accepte(LigneTra Ligne)
        {
            return MvtMagasins.Any(m => (bool)m["emission"] == false && (long)m["no_magasin"] == Ligne.No_MagasinR) || _NoMagasinReception == Ligne.No_MagasinR;
        }
        #endregion

        #region Lignes
        public MvtTransfert GetTransfert(long No_MagasinE, long No_MagasinR, long No_CritMod, MvtTransfert.TypeLigneAffiche TypeLigneAffiche)
        {
            long reception = _NoMagasinReception ?? No_MagasinR;
            if (!MvtMagasins.Any(m => (long)m["no_magasin"] == No_MagasinE && (bool)m["emission"]))
                return null;

            var ligmvts = _Entmvt.GetTables("ligmvt");
            var ligne = ligmvts.FirstOrDefault(l => (long)l["no_magasin_e"] == No_MagasinE && (long)l["no_magasin_r"] == reception && (long)l["no_critmod"] == No_CritMod);
            if (ligne == null)
            {
                ligne = ligmvts.AddNewClassTable();
                ligne["no_magasin_e"] = No_MagasinE;
                ligne["no_magasin_r"] = reception;
                ligne["no_critmod"] = No_CritMod;
            }
            return new MvtTransfert(this, ligne);
        }
        #endregion

        #region Sauvegarde
        public void OnAvantSauvegarde(ContexteMetier ContexteMetier)
        {
            if (_ForceSauveEntete)
                _Entmvt["qte"] = _Entmvt.GetTables("ligmvt").SelectMany(l => l.GetTables("detmvt")).Sum(d => (decimal)d["qte"]);
        }

        public void BlockSauvegarde()
        {
            SauvegardeTransaction();
            _ForceSauveEntete = false;
        }

        public void SauvegardeParBlock(int Taille, Instructions Instructions)
        {
            SauvegardeTransaction();
            for (int i = 0; i < Instructions.Count; i += Taille)
            {
                var block = new Instructions();
                block.AddRange(Instructions.Skip(i).Take(Taille));
                ExecuteTransaction(block);
            }
        }

        public void SetValideMvt(ContexteMetier ContexteMetier, bool Annulation)
        {
            _Entmvt["maj"] = 1;
            _Entmvt["annulation"] = Annulation;
            SauvegardeTransaction();
        }

        static bool ControlMetier(MetierMvt Metier, ULog ULog, Dictionary<string, MetierMvt> DicMetierMvt, ContexteMetier ContexteMetier)
        {
            var erreurs = new List<string>();
            if (Metier._Entmvt["no_collection"] == null)
                erreurs.Add("collection non définie");
            if (!Metier._TousMagasins)
                erreurs.AddRange(Metier.MvtMagasins.Where(m => !Metier._Magasins.Contains((long)m["no_magasin"])).Select(m => $"magasin {m["no_magasin"]} non autorisé"));

            foreach (var e in erreurs)
                ULog.Error(new Exception(e));
            // Une erreur annule les mouvements déjà commencés : rien ne reste à moitié fait
            if (erreurs.Count > 0)
                foreach (var metier in DicMetierMvt.Values)
                    metier.RollBack();
            return erreurs.Count > 0;
        }

        static void EcritureJournalNegatif(ContexteMetier ContexteMetier, bool Validation, Dictionary<string, MetierMvt> DicMetierMvt, ULog ULog)
        {
            foreach (var metier in DicMetierMvt.Values)
                ULog.Info($"Journal des négatifs du bon {metier._Entmvt["no_entmvt"]}");
        }

        static string CalculCleUniciteImport(LigneTra Ligne)
        {
            return $"{Ligne.TagCde}|{Ligne.TagTra}|{Ligne.No_MagasinE}|{Ligne.No_Collection}|{Ligne.DateTra:yyyyMMdd}|{(int)Ligne.TypeUniversalMvt}";
        }

        static string CalculCleUniciteCritereImport(LigneTra Ligne)
        {
            return CalculCleUniciteImport(Ligne) + "|" + Ligne.No_CritMod;
        }
        #endregion

        #region Mise à jour de bons existants
        // Commande : les lignes font un mouvement de chaque commande ; sinon elles mettent à jour les transferts donnés
        static void ImportationTransfertAJourX(ContexteMetier ContexteMetier, Dictionary<string, LigneTra> DicLignes, Dictionary<string, MetierMvt> DicMetierMvt,
            string Libelle, decimal Coef_Pa, List<long> Bons, bool Reliquat, bool Preparation, DateTime? DateValidite,
            Instructions ListInsPlus, ULog ulog, bool Commande, Dictionary<string, RefErreur> DicModeleErreur)
        {
            try
            {
                foreach (var no in Bons)
                {
                    MetierMvt metier;
                    if (Commande)
                    {
                        metier = CreateMvt(ContexteMetier, Preparation ? TypeUniversalMvt.PrepaVteCdeTra : TypeUniversalMvt.EmissionVteCdeTra);
                        metier.AddBonCde(ContexteMetier, new[] { no });
                        metier.SetMagasinReception((long)ContexteMetier.SQLReader($"SELECT no_magasin FROM entcde WHERE no_entcde = {no}"));
                    }
                    else
                        metier = LoadMvt(ContexteMetier, no);

                    if (Libelle != null)
                        metier.SetMvtEntLibelle(Libelle);
                    if (Coef_Pa >= 0)
                        metier.SetMvtEntCoefPa(Coef_Pa);
                    metier._Entmvt["reliquat"] = Reliquat;
                    if (DateValidite.HasValue)
                        metier._Entmvt["date_validite"] = DateValidite.Value;
                    metier.BeginTransation(ContexteMetier, true, true);
                    DicMetierMvt[no.ToString()] = metier;
                }

                foreach (var line in DicLignes.Values.Where(l => l.Tailles.Count > 0))
                {
                    var metier = DicMetierMvt.Values.FirstOrDefault(m => m.Accepte(line));
                    if (metier == null)
                    {
                        var erreur = new RefErreur(line, $"Aucun bon pour le magasin {line.No_MagasinR}");
                        DicModeleErreur[CalculCleUniciteCritereImport(line)] = erreur;
                        (ulog ?? ContexteMetier.Logs).Info(erreur.Message);
                        continue;
                    }
                    // Le mouvement fait d'une commande prend la date et la collection de ses lignes
                    if (Commande)
                    {
                        metier.SetMvtEntDateValeur(line.DateTra);
                        metier.SetMvtEntNoCollection((long)line.No_Collection);
                    }
                    metier.AddEnteteTransfert((long)line.No_MagasinE, (long)line.No_MagasinR, out var MvtMagasinEmi, out var MvtMagasinRece);
                    metier.SetMvtMagasinsTag(MvtMagasinEmi, line.TagTra);
                    if (MvtMagasinRece != null)
                        metier.SetMvtMagasinsTag(MvtMagasinRece, line.TagTra);
                    foreach (LigneTra.CTailles tailleLine in line.Tailles.Values)
                        metier.GetTransfert((long)line.No_MagasinE, (long)line.No_MagasinR, (long)line.No_CritMod, MvtTransfert.TypeLigneAffiche.Demande)
                            .SetQuantite(ContexteMetier, tailleLine.Ordre, tailleLine.Qte);
                }

                foreach (var metier in DicMetierMvt.Values)
                {
                    metier._ForceSauveEntete = true;
                    metier.OnAvantSauvegarde(ContexteMetier);
                    metier.BlockSauvegarde();
                }
                if (ListInsPlus != null && DicMetierMvt.Count > 0)
                    DicMetierMvt.Values.First().SauvegardeParBlock(30, ListInsPlus);
                foreach (var metier in DicMetierMvt.Values)
                    metier.Commit();
            }
            catch
            {
                foreach (var metier in DicMetierMvt.Values)
                    metier.RollBack();
                throw;
            }
        }
        #endregion

        #region SubClass
        class Ref_Entmvt : TRefTable
        {
            public Ref_Entmvt()
                : base("entmvt")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new Ref_Table("mvtmagasin"));
                    new TClassTables(e.Parent, new Ref_LigMvt());
                    new TClassTables(e.Parent, new Ref_Table("cdemvt"));
                };
            }
        }

        class Ref_LigMvt : TRefTable
        {
            public Ref_LigMvt()
                : base("ligmvt")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new Ref_Table("detmvt"));
                };
            }
        }

        class Ref_Table : TRefTable
        {
            public Ref_Table(string Table)
                : base(Table)
            {
            }
        }
        #endregion
    }
}
