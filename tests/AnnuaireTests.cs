/*
 * Drives the messaging plug-in's distribution-list manager and its directory search through their
 * real forms, and checks the results both on screen and in the test database. Private fields and
 * methods are reached through the reflection helpers in Hote. The first test creates two lists,
 * fills one and deletes the other, then reopens the manager to check what was kept. It then sends
 * a message addressed by list name and checks which profiles got an unread inbox copy. The second
 * test inserts a client, a user, a supplier and a contact that share one unique name, then reads
 * the HTML the search renders.
 */
using System.Linq;
using System.Windows.Forms;
using IMailer;
using VegaControl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Membership in the "UI" collection keeps these tests from running beside other UI tests,
    /// because Hote.Derniere and Ouvrir take whichever form was opened last in the whole process.
    /// </summary>
    [Collection("UI")]
    public class AnnuaireTests
    {
        /// <summary>
        /// Rights granted to the connected profile by Hote.Demarrer.
        /// </summary>
        const string Droits = "rfMessagerie";
        /// <summary>
        /// Context with profile number 0, used only for direct SQL against the test database.
        /// </summary>
        readonly RepGestionBase.ContexteMetier _Ctx = Base.Contexte();

        [Fact]
        public void Listes_De_Diffusion_Creer_Modifier_Supprimer_Et_Envoyer()
        {
            // Three fresh profiles. The connected profile is moi, and the other two become list
            // members. Their names come from Base.Unique, so rows from earlier runs never match.
            string moi = Hote.NouveauProfil(), p1 = Hote.NouveauProfil(), p2 = Hote.NouveauProfil();
            // Logs in as moi and opens the mailbox from the host menu. The cast fails if some
            // other form ends up last in OpenForms.
            var boite = (MsgReceiptBox)Hote.Demarrer(Droits, "IMailer.dll", moi).Ouvrir("Outils", "Messagerie interne");

            // Each call clicks the toolbar button, pumps messages so the new form is registered,
            // and takes the last open form. The second opening is a new form, so it shows only
            // what the first one kept.
            GestionListesDiffusion Ouvrir()
            {
                boite.Champ<ToolStripButton>("toolStripButtonListeDiffusion").PerformClick();
                Application.DoEvents();
                return (GestionListesDiffusion)Hote.Derniere();
            }
            void Creer(GestionListesDiffusion f, string nom)
            {
                f.Champ<VTextBox>("vTextBoxNom").Text = nom;
                f.Champ<VButton>("vButtonCreer").PerformClick();
            }
            void Choisir(ListControl liste, string nom)
            {
                // ListControl exposes no Items, so the helper reads them from ListBox or ComboBox.
                // Any other ListControl fails the cast.
                System.Collections.IList items = liste is ListBox l ? (System.Collections.IList)l.Items : ((ComboBox)liste).Items;
                // Selects the item by its displayed text. When nothing matches, FindIndex gives
                // -1, which clears the selection instead of throwing.
                liste.SelectedIndex = items.Cast<object>().ToList().FindIndex(i => i.ToString() == nom);
            }
            void Ajouter(GestionListesDiffusion f, string profil)
            {
                Choisir(f.Champ<ComboBox>("comboBoxProfils"), profil);
                f.Champ<VButton>("vButtonAjouter").PerformClick();
            }
            // Displayed texts of the list box, in their on-screen order.
            string[] Noms(ListBox liste) { return liste.Items.Cast<object>().Select(i => i.ToString()).ToArray(); }

            var gestion = Ouvrir();
            Creer(gestion, "Equipe");
            // The second list exists only to be deleted below.
            Creer(gestion, "Ancienne");
            var listes = gestion.Champ<ListBox>("listBoxListes");
            var membres = gestion.Champ<ListBox>("listBoxMembres");
            // Equipe is selected before the additions, and the reopened manager must show p1 and
            // p2 under it.
            Choisir(listes, "Equipe");
            Ajouter(gestion, p1);
            Ajouter(gestion, p2);
            Ajouter(gestion, moi);
            // moi is added and then removed, so the expected members are only p1 and p2.
            Choisir(membres, moi);
            gestion.Champ<VButton>("vButtonRetirer").PerformClick();
            Choisir(listes, "Ancienne");
            // Deletes the list that is currently selected, which is Ancienne.
            gestion.Champ<VButton>("vButtonSupprimer").PerformClick();
            gestion.Close();

            gestion = Ouvrir();
            listes = gestion.Champ<ListBox>("listBoxListes");
            // After reopening, only Equipe remains.
            Assert.Equal(new[] { "Equipe" }, Noms(listes));
            Choisir(listes, "Equipe");
            // The expected names are sorted, so this also requires the members box to list them in
            // ascending order.
            Assert.Equal(new[] { p1, p2 }.OrderBy(n => n), Noms(gestion.Champ<ListBox>("listBoxMembres")));
            gestion.Close();

            boite.Champ<ToolStripButton>("toolStripButtonNew").PerformClick();
            Application.DoEvents();
            var compose = (IMailCompose)Hote.Derniere();
            // The first child of the recipients control takes the raw recipient text, here the
            // list name.
            compose.Champ<AvControl.IMailDestinataires>("iMailDestinataires1").Controls[0].Text = "Equipe";
            compose.Champ<VTextBox>("vTextBoxSujet").Text = "Planning";
            compose.Champ<ToolStripButton>("toolStripButtonSend").PerformClick();
            // Aggregates, ordered by login, the unread (shown = 0) INBOX copies of messages sent
            // by moi. The expected "p1|p2" means each remaining member got exactly one unread
            // copy, and moi, being removed from the list, got none in INBOX.
            Assert.Equal($"{p1}|{p2}", _Ctx.SQLReader($@"SELECT string_agg(p.utilisateur, '|' ORDER BY p.utilisateur) FROM imessage m JOIN imessageprofil mp USING(no_imessage)
JOIN profil p ON p.no_profil = mp.no_profil WHERE m.fromname = '{moi}' AND mp.directory = 'INBOX' AND mp.shown = 0"));
            boite.Close();
        }

        [Fact]
        public void Annuaire_Recherche_Clients_Utilisateurs_Fournisseurs_Et_Contacts()
        {
            // Unique name prefix, so only this test's rows can match the searches.
            string nom = "Zed" + Base.Unique();
            // Base.Inserer converts the value returned by RETURNING into the new row's number.
            long pays = _Ctx.Inserer("INSERT INTO pays (pays, province) VALUES ('France', 'Bretagne') RETURNING no_pays");
            long adresse = _Ctx.Inserer($"INSERT INTO adresses (raisonsociale, adresse1, code_postal, ville, no_pays) VALUES ('Zed SA', '1 rue Haute', '29000', 'Quimper', {pays}) RETURNING no_adresses");
            long famille = _Ctx.Inserer($"INSERT INTO familleclient (no_adresses) VALUES ({adresse}) RETURNING no_familleclient");
            // The client member is linked to the Quimper address through its family. With no
            // RETURNING, SQLReader is used only to execute the insert.
            _Ctx.SQLReader($"INSERT INTO membre (nom, prenom, ident, mail, tel1, no_familleclient) VALUES ('{nom}', 'Anne', 'C1', 'anne@zed.fr', '0102', {famille})");
            long magasin = _Ctx.Inserer($"INSERT INTO magasin (nom, ville, no_pays) VALUES ('Brest', 'Brest', {pays}) RETURNING no_magasin");
            // User profile whose login starts with the unique name, attached to a store.
            _Ctx.SQLReader($"INSERT INTO profil (utilisateur, email, tel, no_magasin) VALUES ('{nom}.u', 'u@zed.fr', '0203', {magasin})");
            long fournisseur = _Ctx.Inserer($"INSERT INTO fournisseur (nom, mail_sc, fax, ville, no_pays) VALUES ('{nom} Textile', 'sc@zed.fr', '0999', 'Lyon', {pays}) RETURNING no_fournisseur");
            // The contact has no mail and only a second phone, which must appear as "Téléphone 2 :
            // 0777".
            _Ctx.SQLReader($"INSERT INTO contactfournisseur (no_fournisseur, nom, prenom, mail1, tel2) VALUES ({fournisseur}, '{nom}', 'Paul', NULL, '0777')");

            var annuaire = (Annuaire)Hote.Demarrer(Droits, "IMailer.dll").Ouvrir("Outils", "Annuaire");
            var ctrl = annuaire.Champ<AnnuaireCtrl>("annuaireCtrl1");
            // Single throws unless the control holds exactly one TextBox and one browser.
            var recherche = ctrl.Controls.OfType<TextBox>().Single();
            var page = ctrl.Controls.OfType<VWebBrowser>().Single();
            // Calls the private Rechercher directly instead of waiting on any typing event, then
            // reads the rendered HTML right away.
            string Chercher(string texte)
            {
                recherche.Text = texte;
                ctrl.Appeler("Rechercher");
                return page.DocumentText;
            }

            var html = Chercher(nom.ToLower());
            // Split on "<li>" yields one more piece than there are entries. For example,
            // "x<li>a<li>b" gives 3 pieces, which is 2 entries. Four entries means client, user,
            // supplier and contact.
            Assert.Equal(4, html.Split(new[] { "<li>" }, System.StringSplitOptions.None).Length - 1);
            Assert.Contains("Téléphone : 0102", html);
            Assert.Contains("<span class=\"hl\">" + nom.ToUpper() + "</span>", html);
            // The mailto target joins ident, upper-case name, first name and the address, with the
            // angle brackets HTML-escaped.
            Assert.Contains("href=\"mailto: C1 " + nom.ToUpper() + " anne &lt;anne@zed.fr&gt;\"", html);
            Assert.Contains("Zed SA<br/>", html);
            Assert.Contains("Fax : 0999", html);
            Assert.Contains("Téléphone 2 : 0777", html);
            Assert.Contains("u@zed.fr", html);
            // Both sides are lower-cased, so the city may be rendered in any case.
            Assert.Contains("QUIMPER".ToLower(), html.ToLower());

            // Skip(1) drops the text before the first "<li>". Single requires that only the
            // supplier, whose name includes "Textile", matches both words.
            Assert.Single(Chercher(nom + " Textile").Split(new[] { "<li>" }, System.StringSplitOptions.None).Skip(1));
            // With no match, the page is empty rather than an empty list.
            Assert.Equal("", Chercher(nom + " Introuvable"));
            // A query of only spaces also renders nothing.
            Assert.Equal("", Chercher("  "));
            annuaire.Close();
        }
    }
}
