/*
 * Drives the objective entry windows of Objectif.dll through a test host. It covers menus by
 * rights, the daily list for a store or a seller with its columns and week rows, typing in the
 * objective column, and when that entry is written to the objective tables. Each test seeds rows
 * through _Ctx, starts the host with a rights string, opens a window by menu path and picks the
 * entity and date through Afficher. Cells are then read by day and column name through Cellule.
 * Expected amounts go through Montant so they match the text the list shows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Listes;
using Objectif;
using Objectif.Object;
using RepGestionBase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit doesn't run tests of one collection in parallel with each other, and the windows and
    /// the environment variable set here depend on that.
    /// </summary>
    [Collection("UI")]
    public class ObjectifTests
    {
        /// <summary>
        /// Both rights are needed to edit; with rfSaisieVte alone the window opens read-only, as
        /// the last window test shows.
        /// </summary>
        const string Droits = "rfSaisieVte,SaisieObjectif";
        /// <summary>
        /// Menu path of the store objectives window.
        /// </summary>
        static readonly string[] Magasin = { "Ventes", "Saisie des objectifs", "Objectifs magasin" };
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own context.
        /// </summary>
        readonly ContexteMetier _Ctx = Base.Contexte();

        // Un magasin d'un groupe cohérent, avec un objectif chaque jour du mois donné
        long NouveauMagasin(DateTime mois, decimal objectif)
        {
            // The store is put in a coherent group. A store without one is outside the loaded
            // stores, which Magasin_Non_Charge_Garde_Ses_Objectifs relies on.
            long groupe = _Ctx.Inserer("INSERT INTO groupe_coherent (nom) VALUES ('test') RETURNING no_groupe_coherent");
            long no = _Ctx.Inserer($"INSERT INTO magasin (nom, no_groupe_coherent) VALUES ('M', {groupe}) RETURNING no_magasin");
            // One row per day, from mois to mois plus one month minus one day. With 1 April 2025
            // that makes 30 rows, so an objective of 200 sums to 6000.
            _Ctx.SQLReader($"INSERT INTO objectif (no_magasin, date_vte, ca_prev) SELECT {no}, d, {objectif} FROM generate_series('{mois:yyyy-MM-dd}'::date, '{mois:yyyy-MM-dd}'::date + interval '1 month - 1 day', interval '1 day') d");
            return no;
        }

        // Choisit l'entité et la date comme l'utilisateur : saisie validée dans les champs
        static NewListeObjectif Afficher(Form form, string champ, long entite, DateTime date)
        {
            // The entity is typed and validated before the date is set, the same order a user
            // follows. The list returned is the one both changes refresh.
            var recherche = form.Champ<AvTextBox.AvRecherche>(champ);
            recherche.Text = entite.ToString();
            recherche.Appeler("Valider");
            form.Champ<AvForm.AvDate>("avDate").Date = date;
            return form.Champ<NewListeObjectif>("listeObjectif1");
        }

        static BListViewItem Ligne(NewListeObjectif liste, DateTime jour)
        {
            // Day rows carry their date in Tag, and Single fails if the day is missing. Week rows
            // are reached by position instead, as in the first list test.
            return liste.Items.Single(i => Equals(i.Tag, jour));
        }

        // Le texte montré dans la cellule
        static string Texte(Form form, NewListeObjectif liste, BListViewItem ligne, string colonne)
        {
            // Reads through the ListView base to get the displayed subitem, taken at the named
            // column header's index, for the row's position in the list.
            return ((ListView)liste).Items[liste.Items.IndexOf(ligne)].SubItems[form.Champ<BColumnHeader>(colonne).Index].Text;
        }

        static string Cellule(Form form, NewListeObjectif liste, DateTime jour, string colonne)
        {
            return Texte(form, liste, Ligne(liste, jour), colonne);
        }

        /// <summary>
        /// N2 in the current culture, the format the amount cells are compared against.
        /// </summary>
        static string Montant(decimal d) { return d.ToString("N2"); }

        [Fact]
        public void Menu_Entrees_Selon_Les_Droits()
        {
            // With both rights the store and seller entries are enabled, and the Ventes menu opens
            // on a separator.
            var hote = Hote.Demarrer(Droits, "Objectif.dll");
            Assert.True(hote.Entree(Magasin).Enabled);
            Assert.True(hote.Entree("Ventes", "Saisie des objectifs", "Objectifs vendeur").Enabled);
            Assert.IsType<ToolStripSeparator>(hote.Entree("Ventes").DropDownItems[0]);

            // With no rights both entries still exist but are disabled.
            hote = Hote.Demarrer("", "Objectif.dll");
            Assert.False(hote.Entree(Magasin).Enabled);
            Assert.False(hote.Entree("Ventes", "Saisie des objectifs", "Objectifs vendeur").Enabled);
        }

        [Fact]
        public void Magasin_Lignes_Du_Mois_N1_Cumuls_Sous_Totaux_Et_Tous()
        {
            var mars = new DateTime(2025, 3, 1);
            // March 2025 has 100 a day. The sale of 80 on 5 March and the rows on 5 and 6 March
            // 2024 feed the current and N-1 columns.
            long magasin = NouveauMagasin(mars, 100);
            _Ctx.SQLReader($"INSERT INTO fo_doc (no_magasin, date_doc, montant) VALUES ({magasin}, '2025-03-05 10:00', 80), ({magasin}, '2024-03-06', 40)");
            _Ctx.SQLReader($"INSERT INTO objectif (no_magasin, date_vte, ca_prev) VALUES ({magasin}, '2024-03-06', 50), ({magasin}, '2024-03-05', 70)");
            var form = Hote.Demarrer(Droits, "Objectif.dll").Ouvrir(Magasin);
            var liste = Afficher(form, "avMagasin", magasin, new DateTime(2025, 3, 5));
            var jour = new DateTime(2025, 3, 5);

            // There are 31 day rows plus 6 week rows, one per week block the month touches: 1–2,
            // 3–9, 10–16, 17–23, 24–30 and 31.
            Assert.Equal(31 + 6, liste.Items.Count);
            Assert.Equal("mercredi 5", Cellule(form, liste, jour, "bJour"));
            Assert.Equal(Montant(100), Cellule(form, liste, jour, "bObjectif"));
            Assert.Equal(Montant(80), Cellule(form, liste, jour, "bRealiser"));
            // Variation is realised over objective: 80 / 100 = 0.8.
            Assert.Equal(0.8m.ToString("P1"), Cellule(form, liste, jour, "bVariation"));
            // With vCheckMJ checked, N-1 lines up on the weekday: Wednesday 5 March 2025 faces
            // Wednesday 6 March 2024, hence 50 and 40.
            Assert.Equal("mercredi 6", Cellule(form, liste, jour, "bJour2"));
            Assert.Equal(Montant(50), Cellule(form, liste, jour, "bObjectifAnn_1"));
            Assert.Equal(Montant(40), Cellule(form, liste, jour, "bRealiserAnn_1"));
            // Running totals to the 5th: 5 × 100 = 500 objective and 80 realised.
            Assert.Equal(Montant(500), Cellule(form, liste, jour, "bObjectifC"));
            Assert.Equal(Montant(80), Cellule(form, liste, jour, "bRealiserC"));
            // The row after Sunday 9 March is that week's subtotal: seven days of 100 give 700.
            var semaine = liste.Items[liste.Items.IndexOf(Ligne(liste, new DateTime(2025, 3, 9))) + 1];
            Assert.Equal("Semaine 11", Texte(form, liste, semaine, "bJour"));
            Assert.Equal(Montant(700), Texte(form, liste, semaine, "bObjectif"));

            // Unchecking removes the week rows and lines N-1 up on the same date, 5 March 2024,
            // where the objective is 70. Running totals don't change.
            form.Champ<CheckBox>("vCheckMJ").Checked = false;
            Assert.Equal(31, liste.Items.Count);
            Assert.Equal("mardi 5", Cellule(form, liste, jour, "bJour2"));
            Assert.Equal(Montant(70), Cellule(form, liste, jour, "bObjectifAnn_1"));
            Assert.Equal(Montant(500), Cellule(form, liste, jour, "bObjectifC"));

            // With vCheckTout the objective cell sums, for that day, every store that belongs to a
            // coherent group, matching the SQL below.
            form.Champ<CheckBox>("vCheckTout").Checked = true;
            var tous = _Ctx.SQLReader("SELECT sum(ca_prev) FROM objectif JOIN magasin USING(no_magasin) WHERE date_vte = '2025-03-05' AND no_groupe_coherent IS NOT NULL");
            Assert.Equal(Montant(Convert.ToDecimal(tous)), Cellule(form, liste, jour, "bObjectif"));
            form.Close();
        }

        [Fact]
        public void Saisie_Sauvegardee_Par_OK_La_Date_Et_Le_Magasin()
        {
            var avril = new DateTime(2025, 4, 1);
            // April has 30 days, so the store starts at 3000 and the other at 6000.
            long magasin = NouveauMagasin(avril, 100), autre = NouveauMagasin(avril, 200);
            var hote = Hote.Demarrer(Droits, "Objectif.dll");
            var form = hote.Ouvrir(Magasin);
            var liste = Afficher(form, "avMagasin", magasin, new DateTime(2025, 4, 10));
            var bObjectif = form.Champ<BColumnHeader>("bObjectif");

            // Replacing 100 with 555 on the 10th moves the month-end running total to 29 × 100 +
            // 555 = 3455. That total shows before anything is saved.
            liste.Saisir(Ligne(liste, new DateTime(2025, 4, 10)), bObjectif, "555");
            Assert.Equal(Montant(555), Cellule(form, liste, new DateTime(2025, 4, 10), "bObjectif"));
            Assert.Equal(Montant(3455), Cellule(form, liste, new DateTime(2025, 4, 30), "bObjectifC"));
            // OK writes the entry and closes the window; the other store's rows are untouched.
            form.Champ<Button>("vOk").PerformClick();
            Assert.True(form.IsDisposed || !form.Visible);

            string Lire(long no) => Convert.ToString(_Ctx.SQLReader($"SELECT count(*) || ' ' || sum(ca_prev) || ' ' || max(ca_prev) FROM objectif WHERE no_magasin = {no}"));
            Assert.Equal("30 3455 555", Lire(magasin));
            Assert.Equal("30 6000 200", Lire(autre));

            form = hote.Ouvrir(Magasin);
            liste = Afficher(form, "avMagasin", magasin, new DateTime(2025, 4, 10));
            Assert.Equal(Montant(555), Cellule(form, liste, new DateTime(2025, 4, 10), "bObjectif"));

            // Typing 0 and then changing the date also saves. The row for the 11th is deleted, so
            // 30 rows become 29 and the sum drops to 3455 − 100 = 3355.
            liste.Saisir(Ligne(liste, new DateTime(2025, 4, 11)), bObjectif, "0");
            form.Champ<AvForm.AvDate>("avDate").Date = new DateTime(2025, 5, 2);
            Assert.Equal("29 3355 555", Lire(magasin));

            // Switching to another store saves the pending entry for the first: 3355 − 100 + 150 =
            // 3405. The other store stays at 6000.
            Afficher(form, "avMagasin", magasin, new DateTime(2025, 4, 12));
            liste.Saisir(Ligne(liste, new DateTime(2025, 4, 12)), bObjectif, "150");
            Afficher(form, "avMagasin", autre, new DateTime(2025, 4, 12));
            Assert.Equal("29 3405 555", Lire(magasin));
            Assert.Equal("30 6000 200", Lire(autre));

            // La base refuse l'enregistrement : la fenêtre reste ouverte avec sa saisie, enregistrée par le OK suivant
            liste = Afficher(form, "avMagasin", magasin, new DateTime(2025, 4, 12));
            liste.Saisir(Ligne(liste, new DateTime(2025, 4, 13)), bObjectif, "777");
            // NOT VALID leaves existing rows alone and rejects only new writes for this store, so
            // the next save fails.
            _Ctx.SQLReader($"ALTER TABLE objectif ADD CONSTRAINT refus_{magasin} CHECK (no_magasin <> {magasin}) NOT VALID");
            // The failure shows a BddMessageManager window. This WinForms timer ticks on the UI
            // thread while that window runs and closes it every 200 ms, so PerformClick returns.
            var message = new Timer { Interval = 200 };
            message.Tick += (s, e) => Application.OpenForms.OfType<AvForm.BddMessageManager>().ToList().ForEach(f => f.Close());
            try
            {
                message.Start();
                form.Champ<Button>("vOk").PerformClick();
            }
            finally
            {
                // The constraint is dropped even if the click throws, so the retry below can
                // write.
                message.Stop();
                _Ctx.SQLReader($"ALTER TABLE objectif DROP CONSTRAINT refus_{magasin}");
            }
            // After the refusal the window stays open and nothing is written. The second OK then
            // saves the 777 still in the list: 3405 − 100 + 777 = 4082.
            Assert.True(form.Visible);
            Assert.Equal("29 3405 555", Lire(magasin));
            form.Champ<Button>("vOk").PerformClick();
            Assert.Equal("29 4082 777", Lire(magasin));
        }

        // Un magasin et son vendeur sans aucune ligne : ce qui est tapé va dans la table du type de la fenêtre
        [Fact]
        public void Entites_Sans_Objectif_Prennent_La_Saisie()
        {
            long groupe = _Ctx.Inserer("INSERT INTO groupe_coherent (nom) VALUES ('test') RETURNING no_groupe_coherent");
            long magasin = _Ctx.Inserer($"INSERT INTO magasin (nom, no_groupe_coherent) VALUES ('M', {groupe}) RETURNING no_magasin");
            long vendeur = _Ctx.Inserer($"INSERT INTO vendeur (nom, no_magasin) VALUES ('V', {magasin}) RETURNING no_vendeur");
            var hote = Hote.Demarrer(Droits, "Objectif.dll");
            // Each tuple names the window, its entity field, the new entity and the table written.
            // The column is the field name with av replaced by no_ and lowered, so avVendeur gives
            // no_vendeur.
            foreach (var (fenetre, champ, entite, table) in new[] { ("Objectifs magasin", "avMagasin", magasin, "objectif"), ("Objectifs vendeur", "avVendeur", vendeur, "objectifs_vendeur") })
            {
                var form = hote.Ouvrir("Ventes", "Saisie des objectifs", fenetre);
                var liste = Afficher(form, champ, entite, new DateTime(2025, 10, 1));
                liste.Saisir(Ligne(liste, new DateTime(2025, 10, 6)), form.Champ<BColumnHeader>("bObjectif"), "3100");
                liste.Saisir(Ligne(liste, new DateTime(2025, 10, 7)), form.Champ<BColumnHeader>("bObjectif"), "3200");
                form.Champ<Button>("vOk").PerformClick();
                // Two typed days give two rows, 3100 + 3200 = 6300, though the entity had none
                // before.
                Assert.Equal("2 6300", _Ctx.SQLReader($"SELECT count(*) || ' ' || sum(ca_prev) FROM {table} WHERE {champ.Replace("av", "no_").ToLower()} = {entite}"));

                form = hote.Ouvrir("Ventes", "Saisie des objectifs", fenetre);
                liste = Afficher(form, champ, entite, new DateTime(2025, 10, 1));
                Assert.Equal(Montant(3200), Cellule(form, liste, new DateTime(2025, 10, 7), "bObjectif"));
                form.Close();
            }
            // The seller's number must not appear as a store in objectif, so the seller window
            // wrote only to objectifs_vendeur.
            Assert.Equal(0L, _Ctx.SQLReader($"SELECT count(*) FROM objectif WHERE no_magasin = {vendeur}"));
        }

        // L'ouverture choisit le premier magasin ayant des objectifs : ici le seul, dont le total a des centimes
        [Fact]
        public void Objectif_Avec_Centimes_Rouvert_Sur_Son_Magasin()
        {
            // Emptying objectif leaves this store as the only one with objectives, so it is the
            // one the window must open on.
            _Ctx.SQLReader("DELETE FROM objectif");
            // Every November day starts at 0, so the total is exactly the 1234.5 typed below,
            // cents included.
            long magasin = NouveauMagasin(new DateTime(2025, 11, 1), 0);
            var hote = Hote.Demarrer(Droits, "Objectif.dll");
            var form = hote.Ouvrir(Magasin);
            var liste = Afficher(form, "avMagasin", magasin, new DateTime(2025, 11, 3));
            liste.Saisir(Ligne(liste, new DateTime(2025, 11, 3)), form.Champ<BColumnHeader>("bObjectif"), "1234.5");
            form.Champ<Button>("vOk").PerformClick();

            // The window is reopened without calling Afficher: the store field and the list come
            // from the window's own start.
            form = hote.Ouvrir(Magasin);
            Assert.Equal(magasin.ToString(), form.Champ<AvTextBox.AvMagasin>("avMagasin").ContenuText);
            Assert.Equal(Montant(1234.5m), Cellule(form, form.Champ<NewListeObjectif>("listeObjectif1"), new DateTime(2025, 11, 3), "bObjectif"));
            form.Close();
        }

        // Un magasin hors des groupes de l'utilisateur, choisi avec une saisie en cours sur un autre
        [Fact]
        public void Magasin_Non_Charge_Garde_Ses_Objectifs()
        {
            long magasin = NouveauMagasin(new DateTime(2025, 12, 1), 100);
            // This store has no coherent group and holds objectives on 2 and 3 December.
            long horsGroupe = _Ctx.Inserer("INSERT INTO magasin (nom) VALUES ('H') RETURNING no_magasin");
            _Ctx.SQLReader($"INSERT INTO objectif (no_magasin, date_vte, ca_prev) VALUES ({horsGroupe}, '2025-12-02', 999), ({horsGroupe}, '2025-12-03', 888)");
            var form = Hote.Demarrer(Droits, "Objectif.dll").Ouvrir(Magasin);
            var liste = Afficher(form, "avMagasin", magasin, new DateTime(2025, 12, 2));
            // Typing 150 on the first store and then switching saves it: 31 × 100 − 100 + 150 =
            // 3150. The other store's rows are left as they were (999 + 888 = 1887).
            liste.Saisir(Ligne(liste, new DateTime(2025, 12, 2)), form.Champ<BColumnHeader>("bObjectif"), "150");
            liste = Afficher(form, "avMagasin", horsGroupe, new DateTime(2025, 12, 2));

            Assert.Equal(3150m, _Ctx.SQLReader($"SELECT sum(ca_prev) FROM objectif WHERE no_magasin = {magasin}"));
            Assert.Equal("2 1887", _Ctx.SQLReader($"SELECT count(*) || ' ' || sum(ca_prev) FROM objectif WHERE no_magasin = {horsGroupe}"));
            // Un jour tapé sur ce magasin et enregistré laisse ses autres jours
            liste.Saisir(Ligne(liste, new DateTime(2025, 12, 4)), form.Champ<BColumnHeader>("bObjectif"), "333");
            form.Champ<Button>("vOk").PerformClick();
            Assert.Equal("3 2220", _Ctx.SQLReader($"SELECT count(*) || ' ' || sum(ca_prev) FROM objectif WHERE no_magasin = {horsGroupe}"));
        }

        [Fact]
        public void Boutons_Mois_Dans_Les_Bornes_Du_Filtre()
        {
            // Set before the window opens and cleared in finally, so later tests don't see it.
            Environment.SetEnvironmentVariable("NORTERO_Filtre_Date_Vte", "2025-06-01;2025-07-15;Begins");
            try
            {
                var form = Hote.Demarrer(Droits, "Objectif.dll").Ouvrir(Magasin);
                var avDate = form.Champ<AvForm.AvDate>("avDate");
                avDate.Date = new DateTime(2025, 7, 10);
                // vPlusMois moves one month back and the list follows the date, so 10 July gives
                // 10 June. A second click stops at 1 June instead of reaching 10 May.
                form.Champ<Button>("vPlusMois").PerformClick();
                Assert.Equal(new DateTime(2025, 6, 10), avDate.Date);
                Assert.Equal(new DateTime(2025, 6, 10), form.Champ<NewListeObjectif>("listeObjectif1").Date);
                form.Champ<Button>("vPlusMois").PerformClick();
                Assert.Equal(new DateTime(2025, 6, 1), avDate.Date);
                // vMoinsMois moves forward a month, from 1 June to 1 July.
                form.Champ<Button>("vMoinsMois").PerformClick();
                Assert.Equal(new DateTime(2025, 7, 1), avDate.Date);
                avDate.Date = new DateTime(2026, 1, 1);
                Assert.Equal(new DateTime(2025, 9, 12), avDate.Date);
                form.Close();
            }
            finally
            {
                Environment.SetEnvironmentVariable("NORTERO_Filtre_Date_Vte", null);
            }
        }

        [Fact]
        public void Tri_Rapide_Ordonne_Les_Colonnes()
        {
            var form = Hote.Demarrer(Droits, "Objectif.dll").Ouvrir(Magasin);
            // _Buffer holds, for each TrieRapide value, a list of column headers.
            var buffer = form.Champ<System.Collections.Generic.List<BColumnHeader>[]>("_Buffer");
            foreach (TrieRapide trie in Enum.GetValues(typeof(TrieRapide)))
            {
                form.Champ<VegaControl.AvComboBoxEnum>("vTrie").SelectedItem = trie;
                // Choosing a sort must give the columns in its list DisplayIndex 0, 1, 2 and so
                // on, in list order.
                Assert.Equal(Enumerable.Range(0, buffer[(int)trie].Count), buffer[(int)trie].Select(c => c.DisplayIndex));
            }
            form.Close();
        }

        [Fact]
        public void Vendeur_Saisie_Dans_Objectifs_Vendeur()
        {
            // The store gets 31 × 100 = 3100 for August. The seller's own rows are 40 and 60, and
            // a sale of 30 is tied to the seller.
            long magasin = NouveauMagasin(new DateTime(2025, 8, 1), 100);
            long vendeur = _Ctx.Inserer($"INSERT INTO vendeur (nom, no_magasin) VALUES ('V', {magasin}) RETURNING no_vendeur");
            _Ctx.SQLReader($"INSERT INTO objectifs_vendeur (no_vendeur, date_vte, ca_prev) VALUES ({vendeur}, '2025-08-05', 40), ({vendeur}, '2025-08-06', 60)");
            _Ctx.SQLReader($"INSERT INTO fo_doc (no_magasin, no_vendeur, date_doc, montant) VALUES ({magasin}, {vendeur}, '2025-08-05', 30)");
            var form = Hote.Demarrer(Droits, "Objectif.dll").Ouvrir("Ventes", "Saisie des objectifs", "Objectifs vendeur");
            var liste = Afficher(form, "avVendeur", vendeur, new DateTime(2025, 8, 5));

            Assert.Equal(Montant(40), Cellule(form, liste, new DateTime(2025, 8, 5), "bObjectif"));
            Assert.Equal(Montant(30), Cellule(form, liste, new DateTime(2025, 8, 5), "bRealiser"));
            liste.Saisir(Ligne(liste, new DateTime(2025, 8, 5)), form.Champ<BColumnHeader>("bObjectif"), "45");
            // Replacing 40 with 45 gives 45 + 60 = 105 in objectifs_vendeur, while the store total
            // stays at 3100.
            form.Champ<Button>("vOk").PerformClick();

            Assert.Equal("2 105", _Ctx.SQLReader($"SELECT count(*) || ' ' || sum(ca_prev) FROM objectifs_vendeur WHERE no_vendeur = {vendeur}"));
            Assert.Equal(3100m, _Ctx.SQLReader($"SELECT sum(ca_prev) FROM objectif WHERE no_magasin = {magasin}"));
        }

        [Fact]
        public void Sans_Droit_De_Saisie_Onglets_Et_Colonne_En_Lecture()
        {
            long magasin = NouveauMagasin(new DateTime(2025, 9, 1), 100);
            // With rfSaisieVte only, the window opens but the tabs are disabled, and a value typed
            // in the objective column is not taken.
            var form = Hote.Demarrer("rfSaisieVte", "Objectif.dll").Ouvrir(Magasin);
            var liste = Afficher(form, "avMagasin", magasin, new DateTime(2025, 9, 3));

            Assert.False(form.Champ<TabControl>("vTabControl1").Enabled);
            liste.Saisir(Ligne(liste, new DateTime(2025, 9, 3)), form.Champ<BColumnHeader>("bObjectif"), "999");
            Assert.Equal(Montant(100), Cellule(form, liste, new DateTime(2025, 9, 3), "bObjectif"));
            form.Close();
        }

        [Fact]
        public void JourneeDeVente_Jour_Et_Numero()
        {
            // A date gives the day name and number. With no value, or a value that isn't a date,
            // the result is an empty string.
            Assert.Equal("mercredi 5", ProcedureFormatageJournee.PJourneeDeVente(null, null, new DateTime(2025, 3, 5)));
            Assert.Equal("", ProcedureFormatageJournee.PJourneeDeVente(null, null));
            Assert.Equal("", ProcedureFormatageJournee.PJourneeDeVente(null, null, "x"));
        }
    }
}
