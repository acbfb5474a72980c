/*
 * Runs a console example against the database in three steps. It saves a brand mapping and reloads
 * it by its new number. It saves kilometre valuations, counts and lists them, then purges them.
 * Finally it imports two transfers and reads their receiving side back. The context acts as
 * profile 1 throughout.
 */
using System;
using System.Collections.Generic;
using norteRo.Metier.Import;
using norteRo.Metier.Mouvement;
using norteRo.Metier.Mouvement.Entrer;
using RepGestionBase;

namespace norteRo.Metier.Exemple
{
    // Exemple : un mappage, une valorisation et l'import de deux transferts, relus dans la base
    static class Program
    {
        static void Main()
        {
            var ctx = new ContexteMetier();
            ctx.UserParams.No_Profil = 1;

            #region Mappage
            var mapping = new MetierRefMapping(MetierRefMapping.TypeRefMapping.marque) { CodeMapping = " ABC ", NoParamReferencier = 1, NoLien = 42 };
            mapping.Sauvegarde(ctx);
            // NoRefMapping is read with .Value, so this needs Sauvegarde to have filled the
            // number; the code is printed between quotes so any spaces kept around " ABC " show.
            var relu = MetierRefMapping.LoadFromRefMapping(ctx, mapping.NoRefMapping.Value);
            Console.WriteLine($"Mappage {relu.NoRefMapping} : {relu.TypeMapping} '{relu.CodeMapping}' -> {relu.NoLien}");
            #endregion

            #region Valorisation
            var vk = new ValorisationKilometre(1);
            vk.AddVks(100, null, 12.5m);
            vk.AddVks(100, null, 14m, true);
            vk.AddLigneVks(100, null, 1000);
            vk.Sauvegarde(ctx);
            Console.WriteLine($"Valorisations du profil 1 : {vk.CptValorisation(ctx)}");
            ctx.SQLReader("SELECT no_critmod, pa, pcf FROM valorisation WHERE no_profil = 1", data =>
                Console.WriteLine($"  modèle {data.DataReader.GetInt64(0)} : pa {data.DataReader.GetDecimal(1)}, pcf {data.DataReader.GetDecimal(2)}"));
            vk.PurgeSaisie(ctx);
            #endregion

            #region Transferts
            // Adds two article rows for model 200, with ordre 1 and 2, only when no article for
            // model 200 exists, so reruns add nothing; the sizes below use these two orders.
            ctx.SQLReader("INSERT INTO article (no_critmod, ordre) SELECT 200, o FROM generate_series(1, 2) o WHERE NOT EXISTS (SELECT 1 FROM article WHERE no_critmod = 200)");
            // Ticks make the label differ on each run, so the final query finds only this run's
            // transfers.
            string libelle = "Exemple " + DateTime.Now.Ticks;
            var lignes = new Dictionary<string, LigneTra>();
            // Both lines leave store 1, for stores 2 and 3. Size 1 has quantity 3 on each, and
            // size 2 takes the receiver's number as quantity (2 for T1, 3 for T2), so the printed
            // rows can be told apart.
            foreach (var (tag, recepteur) in new[] { ("T1", 2L), ("T2", 3L) })
            {
                var ligne = new LigneTra { TagTra = tag, No_MagasinE = 1, No_MagasinR = recepteur, No_Collection = 5, No_CritMod = 200 };
                ligne.Tailles[1] = new LigneTra.CTailles { Ordre = 1, Qte = 3 };
                ligne.Tailles[2] = new LigneTra.CTailles { Ordre = 2, Qte = recepteur };
                lignes.Add(tag, ligne);
            }
            MetierMvt.ImportationTransfert(ctx, lignes, new Dictionary<string, MetierMvt>(), libelle, 1.1m);
            // NOT m.emission keeps only the receiving store's side; rows are sorted by movement
            // number, then by size order.
            ctx.SQLReader($@"SELECT e.no_entmvt, m.no_magasin, m.tag, d.ordre, d.qte FROM entmvt e JOIN mvtmagasin m USING(no_entmvt)
JOIN ligmvt l USING(no_entmvt) JOIN detmvt d USING(no_ligmvt) WHERE e.libelle = '{libelle}' AND NOT m.emission ORDER BY 1, 4", data =>
                Console.WriteLine($"Transfert {data.DataReader.GetInt64(0)} vers {data.DataReader.GetInt64(1)} ({data.DataReader.GetString(2)}) : taille {data.DataReader.GetInt32(3)} x {data.DataReader.GetDecimal(4)}"));
            #endregion
        }
    }
}
