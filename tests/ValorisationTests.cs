/*
 * Integration tests for ValorisationKilometre against a database context. Each test takes fresh
 * profile and model numbers from Base.Unique so runs never share rows, and inserts minimal
 * movement rows through Mouvement. It then records prices and movement-line links in the object,
 * persists them with Sauvegarde and checks the tables with raw SQL. The tests cover the life of an
 * entry, a model price saved beside a size price, and ApplicationDePrix.
 */
using System.Linq;
using norteRo.Metier.Mouvement.Entrer;
using Xunit;

namespace Tests
{
    public class ValorisationTests
    {
        // Un mouvement d'une ligne du modèle donné, d'une taille de l'article donné
        static long Mouvement(RepGestionBase.ContexteMetier ctx, int maj, long critmod, long article, out long ligmvt)
        {
            long entmvt = ctx.Inserer($"INSERT INTO entmvt (flag_type, maj) VALUES (1, {maj}) RETURNING no_entmvt");
            ligmvt = ctx.Inserer($"INSERT INTO ligmvt (no_entmvt, no_critmod) VALUES ({entmvt}, {critmod}) RETURNING no_ligmvt");
            // The detail row gets quantity 3 and no price, so a null pa later shows the movement
            // was left unpriced.
            ctx.Inserer($"INSERT INTO detmvt (no_ligmvt, no_article, ordre, qte) VALUES ({ligmvt}, {article}, 1, 3) RETURNING no_detmvt");
            return entmvt;
        }

        [Fact]
        public void Saisie_Sauvegarde_Liens_Comptage_Mouvements_Et_Purge()
        {
            long profil = Base.Unique(), modeleA = Base.Unique(), modeleB = Base.Unique();
            var ctx = Base.Contexte(profil);
            long article = ctx.Inserer($"INSERT INTO article (no_critmod, ordre) VALUES ({modeleA}, 1) RETURNING no_article");
            // Both movements point at the same article, although the second line is filed under
            // modeleB.
            long mvtA = Mouvement(ctx, 0, modeleA, article, out long ligA);
            long mvtB = Mouvement(ctx, 0, modeleB, article, out long ligB);

            var vk = new ValorisationKilometre(profil);
            Assert.False(vk.IsASauvegarde);
            vk.AddVks(modeleA, null, 10m);
            vk.AddVks(modeleA, null, 12m, true);
            // A zero price for size 5 is kept as an entry, which is what the OKZero check below
            // relies on.
            vk.AddVks(modeleB, 5, 0m);
            vk.AddLigneVks(modeleA, null, ligA);
            vk.AddLigneVks(modeleB, 5, ligB);
            Assert.True(vk.IsASauvegarde);
            vk.Sauvegarde(ctx);
            Assert.False(vk.IsASauvegarde);

            Assert.Equal(2L, ctx.SQLReader($"SELECT count(*) FROM valorisation WHERE no_profil = {profil}"));
            Assert.Equal("10 12 " + ligA, ctx.SQLReader($"SELECT pa::int || ' ' || pcf::int || ' ' || no_ligmvt FROM valorisation JOIN valorisationlien USING(no_valorisation) WHERE no_profil = {profil} AND no_critmod = {modeleA} AND no_dispotaille IS NULL"));
            Assert.Equal(5L, ctx.SQLReader($"SELECT no_dispotaille FROM valorisation WHERE no_profil = {profil} AND no_critmod = {modeleB}"));

            // With OKZero false the zero-priced modeleB entry is not counted (1); setting it to
            // true counts both (2).
            Assert.Equal(1, vk.CptValorisation(ctx));
            vk.OKZero = true;
            Assert.Equal(2, vk.CptValorisation(ctx));

            // Removing a link and saving keeps the valorisationlien row but sets quarantaine to 1,
            // and the count drops back to 1.
            vk.RemoveLigneVks(modeleA, null, ligA);
            vk.Sauvegarde(ctx);
            Assert.Equal((short)1, ctx.SQLReader($"SELECT quarantaine FROM valorisationlien WHERE no_ligmvt = {ligA}"));
            Assert.Equal(1, vk.CptValorisation(ctx));
            // Adding the same link again restores quarantaine to 0 without inserting a second row,
            // so count stays 1.
            vk.AddLigneVks(modeleA, null, ligA);
            vk.Sauvegarde(ctx);
            Assert.Equal("0 1", ctx.SQLReader($"SELECT max(quarantaine) || ' ' || count(*) FROM valorisationlien WHERE no_ligmvt = {ligA}"));

            // A bon number added by hand is reported by IsMouvement even though this test inserted
            // no entmvt with that number.
            vk.AddBon("77");
            vk.LoadMouvement(ctx);
            Assert.True(vk.IsMouvement(mvtA));
            Assert.True(vk.IsMouvement(mvtB));
            Assert.True(vk.IsMouvement(77));
            // Once a movement is cancelled, reloading drops it from the known movements.
            ctx.SQLReader($"UPDATE entmvt SET annulation = true WHERE no_entmvt = {mvtB}");
            vk.LoadMouvement(ctx);
            Assert.False(vk.IsMouvement(mvtB));

            // The purge deletes the profile's valorisation rows and also forgets the loaded
            // movements.
            vk.PurgeSaisie(ctx);
            Assert.Equal(0L, ctx.SQLReader($"SELECT count(*) FROM valorisation WHERE no_profil = {profil}"));
            Assert.False(vk.IsMouvement(mvtA));
        }

        // Le prix du modèle, saisi après celui d'une de ses tailles, a sa propre ligne
        [Fact]
        public void Prix_Du_Modele_A_Cote_De_Celui_D_Une_Taille()
        {
            long profil = Base.Unique(), modele = Base.Unique();
            var ctx = Base.Contexte(profil);
            var vk = new ValorisationKilometre(profil);
            vk.AddVks(modele, 17, 31.4m);
            vk.Sauvegarde(ctx);
            vk.AddVks(modele, null, 6.5m);
            vk.Sauvegarde(ctx);

            // string_agg in ascending order puts the null size last and concat_ws skips the null,
            // so the model row reads just "6.5".
            Assert.Equal("17 31.4, 6.5", ctx.SQLReader($"SELECT string_agg(concat_ws(' ', no_dispotaille, pa), ', ' ORDER BY no_dispotaille) FROM valorisation WHERE no_profil = {profil} AND no_critmod = {modele}"));
        }

        [Fact]
        public void ApplicationDePrix_Valorise_Clone_Les_Valides_Cloture_Et_Purge()
        {
            long profil = Base.Unique(), modele = Base.Unique();
            var ctx = Base.Contexte(profil);
            // The article has size 3 while the prices are entered for the whole model (null size).
            long article = ctx.Inserer($"INSERT INTO article (no_critmod, no_dispotaille, ordre) VALUES ({modele}, 3, 1) RETURNING no_article");
            long valide = Mouvement(ctx, 1, modele, article, out long ligValide);
            long nonValide = Mouvement(ctx, 0, modele, article, out long ligNonValide);
            // This movement is never linked, so it must stay unpriced.
            long horsSaisie = Mouvement(ctx, 0, modele, article, out long _);

            var vk = new ValorisationKilometre(profil);
            vk.AddVks(modele, null, 20m);
            vk.AddVks(modele, null, 25m, true);
            vk.AddLigneVks(modele, null, ligValide);
            vk.AddLigneVks(modele, null, ligNonValide);
            vk.Sauvegarde(ctx);

            var log = vk.ApplicationDePrix(ctx);

            // A validated movement (maj 1) is cancelled and cloned; the clone is found through
            // no_ligmvtlien on the original line.
            Assert.Equal(true, ctx.SQLReader($"SELECT annulation FROM entmvt WHERE no_entmvt = {valide}"));
            long clone = (long)ctx.SQLReader($"SELECT no_entmvt FROM ligmvt WHERE no_ligmvtlien = {ligValide}");
            Assert.Equal(1, ctx.SQLReader($"SELECT maj FROM entmvt WHERE no_entmvt = {clone}"));
            Assert.Equal(false, ctx.SQLReader($"SELECT maj_pv FROM entmvt WHERE no_entmvt = {clone}"));
            // The clone and the unvalidated movement both get pa 20 and pa_hc 25, the second price
            // going to pa_hc.
            foreach (var mvt in new[] { clone, nonValide })
                Assert.Equal("20 25", ctx.SQLReader($"SELECT pa::int || ' ' || pa_hc::int FROM detmvt JOIN ligmvt USING(no_ligmvt) WHERE no_entmvt = {mvt}"));
            foreach (var mvt in new[] { valide, horsSaisie })
                Assert.Null(ctx.SQLReader($"SELECT pa FROM detmvt JOIN ligmvt USING(no_ligmvt) WHERE no_entmvt = {mvt}"));
            // Applying the prices ends the entry and purges its valorisation rows.
            Assert.Equal(0L, ctx.SQLReader($"SELECT count(*) FROM valorisation WHERE no_profil = {profil}"));
            Assert.Contains(log.Entrees, e => e.Contains("Annulation et clonage"));
            Assert.Contains(log.Entrees, e => e.Contains("PA temporel de 1 article"));
        }
    }
}
