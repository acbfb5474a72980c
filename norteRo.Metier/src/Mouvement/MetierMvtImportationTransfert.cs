/*
 * Imports transfer lines into stock movements, grouping lines that share an import key into one
 * movement and saving them in blocks. ImportationTransfert sorts the lines by a criterion key,
 * creates a movement for each new uniqueness key or reuses one from DicMetierMvt, and sets size
 * quantities on its transfer. Each movement opens a transaction when it is created; block saves
 * run whenever the criterion key changes, and all movements are committed together at the end or
 * rolled back on failure. The two AJour methods forward to ImportationTransfertAJourX with fixed
 * flags.
 */
using logger;
using LoadResources;
using RepCommon;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using TemplateObjet;

namespace norteRo.Metier.Mouvement
{
    public partial class MetierMvt
    {  
        /// <summary>
        /// When TypeUniversalMvt is left at Aucun, each line's own movement type is used, and
        /// PolitiqueDeSaisie at Aucune leaves the entry policy unset. DicMetierMvt is filled as
        /// movements are created, so a caller can pass in movements to extend.
        /// </summary>
        public static void ImportationTransfert(
            ContexteMetier ContexteMetier,
            Dictionary<string, LigneTra> DicLignes,
            Dictionary<string, MetierMvt> DicMetierMvt,
            string Libelle,
            decimal Coef_Pa,
            TypeUniversalMvt TypeUniversalMvt = TypeUniversalMvt.Aucun,
            PolitiqueDeSaisie PolitiqueDeSaisie = PolitiqueDeSaisie.Aucune,
            Instructions ListInsPlus = null,
            ULog ULog = null,
            bool ClotureAuto = true,
            bool AutoCoef = false
            )
        {
            MetierMvt metier = null;

            // Log messages go to the given log, or to the context log when none is passed.
            ULog ulog = ULog ?? ContexteMetier.Logs;
            ContexteMetier.ProgressTraitment.Stats.ClearSteps();
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Pré-calcul du bon"), LoadPack.Translate("Préparation de la validation du bon"), true));
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(
                LoadPack.Translate("Enregistrement des données dans la base"),
                LoadPack.Translate(
                    "Enregistre les données des bons dans la base.\nAucune donnée ne sera réellement enregistrée avant la fin de cette opération"), true));

            // Step 0 counts one unit per input line, including lines skipped later for having no
            // sizes.
            ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, DicLignes.Count);

            // hTagCde caches, per order tag, the order numbers found for it, and hTagMagasin
            // caches the store of the first row read, so each tag is queried only once.
            Dictionary<string, List<long>> hTagCde = new Dictionary<string, List<long>>();
            Dictionary<string, long> hTagMagasin = new Dictionary<string, long>();
            List<LigneTra> AllLine = new List<LigneTra>();
            AllLine.AddRange(DicLignes.Values);

            // Sorting by the criterion key makes lines of one group consecutive, so a key change
            // marks the end of a group: keys B, A, A are processed as A, A, B, with a block save
            // between the second A and B and another after B.
            AllLine.Sort((x, y) =>
            {
                return CalculCleUniciteCritereImport(x).CompareTo(CalculCleUniciteCritereImport(y));
            });

            try
            {
                string GroupKey = null;
                metier = null;
                bool SauveRequired = false;
                foreach (LigneTra line in AllLine)
                {
                    ContexteMetier.ProgressTraitment.CancelCheck();
                    // Lines without any sizes are skipped entirely and never create a movement.
                    if (line.Tailles.Count > 0)
                    {
                        // At this point metier still refers to the previous line's movement, so
                        // the pending group is saved before the new key's line is handled.
                        if (SauveRequired && GroupKey != CalculCleUniciteCritereImport(line))
                        {
                            metier._ForceSauveEntete = true;
                            metier.OnAvantSauvegarde(ContexteMetier);
                            metier.BlockSauvegarde();
                            SauveRequired = false;
                            GroupKey = CalculCleUniciteCritereImport(line);
                        }
                        // An empty tag means the line is not tied to an order. A tag that matches
                        // no rows still gets an empty list but no store entry, so its lines take
                        // the plain creation path below.
                        if (line.TagCde != "" && !hTagCde.ContainsKey(line.TagCde))
                        {
                            hTagCde.Add(line.TagCde, new List<long>());
                            ContexteMetier.SQLReader($"SELECT no_entcde, no_magasin FROM entcde WHERE tag = '{line.TagCde.Replace("'", "''")}'", data =>
                            {
                                hTagCde[line.TagCde].Add(data.DataReader.GetInt64(0));
                                if (!hTagMagasin.ContainsKey(line.TagCde))
                                    hTagMagasin.Add(line.TagCde, data.DataReader.GetInt64(1));
                            });
                        }

                        // Lines with the same uniqueness key share one movement, even when their
                        // criterion keys differ.
                        string CleUniciteImport = CalculCleUniciteImport(line);
                        if (!DicMetierMvt.ContainsKey(CleUniciteImport))
                        {
                            if (line.TagCde != "" && hTagMagasin.ContainsKey(line.TagCde))
                            {
                                TypeUniversalMvt UniversalMvt = TypeUniversalMvt == TypeUniversalMvt.Aucun ? line.TypeUniversalMvt : TypeUniversalMvt;
                                // A tag linked to orders turns emission and reception kinds into
                                // EmissionVteCdeTra and order or preparation kinds into
                                // PrepaVteCdeTra. Both attach the tag's orders and use the order's
                                // store as the receiving store; other kinds are created unchanged.
                                switch (UniversalMvt)
                                {
                                    case TypeUniversalMvt.EmissionTra:
                                    case TypeUniversalMvt.EmissionVteTra:
                                    case TypeUniversalMvt.ReceptionTra:
                                    case TypeUniversalMvt.ReceptionAchTra:
                                        {
                                            UniversalMvt = TypeUniversalMvt.EmissionVteCdeTra;
                                            metier = CreateMvt(ContexteMetier, UniversalMvt);
                                            metier.AddBonCde(ContexteMetier, hTagCde[line.TagCde].ToArray());
                                            metier.SetMagasinReception(hTagMagasin[line.TagCde]);
                                            break;
                                        }
                                    case TypeUniversalMvt.CommandInterne:
                                    case TypeUniversalMvt.PrepaTra:
                                    case TypeUniversalMvt.CommandInterneVte:
                                    case TypeUniversalMvt.PrepaTraVte:
                                        {
                                            UniversalMvt = TypeUniversalMvt.PrepaVteCdeTra;
                                            metier = CreateMvt(ContexteMetier, UniversalMvt);
                                            metier.AddBonCde(ContexteMetier, hTagCde[line.TagCde].ToArray());
                                            metier.SetMagasinReception(hTagMagasin[line.TagCde]);
                                            break;
                                        }
                                    default:
                                        {
                                            metier = CreateMvt(ContexteMetier, UniversalMvt);
                                            break;
                                        }
                                }
                            }
                            else
                                metier = CreateMvt(ContexteMetier, TypeUniversalMvt == TypeUniversalMvt.Aucun ? line.TypeUniversalMvt : TypeUniversalMvt);

                            // Only the emitting and receiving stores of this first line are
                            // selected for the movement.
                            metier.SetAllMagasins(false);
                            metier.SetMagasins((long)line.No_MagasinE, true);
                            metier.SetMagasins((long)line.No_MagasinR, true);
                            metier.SetMvtEntCoefPa(Coef_Pa);
                            metier.SetMvtEntDateValeur(line.DateTra);
                            metier.SetMvtEntNoCollection((long)line.No_Collection);
                            metier.SetMvtEntLibelle(Libelle);
                            if (PolitiqueDeSaisie != PolitiqueDeSaisie.Aucune)
                                metier.SetMvtEntPolitiqueDeSaisie(PolitiqueDeSaisie);
                            // A value of -1 on the line leaves the cession or shop price policy at
                            // its default.
                            if (line.PolitiquePrixCession != -1)
                                metier.SetMvtEntPolitiquePrixCession((PolitiquePrixCession)line.PolitiquePrixCession, ContexteMetier);
                            if (line.PolitiquePrixBoutique != -1)
                                metier.SetMvtEntPolitiquePrixBoutique((PolitiquePrixBoutique)line.PolitiquePrixBoutique);

                            // The receiving movement may come back null, in which case only the
                            // emitting side is tagged.
                            metier.AddEnteteTransfert((long)line.No_MagasinE, (long)line.No_MagasinR, out var MvtMagasinEmi, out var MvtMagasinRece);
                            metier.SetMvtMagasinsTag(MvtMagasinEmi, line.TagTra);
                            if (MvtMagasinRece != null)
                              metier.SetMvtMagasinsTag(MvtMagasinRece, line.TagTra);

                            // A true result ends the whole import at once, before this movement is
                            // added to DicMetierMvt or given its transaction.
                            if (ControlMetier(metier, ulog, DicMetierMvt, ContexteMetier))
                                return;

                            metier.SetAutoCoefficient(AutoCoef);
                            DicMetierMvt.Add(CleUniciteImport, metier);

                            // The handler below must capture this copy, because metier itself is
                            // reassigned for later lines and the handler would otherwise act on
                            // whichever movement it holds when closure fires.
                            MetierMvt metierCloture = metier;
                            // When the transaction closes and ClotureAuto is set, the movement is
                            // validated and a negative journal entry is written for it alone.
                            metier.BeginTransation(ContexteMetier, true, true).InterContexteTransaction.EvCloture += (sender, e) =>
                                {
                                    if (ClotureAuto)
                                    {
                                        metierCloture.SetValideMvt(ContexteMetier, false);
                                        Dictionary<string, MetierMvt> hlist = new Dictionary<string, MetierMvt>();
                                        hlist.Add("", metierCloture);
                                        EcritureJournalNegatif(ContexteMetier, true, hlist, ulog);
                                    }
                                };
                        }
                        else
                        {
                            // An existing movement gets another transfer header for this line's
                            // stores, and its store coefficients are recomputed.
                            metier = DicMetierMvt[CleUniciteImport];
                            metier.AddEnteteTransfert((long)line.No_MagasinE, (long)line.No_MagasinR, out var MvtMagasinEmi, out var MvtMagasinRece);
                            metier.SetMvtMagasinsTag(MvtMagasinEmi, line.TagTra);
                            if (MvtMagasinRece != null)
                                metier.SetMvtMagasinsTag(MvtMagasinRece, line.TagTra);
                            metier.SetCoefMvtMagasin();
                        }
                        // A linked line receives this movement's identifiers only once; whichever
                        // movement reaches it first supplies them.
                        if (line.LienLigneTra != null && line.LienLigneTra.No_MvtMagasinsLien.Count == 0)
                            line.LienLigneTra.No_MvtMagasinsLien.AddRange(metier.GetMvtMagasinsMagicField());
                        metier.AddLien(line.No_MvtMagasinsLien);

                        // The modification criterion is loaded only at the start of a group,
                        // meaning the first line or the first line after a block save. Later lines
                        // of the same group reuse it.
                        if (!SauveRequired)
                            metier.LoadCritMod(ContexteMetier, (long)line.No_CritMod);

                        // If no transfer exists for these stores and criterion, the line's
                        // quantities are dropped and no save is marked as pending.
                        MvtTransfert leTransfert = metier.GetTransfert((long)line.No_MagasinE, (long)line.No_MagasinR, (long)line.No_CritMod, MvtTransfert.TypeLigneAffiche.Demande);
                        if (leTransfert != null)
                        {
                            foreach (LigneTra.CTailles tailleLine in line.Tailles.Values)
                            {
                                leTransfert.SetQuantite(ContexteMetier, tailleLine.Ordre, tailleLine.Qte);
                            }
                            // The group key is updated only after quantities are actually set, so
                            // the next key change triggers a save of this movement.
                            SauveRequired = true;
                            GroupKey = CalculCleUniciteCritereImport(line);
                        }
                    }
                }

                // The last group is never followed by a key change, so it is saved here.
                if (SauveRequired)
                {
                    metier._ForceSauveEntete = true;
                    metier.OnAvantSauvegarde(ContexteMetier);
                    metier.BlockSauvegarde();
                }

                try
                {
                    // The break stops after the first movement in the dictionary, so ListInsPlus
                    // goes into a single block save of up to 30.
                    if (ListInsPlus != null)
                    {
                        foreach (KeyValuePair<string, MetierMvt> item in DicMetierMvt)
                        {
                            var oldT = item.Value.JobTypes;
                            try
                            {
                                item.Value.SauvegardeParBlock(30, ListInsPlus);
                                break;
                            }
                            finally
                            {
                                // The job types are restored even when the block save throws.
                                item.Value.JobTypes = oldT;
                            }
                        }
                    }
                    // Every movement is committed only after all lines are processed, so a failure
                    // earlier in the import leaves nothing committed.
                    foreach (KeyValuePair<string, MetierMvt> item in DicMetierMvt)
                    {
                        item.Value.Commit();
                    }
                }
                catch (CancelException)
                {
                    foreach (MetierMvt item in DicMetierMvt.Values)
                    {
                        item.RollBack();
                    }
                }
                catch
                {
                    foreach (MetierMvt item in DicMetierMvt.Values)
                    {
                        item.RollBack();
                    }
                    throw;
                }
            }
            catch (CancelException)
            {
                foreach (MetierMvt item in DicMetierMvt.Values)
                {
                    item.RollBack();
                }
            }
            catch
            {
                foreach (MetierMvt item in DicMetierMvt.Values)
                {
                    item.RollBack();
                }
                throw;
            }
        }

        public static void ImportationTransfertAJourCommande(
            ContexteMetier ContexteMetier,
            Dictionary<string, LigneTra> DicLignes,
            Dictionary<string, MetierMvt> DicMetierMvt,
            string Libelle,
            decimal Coef_Pa,
            List<long> BonCdes,
            bool Reliquat,
            bool Preparation,
            DateTime? DateValidite,
            Dictionary<string, RefErreur> DicModeleErreur,
            Instructions ListInsPlus = null,
            ULog ulog = null)
        {
            // The order variant passes its coefficient, preparation flag and true as the mode flag
            // to the shared routine.
            ImportationTransfertAJourX(ContexteMetier, DicLignes, DicMetierMvt, Libelle, Coef_Pa, BonCdes, Reliquat, Preparation, DateValidite,
                ListInsPlus, ulog, true, DicModeleErreur);
        }
        public static void ImportationTransfertAJourTransfert(
            ContexteMetier ContexteMetier,
            Dictionary<string, LigneTra> DicLignes,
            Dictionary<string, MetierMvt> DicMetierMvt,
            string Libelle,
            List<long> BonTra,
            bool Reliquat,
            DateTime? DateValidite, 
            Dictionary<string, RefErreur> DicModeleErreur,
            Instructions ListInsPlus = null,
            ULog ulog = null)
        {
            // The transfer variant passes -1 as the coefficient, false for preparation and false
            // as the mode flag.
            ImportationTransfertAJourX(ContexteMetier, DicLignes, DicMetierMvt, Libelle, -1, BonTra, Reliquat, false, DateValidite,
                ListInsPlus, ulog, false, DicModeleErreur);
        }
    }
}
