/*
 * Tests the import mapping entities against the database. A ref mapping and a referencier are
 * saved, then read back by id and by lookup, and checked through ListCheckData; the referencier is
 * also cloned. Each test takes a context from Base.Contexte and uses Base.Unique values as keys.
 * The assertions fix two things: text is stored trimmed and lower-cased, and lookups return
 * something only on an exact, non-quarantined match.
 */
using norteRo.Metier.Import;
using RepMetier;
using Xunit;
using static norteRo.Metier.Import.MetierRefMapping;

namespace Tests
{
    public class MetierImportTests
    {
        [Fact]
        public void RefMapping_Sauvegarde_Relecture_Et_Recherches()
        {
            var ctx = Base.Contexte();
            long referencier = Base.Unique();
            // The code is saved trimmed and lower-cased, so " ABC " must read back as "abc".
            // NoLien 42 ends up in no_marque because the type is marque, which the raw SQL below
            // checks.
            var mapping = new MetierRefMapping(TypeRefMapping.marque) { CodeMapping = " ABC ", NoParamReferencier = referencier, NoLien = 42 };
            mapping.Sauvegarde(ctx);

            // LoadFromRefMapping takes the id as a string.
            var relu = LoadFromRefMapping(ctx, mapping.NoRefMapping.Value.ToString());
            Assert.Equal("abc", relu.CodeMapping);
            Assert.Equal(TypeRefMapping.marque, relu.TypeMapping);
            Assert.Equal(42, relu.NoLien);
            Assert.Equal(42L, ctx.SQLReader($"SELECT no_marque FROM ref_mapping WHERE no_ref_mapping = {relu.NoRefMapping}"));

            // LoadNoTable returns the linked number only when type, referencier and code all
            // match. A different type or a null referencier gives null.
            Assert.Equal(42, LoadNoTable(ctx, TypeRefMapping.marque, referencier, "abc"));
            Assert.Null(LoadNoTable(ctx, TypeRefMapping.saison, referencier, "abc"));
            Assert.Null(LoadNoTable(ctx, TypeRefMapping.marque, null, "abc"));
            Assert.Equal(mapping.NoRefMapping, LoadMetier(ctx, TypeRefMapping.marque, referencier, "abc").NoRefMapping);

            // An unknown code gives a new, unsaved mapping rather than null. It has Importation
            // set and no id, its code is lowered with the quote kept as is, and the referencier is
            // copied.
            var inconnu = LoadMetier(ctx, TypeRefMapping.marque, referencier, "X'Y");
            Assert.True(inconnu.Importation);
            Assert.Null(inconnu.NoRefMapping);
            Assert.Equal("x'y", inconnu.CodeMapping);
            Assert.Equal(referencier, inconnu.NoParamReferencier);

            // Quarantine hides the mapping from both lookups: LoadNoTable gives null and
            // LoadMetier falls back to a new importation object.
            ctx.SQLReader($"UPDATE ref_mapping SET quarantaine = 1 WHERE no_ref_mapping = {mapping.NoRefMapping}");
            Assert.Null(LoadNoTable(ctx, TypeRefMapping.marque, referencier, "abc"));
            Assert.True(LoadMetier(ctx, TypeRefMapping.marque, referencier, "abc").Importation);
        }

        [Fact]
        public void RefMapping_ListCheckData_Par_Piece_Manquante()
        {
            var ctx = Base.Contexte();
            var vide = new MetierRefMapping(TypeRefMapping.aucun);
            // ListCheckData returns error numbers. An empty mapping gets all four, and setting
            // Importation drops 4.
            Assert.Equal(new[] { 1, 2, 3, 4 }, vide.ListCheckData(ctx));
            vide.Importation = true;
            Assert.Equal(new[] { 1, 2, 3 }, vide.ListCheckData(ctx));

            // Type, code and referencier are filled but there is no link, so only 4 is left.
            // Sauvegarde then throws MetierException with the same list and assigns no id.
            var sansLien = new MetierRefMapping(TypeRefMapping.pays) { CodeMapping = "fr", NoParamReferencier = 1 };
            Assert.Equal(new[] { 4 }, sansLien.ListCheckData(ctx));
            var ex = Assert.Throws<MetierException>(() => sansLien.Sauvegarde(ctx));
            Assert.Equal(new[] { 4 }, ex.Erreurs);
            Assert.Null(sansLien.NoRefMapping);
        }

        [Fact]
        public void Referencier_Sauvegarde_Relecture_Et_Clone()
        {
            var ctx = Base.Contexte();
            long fournisseur = Base.Unique();
            // Libelle is stored trimmed and lower-cased, like the mapping code.
            var referencier = new MetierReferencier { NoFournisseur = fournisseur, Libelle = " Foo ", DonneeXml = "<a/>" };
            referencier.Sauvegarde(ctx);
            long no = referencier.NoParamReferencier.Value;

            var relu = MetierReferencier.LoadReferencier(ctx, no);
            Assert.Equal("foo", relu.Libelle);
            Assert.Equal(fournisseur, relu.NoFournisseur);
            Assert.Null(relu.NoMappageReferencier);

            // A clone has no id of its own and points back to its source through
            // NoMappageReferencier. Saving it inserts a second row with the same supplier, label
            // and XML.
            var clone = MetierReferencier.CloneReferencier(ctx, no);
            Assert.Null(clone.NoParamReferencier);
            Assert.Equal(no, clone.NoMappageReferencier);
            clone.Sauvegarde(ctx);
            Assert.NotEqual(no, clone.NoParamReferencier);
            Assert.Equal(2L, ctx.SQLReader($"SELECT count(*) FROM param_referencier WHERE no_fournisseur = {fournisseur} AND libelle = 'foo' AND donneexml = '<a/>'"));

            // The clone of a clone still points at the first row, not at the clone it was made
            // from.
            var cloneDuClone = MetierReferencier.CloneReferencier(ctx, clone.NoParamReferencier.Value);
            Assert.Equal(no, cloneDuClone.NoMappageReferencier);
        }

        [Fact]
        public void Referencier_ListCheckData()
        {
            var ctx = Base.Contexte();
            // Traced from the three cases: 3 comes with a missing Libelle and 1 with a missing
            // NoFournisseur. Both are reported when neither field is set.
            Assert.Equal(new[] { 1, 3 }, new MetierReferencier().ListCheckData(ctx));
            Assert.Equal(new[] { 1 }, new MetierReferencier { Libelle = "x" }.ListCheckData(ctx));
            Assert.Equal(new[] { 3 }, new MetierReferencier { NoFournisseur = 1 }.ListCheckData(ctx));
        }
    }
}
