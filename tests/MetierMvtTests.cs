/*
 * Tests the MetierMvt transfer imports against the database. ImportationTransfert creates
 * movements from LigneTra lines, and the two AJour variants update an existing command or
 * transfer. Ligne builds a line with one quantity per size, and Modele inserts the article rows
 * those sizes must match. Lire flattens the receiving side of every movement with a given label
 * into one string the tests can compare. The tests check how lines group into movements, which
 * header fields are copied, how lines that don't fit are reported, and that a failure leaves no
 * movement behind.
 */
using System;
using System.Collections.Generic;
using norteRo.Metier.Mouvement;
using RepGestionBase;
using Xunit;

namespace Tests
{
    public class MetierMvtTests
    {
        /// <summary>
        /// Builds a line from an emitting store to a receiving store for one model. Quantities fill
        /// Tailles from key 1, so the first quantity is size order 1. Collection 5 and the 2 March
        /// 2026 date are the values the header assertions look for.
        /// </summary>
        static LigneTra Ligne(string tagTra, long emetteur, long recepteur, long modele, params decimal[] qtes)
        {
            var ligne = new LigneTra { TagTra = tagTra, No_MagasinE = emetteur, No_MagasinR = recepteur, No_Collection = 5, No_CritMod = modele, DateTra = new DateTime(2026, 3, 2) };
            for (int i = 0; i < qtes.Length; i++)
                ligne.Tailles[i + 1] = new LigneTra.CTailles { Ordre = i + 1, Qte = qtes[i] };
            return ligne;
        }

        /// <summary>
        /// Inserts one article row per size order, from 1 to tailles, under a fresh model number.
        /// For example, tailles 2 gives orders 1 and 2.
        /// </summary>
        static long Modele(ContexteMetier ctx, int tailles)
        {
            long modele = Base.Unique();
            ctx.SQLReader($"INSERT INTO article (no_critmod, ordre) SELECT {modele}, o FROM generate_series(1, {tailles}) o");
            return modele;
        }

        // "entmvt: magasin tag taille=qte ..." pour chaque mouvement du libellé, magasins récepteurs
        static string Lire(ContexteMetier ctx, string libelle)
        {
            var lignes = new List<string>();
            // Only the receiving side (NOT m.emission) is read. Each detail is matched to its
            // article by model and order, and results are sorted by store, model, then order so
            // the string is stable.
            ctx.SQLReader($@"SELECT m.no_magasin, m.tag, l.no_critmod, d.ordre, d.qte::int FROM entmvt e JOIN mvtmagasin m USING(no_entmvt)
JOIN ligmvt l ON l.no_entmvt = e.no_entmvt AND l.no_magasin_r = m.no_magasin JOIN detmvt d USING(no_ligmvt)
JOIN article a ON a.no_article = d.no_article AND a.no_critmod = l.no_critmod AND a.ordre = d.ordre
WHERE e.libelle = '{libelle}' AND NOT m.emission ORDER BY 1, 3, 4", data =>
                lignes.Add($"{data.DataReader.GetInt64(0)} {data.DataReader.GetString(1)} {data.DataReader.GetInt64(2)}:{data.DataReader.GetInt32(3)}={data.DataReader.GetInt32(4)}"));
            return string.Join(", ", lignes);
        }

        [Fact]
        public void ImportationTransfert_Un_Mouvement_Par_Cle_Et_Depuis_Une_Commande()
        {
            var ctx = Base.Contexte();
            long m1 = Modele(ctx, 2), m2 = Modele(ctx, 1);
            string libelle = "Import " + Base.Unique(), tagCde = "CDE" + Base.Unique();
            long cde = ctx.Inserer($"INSERT INTO entcde (no_magasin, tag) VALUES (9, '{tagCde}') RETURNING no_entcde");
            // Lines a and b share tag T1 and both stores, so they form one movement. Lines c, d
            // and e each have their own tag, which gives four movements in all.
            var lignes = new Dictionary<string, LigneTra>
            {
                ["a"] = Ligne("T1", 1, 2, m1, 3, 4),
                ["b"] = Ligne("T1", 1, 2, m2, 1),
                ["c"] = Ligne("T2", 1, 3, m1, 2),
                ["d"] = Ligne("T3", 1, 9, m1, 0, 5),
                ["e"] = Ligne("T4", 1, 5, m2, 6),
            };
            // Line d names a command held by store 9, the same store it receives into, so its
            // movement is tied to that command through cdemvt.
            lignes["d"].TagCde = tagCde;
            // Une commande qu'aucune ligne de entcde ne porte : un transfert simple
            lignes["e"].TagCde = "SANS" + Base.Unique();
            var mvts = new Dictionary<string, MetierMvt>();

            MetierMvt.ImportationTransfert(ctx, lignes, mvts, libelle, 1.5m);

            Assert.Equal(4, mvts.Count);
            // Sizes come out per order, including the zero of line d: an explicit 0 is still
            // written as a detail.
            Assert.Equal($"2 T1 {m1}:1=3, 2 T1 {m1}:2=4, 2 T1 {m2}:1=1, 3 T2 {m1}:1=2, 5 T4 {m2}:1=6, 9 T3 {m1}:1=0, 9 T3 {m1}:2=5", Lire(ctx, libelle));
            // Every movement carries the 1.5 coefficient, the line's collection and date, and maj
            // = 1.
            Assert.Equal(4L, ctx.SQLReader($"SELECT count(*) FROM entmvt WHERE libelle = '{libelle}' AND coef_pa = 1.5 AND no_collection = 5 AND date_valeur = '2026-03-02' AND maj = 1"));
            // Each of the four movements also has an emitting row for store 1.
            Assert.Equal(4L, ctx.SQLReader($"SELECT count(*) FROM entmvt JOIN mvtmagasin USING(no_entmvt) WHERE libelle = '{libelle}' AND emission AND no_magasin = 1"));
            // The movement built from line d is linked to the command with flag EmissionVteCdeTra.
            Assert.Equal((int)TypeUniversalMvt.EmissionVteCdeTra, ctx.SQLReader($"SELECT flag_type FROM entmvt JOIN cdemvt USING(no_entmvt) WHERE no_entcde = {cde}"));
        }

        [Fact]
        public void ImportationTransfert_Echec_Annule_Tous_Les_Mouvements()
        {
            var ctx = Base.Contexte();
            long modele = Modele(ctx, 1);
            string libelle = "Echec " + Base.Unique();
            // Line b gives two quantities for a model that has only one article row, and the call
            // throws.
            var lignes = new Dictionary<string, LigneTra>
            {
                ["a"] = Ligne("T1", 1, 2, modele, 3),
                ["b"] = Ligne("T9", 1, 3, modele, 1, 2),
            };

            Assert.Throws<InvalidOperationException>(() => MetierMvt.ImportationTransfert(ctx, lignes, new Dictionary<string, MetierMvt>(), libelle, 1));
            // Line a was valid, yet nothing with this label remains: the failure also undoes
            // movements already written in the same call.
            Assert.Equal(0L, ctx.SQLReader($"SELECT count(*) FROM entmvt WHERE libelle = '{libelle}'"));
        }

        // La commande de la seconde ligne est pour le magasin 41, que ses lignes ne nomment pas
        [Fact]
        public void ImportationTransfert_Magasin_Refuse_Annule_Les_Mouvements_Commences()
        {
            var ctx = Base.Contexte();
            long modele = Modele(ctx, 1);
            string libelle = "Refus " + Base.Unique(), tagCde = "CDE" + Base.Unique();
            ctx.SQLReader($"INSERT INTO entcde (no_magasin, tag) VALUES (41, '{tagCde}')");
            // Line b's command belongs to store 41, while the line receives into store 3.
            var lignes = new Dictionary<string, LigneTra> { ["a"] = Ligne("T1", 1, 2, modele, 3), ["b"] = Ligne("T2", 1, 3, modele, 1) };
            lignes["b"].TagCde = tagCde;

            // No exception is expected here; the refusal is handled inside the call.
            MetierMvt.ImportationTransfert(ctx, lignes, new Dictionary<string, MetierMvt>(), libelle, 1);

            // Polls up to 30 times, 100 ms apart, for sessions left idle in a transaction on
            // movement queries. The two checks require that the refusal rolled back and released
            // its transaction, and that no rows remain.
            string ouvertes = "SELECT count(*) FROM pg_stat_activity WHERE state = 'idle in transaction' AND query LIKE '%mvt%'";
            for (int i = 0; i < 30 && !Equals(ctx.SQLReader(ouvertes), 0L); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(0L, ctx.SQLReader(ouvertes));
            Assert.Equal(0L, ctx.SQLReader($"SELECT count(*) FROM entmvt WHERE libelle = '{libelle}'"));
        }

        [Fact]
        public void ImportationTransfertAJourCommande_Et_Erreurs()
        {
            var ctx = Base.Contexte();
            long modele = Modele(ctx, 2);
            string libelle = "Cde " + Base.Unique();
            long cde = ctx.Inserer($"INSERT INTO entcde (no_magasin, tag) VALUES (9, 'x') RETURNING no_entcde");
            // Line a receives into store 9, the command's store. Line b receives into store 4 and
            // is the line expected in erreurs.
            var lignes = new Dictionary<string, LigneTra> { ["a"] = Ligne("T1", 1, 9, modele, 2, 3), ["b"] = Ligne("T1", 1, 4, modele, 1) };
            var erreurs = new Dictionary<string, RefErreur>();

            MetierMvt.ImportationTransfertAJourCommande(ctx, lignes, new Dictionary<string, MetierMvt>(), libelle, 1.2m, new List<long> { cde },
                true, true, new DateTime(2026, 5, 1), erreurs);

            // Only line a's quantities are written, under the label passed in.
            Assert.Equal($"9 T1 {modele}:1=2, 9 T1 {modele}:2=3", Lire(ctx, libelle));
            // The command link is rewritten as PrepaVteCdeTra, with reliquat true and the validity
            // date passed in. The value date and collection still come from the line.
            Assert.Equal($"{(int)TypeUniversalMvt.PrepaVteCdeTra} true 2026-05-01 2026-03-02 5", ctx.SQLReader($"SELECT flag_type || ' ' || reliquat || ' ' || date_validite::date || ' ' || date_valeur::date || ' ' || no_collection FROM entmvt JOIN cdemvt USING(no_entmvt) WHERE no_entcde = {cde}"));
            Assert.Same(lignes["b"], Assert.Single(erreurs).Value.Ligne);
        }

        [Fact]
        public void ImportationTransfertAJourTransfert_Modifie_Le_Transfert()
        {
            var ctx = Base.Contexte();
            long modele = Modele(ctx, 2);
            string libelle = "Tra " + Base.Unique();
            var mvts = new Dictionary<string, MetierMvt>();
            // Creates the transfer to update, with quantities 3 and 4 for sizes 1 and 2.
            MetierMvt.ImportationTransfert(ctx, new Dictionary<string, LigneTra> { ["a"] = Ligne("T1", 1, 2, modele, 3, 4) }, mvts, libelle, 1);
            long tra = (long)ctx.SQLReader($"SELECT no_entmvt FROM entmvt WHERE libelle = '{libelle}'");
            var erreurs = new Dictionary<string, RefErreur>();

            // The new line a gives size 1 only. Line b targets store 6, which the transfer doesn't
            // serve, and is reported in erreurs.
            MetierMvt.ImportationTransfertAJourTransfert(ctx, new Dictionary<string, LigneTra> { ["a"] = Ligne("T1", 1, 2, modele, 7), ["b"] = Ligne("T1", 1, 6, modele, 1) },
                new Dictionary<string, MetierMvt>(), libelle + " maj", new List<long> { tra }, false, null, erreurs);

            // Size 1 takes the new 7 while size 2 keeps its 4, and the movement now carries the
            // new label. The transfer's coefficient stays 1 and reliquat reads false.
            Assert.Equal($"2 T1 {modele}:1=7, 2 T1 {modele}:2=4", Lire(ctx, libelle + " maj"));
            Assert.Equal("false 1", ctx.SQLReader($"SELECT reliquat || ' ' || coef_pa FROM entmvt WHERE no_entmvt = {tra}"));
            Assert.Single(erreurs);

            // An id that matches no transfer throws, and nothing is written under that label.
            Assert.Throws<InvalidOperationException>(() => MetierMvt.ImportationTransfertAJourTransfert(ctx, new Dictionary<string, LigneTra> { ["a"] = Ligne("T1", 1, 2, modele, 7) },
                new Dictionary<string, MetierMvt>(), libelle + " inconnu", new List<long> { Base.Unique() }, false, null, erreurs));
            Assert.Equal(0L, ctx.SQLReader($"SELECT count(*) FROM entmvt WHERE libelle = '{libelle} inconnu'"));
        }
    }
}
