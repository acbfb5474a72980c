/*
 * UI tests of the internal messaging. Each test creates fresh profiles and seeds messages, either
 * through the messaging engine as another sender or with direct SQL. It then opens a profile's
 * mailbox from the host menu and drives buttons or calls private handlers. Results are checked on
 * the form and in the imessage, imessageprofil and piece_jointe rows. Boite wraps one mailbox with
 * accessors for its folder list, message list and reader. Dossiers condenses a profile's copies
 * into "subject folder" pairs, which most assertions compare against. Modal dialogs are answered
 * by a WinForms timer ticking inside their message loop, and real drags use xdotool.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IMailer;
using Listes;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using VegaControl;
using Xunit;

namespace Tests
{
    [Collection("UI")]
    public class IMailerTests
    {
        /// <summary>
        /// Comma-separated rights given to every connected profile.
        /// </summary>
        const string Droits = "rfMessagerie,rfSaisieVte";
        /// <summary>
        /// Menu path of the mailbox window, also used to find its menu entry.
        /// </summary>
        static readonly string[] Messagerie = { "Outils", "Messagerie interne" };
        /// <summary>
        /// Context with profile number 0, used only for direct SQL.
        /// </summary>
        readonly ContexteMetier _Ctx = Base.Contexte();

        // La boîte de réception d'un profil, ouverte depuis l'hôte
        class Boite
        {
            /// <summary>
            /// Kept so a test can read the host's menu entry, whose caption carries the unread
            /// count.
            /// </summary>
            public Host.FenetrePrincipale Hote;
            public MsgReceiptBox Form;
            /// <summary>
            /// These properties fetch the private field on every access, so they always reflect the
            /// form's current control.
            /// </summary>
            public BListView Dossiers { get { return Form.Champ<BListView>("listeBox"); } }
            public Browse.Browse Messages { get { return Form.Champ<Browse.Browse>("browseListMsg"); } }
            public CtrlIMailReader Lecteur { get { return Form.Champ<CtrlIMailReader>("ctrlIMailReader"); } }

            public Boite(string profil, string droits = Droits)
            {
                // Each Boite starts its own host logged in as the profile, with the Objectifs and
                // IMailer plug-ins loaded.
                Hote = Tests.Hote.Demarrer(droits, "Objectif.dll,IMailer.dll", profil);
                Form = (MsgReceiptBox)Hote.Ouvrir(Messagerie);
            }

            // Le dossier (clé) et son libellé montré
            public string Libelle(string dossier) { return (string)Dossiers.Items.Single(i => (string)i.data[1].donnee == dossier).data[0].donnee; }
            /// <summary>
            /// A folder row holds its label in cell 0 and its key in cell 1. Gras reports true when
            /// the label cell's Apparence is 0.
            /// </summary>
            public bool Gras(string dossier) { return Dossiers.Items.Single(i => (string)i.data[1].donnee == dossier).data[0].Apparence == 0; }

            public void Dossier(string dossier)
            {
                // A missing key gives index -1. Pumping afterwards lets the message list reload
                // for the chosen folder.
                Dossiers.Selected = Dossiers.Items.FindIndex(i => (string)i.data[1].donnee == dossier);
                Application.DoEvents();
            }

            /// <summary>
            /// Subjects are read from cell 1 of each row, in on-screen order.
            /// </summary>
            public string[] Sujets() { return Messages.Items.Select(i => (string)i.data[1].donnee).ToArray(); }

            public void Choisir(string sujet)
            {
                // Pumping after the selection lets the reader pane load the chosen message.
                Messages.Selected = Messages.Items.FindIndex(i => (string)i.data[1].donnee == sujet);
                Application.DoEvents();
            }

            public void Fermer() { Form.Close(); }
        }

        /// <summary>
        /// Fills the compose window without sending it, so tests can change it before Envoyer.
        /// Files are attached only when some are given.
        /// </summary>
        static IMailCompose Ecrire(Boite boite, string destinataires, string sujet, string texte, params string[] fichiers)
        {
            boite.Form.Champ<ToolStripButton>("toolStripButtonNew").PerformClick();
            Application.DoEvents();
            var compose = (IMailCompose)Hote.Derniere();
            compose.Champ<AvControl.IMailDestinataires>("iMailDestinataires1").Controls[0].Text = destinataires;
            compose.Champ<VTextBox>("vTextBoxSujet").Text = sujet;
            compose.Champ<VTextBox>("vTextBoxMsg").Text = texte;
            if (fichiers.Length > 0)
                compose.AddAttachementFromFile(fichiers);
            return compose;
        }

        static void Envoyer(IMailCompose compose)
        {
            // The send happens in the click handler. Pumping afterwards lets the form process what
            // follows.
            compose.Champ<ToolStripButton>("toolStripButtonSend").PerformClick();
            Application.DoEvents();
        }

        // Un message envoyé de l'expéditeur aux destinataires, par le moteur de messagerie
        void Message(string expediteur, string destinataires, string sujet, string texte = "texte")
        {
            // Looks up the sender's profile number and builds a context for it, so the engine
            // sends as that profile. Recipients are a ';'-separated list of logins or a list name.
            var ctx = Base.Contexte(Convert.ToInt64(_Ctx.SQLReader($"SELECT no_profil FROM profil WHERE utilisateur = '{expediteur}'")));
            var message = new UMessage { Subject = sujet, BigBody = texte };
            message.AddRecipients(destinataires);
            message.Send(ctx);
        }

        // "sujet dossier|..." des copies du profil
        string Dossiers(string profil)
        {
            // One row per copy, ordered by subject, for example "A Archives|B INBOX|C TRASH".
            // Convert.ToString turns a null or DBNull result, meaning no copy at all, into "".
            return Convert.ToString(_Ctx.SQLReader($@"SELECT string_agg(subject || ' ' || directory, '|' ORDER BY subject) FROM imessage JOIN imessageprofil USING(no_imessage)
JOIN profil USING(no_profil) WHERE utilisateur = '{profil}'"));
        }

        static string Fichier(string nom, int taille)
        {
            // The unique prefix keeps the temp files distinct while the original name survives as
            // a suffix. Tests later strip that prefix when comparing names.
            var chemin = Path.Combine(Path.GetTempPath(), Base.Unique() + "-" + nom);
            // The content is computed from each byte's index, so the file has exactly the
            // requested size and copies can be compared byte for byte.
            File.WriteAllBytes(chemin, Enumerable.Range(0, taille).Select(i => (byte)(i * 7 % 251)).ToArray());
            return chemin;
        }

        [Fact]
        public void Boite_Dossiers_Non_Lus_Liste_Et_Recherche()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            Message(autre, moi, "Inventaire de mars", "les comptes");
            Message(autre, moi, "Soldes", "affiches des soldes");
            // Moves the unread INBOX copy of "Soldes" into a custom folder, so INBOX and Projets
            // each hold one unread message.
            _Ctx.SQLReader($"UPDATE imessageprofil SET directory = 'Projets' WHERE no_imessage = (SELECT max(no_imessage) FROM imessage WHERE subject = 'Soldes' AND fromname = '{autre}') AND directory = 'INBOX'");
            var boite = new Boite(moi);

            // Folder labels carry the unread count in parentheses only when it is not zero, as the
            // ANNOUNCE, SENT and TRASH labels show.
            Assert.Equal("Boîte de réception (1)", boite.Libelle("INBOX"));
            Assert.True(boite.Gras("INBOX"));
            Assert.Equal("Annonces", boite.Libelle("ANNOUNCE"));
            Assert.Equal("Eléments envoyés", boite.Libelle("SENT"));
            Assert.Equal("Corbeille", boite.Libelle("TRASH"));
            Assert.Equal("Projets (1)", boite.Libelle("Projets"));

            boite.Dossier("INBOX");
            Assert.Equal(new[] { "Inventaire de mars" }, boite.Sujets());
            var ligne = boite.Messages.Items[0];
            // Cell 2 of the row holds the sender's login.
            Assert.Equal(autre, ligne.data[2].donnee);
            Assert.Equal("MajPartielle", ((ListView)boite.Messages).Items[0].SubItems[0].Text);

            boite.Form.Champ<VTextBox>("vTextBoxSearch").Text = "COMPTES";
            // Calls the search timer handler directly instead of waiting for the timer. "COMPTES"
            // matches the body "les comptes", so the search covers the body and ignores case.
            boite.Form.Appeler("fillSearchTimer_Tick", null, EventArgs.Empty);
            Assert.Single(boite.Sujets());
            boite.Form.Champ<VTextBox>("vTextBoxSearch").Text = "soldes";
            // "Soldes" lies in Projets, so searching from INBOX finds nothing.
            boite.Form.Appeler("fillSearchTimer_Tick", null, EventArgs.Empty);
            Assert.Empty(boite.Sujets());

            boite.Dossier("SENT");
            // The SENT folder shows an extra "Lectures" column.
            Assert.Contains("Lectures", boite.Messages.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            boite.Fermer();
        }

        [Fact]
        public void Envoi_Avec_Pieces_Jointes_Et_Sans_Destinataire()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            string f1 = Fichier("plan.pdf", 150000), f2 = Fichier("note.txt", 10);
            var boite = new Boite(moi);

            // With no recipient, the send stores nothing, and the window stays open, so it is
            // closed by hand.
            var compose = Ecrire(boite, "", "Rien", "personne");
            Envoyer(compose);
            Assert.Equal(0L, _Ctx.SQLReader("SELECT count(*) FROM imessage WHERE subject = 'Rien' AND fromname = '" + moi + "'"));
            compose.Close();

            compose = Ecrire(boite, autre, "Plans", "Voici les plans", f1, f2);
            // High priority, stored as 10 in the assertion below.
            compose.Champ<AvComboBoxEnum>("avComboBoxEnumPrio").SelectedItem = IMailPriorities.Haute;
            Envoyer(compose);
            // A successful send closes and disposes the compose window.
            Assert.True(compose.IsDisposed);
            // Ordered by folder. The recipient gets an unread (0) INBOX copy and the sender gets a
            // read (1) SENT copy, both with priority 10.
            Assert.Equal("INBOX 0 10 " + autre + "|SENT 1 10 " + moi, _Ctx.SQLReader($@"SELECT string_agg(mp.directory || ' ' || mp.shown || ' ' || m.priority || ' ' || p.utilisateur, '|' ORDER BY mp.directory)
FROM imessage m JOIN imessageprofil mp USING(no_imessage) JOIN profil p ON p.no_profil = mp.no_profil WHERE m.fromname = '{moi}'"));
            // Stored names still carry the unique prefix, which Replace maps back to the plain
            // name. total_block grows with size: 3 for 150000 bytes, 1 for 10 bytes.
            Assert.Equal("note.txt 10 1|plan.pdf 150000 3", _Ctx.SQLReader($@"SELECT string_agg(nom || ' ' || taille || ' ' || total_block, '|' ORDER BY taille) FROM piece_jointe
WHERE no_imessage = (SELECT no_imessage FROM imessage WHERE fromname = '{moi}')").ToString().Replace(Path.GetFileName(f1), "plan.pdf").Replace(Path.GetFileName(f2), "note.txt"));
            boite.Fermer();

            boite = new Boite(autre);
            Assert.Equal("Boîte de réception (1)", boite.Libelle("INBOX"));
            boite.Dossier("INBOX");
            Assert.Equal(new[] { "Plans" }, boite.Sujets());
            boite.Fermer();
        }

        [Fact]
        public void Lecture_Marque_Lu_Et_Ouvre_Sa_Fenetre()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            // The sender also addresses itself, and the body contains HTML tags.
            Message(autre, moi + ";" + autre, "Réunion", "Demain <b>10h</b>");
            var boite = new Boite(moi);
            boite.Dossier("INBOX");
            boite.Choisir("Réunion");

            var lecteur = boite.Lecteur;
            Assert.Equal("Sujet : Réunion", lecteur.Champ<VRetractGroup2>("vRetractGroup21").Title);
            Assert.Equal(autre, lecteur.Champ<VLabel>("vLabelExp").Text);
            // The reader joins recipients with "; ".
            Assert.Equal(moi + "; " + autre, lecteur.Champ<VLabel>("vLabelDestinataire").Text);
            Assert.NotEqual("", lecteur.Champ<VLabel>("vLabelDateMsg").Text);
            // Texte gives the body's text without its tags.
            Assert.Equal("Demain 10h", lecteur.Champ<VWebBrowser>("webBrowser1").Texte);
            // Marking as read happens after the selection, so the test waits for the unread count
            // to leave the label. The database then shows shown = 1 for moi's only copy.
            Assert.True(Hote.Attendre(() => boite.Libelle("INBOX") == "Boîte de réception"));
            Assert.Equal(1, _Ctx.SQLReader($"SELECT shown FROM imessageprofil JOIN profil USING(no_profil) WHERE utilisateur = '{moi}'"));

            // Double-click handler called directly. It opens a separate IMailReader window, whose
            // title is set only once the message has loaded, hence the wait.
            boite.Form.Appeler("browseListMsg_DoubleClick", null, EventArgs.Empty);
            Application.DoEvents();
            var fenetre = Hote.Derniere();
            Assert.IsType<IMailReader>(fenetre);
            Assert.True(Hote.Attendre(() => fenetre.Text == "Réunion"));
            fenetre.Close();
            boite.Fermer();
        }

        [Fact]
        public void Repondre_A_Tous_Et_Reexpedier()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil(), tiers = Hote.NouveauProfil();
            // The sender is among the recipients. Reply goes to the sender, reply-all goes to the
            // sender and the other recipient but not to moi, and resend starts with no recipient.
            Message(autre, $"{moi};{tiers};{autre}", "Budget", "Le budget");
            var boite = new Boite(moi);
            boite.Dossier("INBOX");
            boite.Choisir("Budget");

            foreach (var (bouton, sujet, destinataires) in new[] {
                ("vRetractGroupBoutonReply", "Re : Budget", autre),
                ("vRetractGroupBoutonReplyAll", "Re : Budget", $"{autre};{tiers}"),
                ("vRetractGroupBoutonResend", "Trsf :Budget", "") })
            {
                boite.Lecteur.Champ<VRetractGroupBouton>(bouton).PerformClick();
                Application.DoEvents();
                var compose = (IMailCompose)Hote.Derniere();
                // The subject is filled after the window opens, so the test waits for it before
                // comparing.
                Assert.True(Hote.Attendre(() => compose.Champ<VTextBox>("vTextBoxSujet").Text != ""));
                Assert.Equal(sujet, compose.Champ<VTextBox>("vTextBoxSujet").Text);
                Assert.Equal(destinataires, compose.GetDestinatairesList());
                Assert.Contains("Le budget", compose.Champ<VWebBrowser>("vWebBrowser1").Texte);
                compose.Close();
            }
            boite.Fermer();
        }

        [Fact]
        public void Deplacer_Par_La_Barre_Le_Lecteur_Et_Le_Glisser()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            foreach (var sujet in new[] { "A", "B", "C" })
                Message(autre, moi, sujet);
            var boite = new Boite(moi);
            boite.Dossier("INBOX");

            // MultiSelect is enabled so that A and B can be selected together. Each row's Tag
            // holds its data row, whose cell 1 is the subject.
            boite.Messages.MultiSelect = true;
            foreach (ListViewItem item in ((ListView)boite.Messages).Items.Cast<ListViewItem>().Where(i => ((BListViewItem)i.Tag).data[1].donnee.ToString() != "C"))
                item.Selected = true;
            // The move dialog takes a folder name. "Archives" does not exist yet, and it must then
            // appear in the folder list.
            boite.Form.Champ<ToolStripButton>("toolStripButtonMove").PerformClick();
            Application.DoEvents();
            var dialogue = (MoveMsgTo)Hote.Derniere();
            dialogue.Champ<VTextBox>("vTextBox1").Text = "Archives";
            dialogue.Champ<Button>("vButtonTemplateOK").PerformClick();
            Assert.True(Hote.Attendre(() => boite.Dossiers.Items.Any(i => (string)i.data[1].donnee == "Archives")));
            Assert.Equal(new[] { "C" }, boite.Sujets());

            boite.Choisir("C");
            boite.Lecteur.Champ<VRetractGroupBouton>("vRetractGroupBoutonMove").PerformClick();
            Application.DoEvents();
            dialogue = (MoveMsgTo)Hote.Derniere();
            // The name typed is the label "Corbeille", and the final assertion shows C landing in
            // TRASH.
            dialogue.Champ<VTextBox>("vTextBox1").Text = "Corbeille";
            dialogue.Champ<Button>("vButtonTemplateOK").PerformClick();
            Application.DoEvents();

            boite.Dossier("Archives");
            // The Archives rows show B before A.
            Assert.Equal(new[] { "B", "A" }, boite.Sujets());
            // Calls the drag dropper's drop method directly with the first row, B, and the INBOX
            // folder as target, without any mouse drag.
            boite.Form.Champ<Listes.DragDroppers.ListDragDropper2>("listDragDropper").Deposer(boite.Messages.Items.Take(1).ToList(), boite.Dossiers.Items.Single(i => (string)i.data[1].donnee == "INBOX"));
            Assert.Equal("A Archives|B INBOX|C TRASH", Dossiers(moi));
            boite.Fermer();
        }

        // Deux messages choisis, glissés à la souris (xdotool) sur Annonces
        [Fact]
        public void Glisser_Deux_Messages_Sur_Un_Dossier()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            Message(autre, moi, "A");
            Message(autre, moi, "B");
            var boite = new Boite(moi);
            boite.Dossier("INBOX");
            // Brought to front so the screen points computed below land on this window.
            boite.Form.BringToFront();
            var messages = (ListView)boite.Messages;
            foreach (ListViewItem item in messages.Items)
                item.Selected = true;
            Application.DoEvents();

            // A screen point 20 px inside the row's left edge, at half its height.
            System.Drawing.Point Centre(ListView liste, int ligne)
            {
                var r = liste.Items[ligne].Bounds;
                return liste.PointToScreen(new System.Drawing.Point(r.X + 20, r.Y + r.Height / 2));
            }
            var de = Centre(messages, 0);
            var vers = Centre(boite.Dossiers, boite.Dossiers.Items.FindIndex(i => (string)i.data[1].donnee == "ANNOUNCE"));
            // Presses on the first row, moves 30 px down to start the drag, then goes near the
            // Annonces row and onto it, and releases. The pauses let the form process each move.
            var souris = System.Diagnostics.Process.Start("xdotool", $"mousemove {de.X} {de.Y} mousedown 1 sleep 0.3 mousemove {de.X} {de.Y + 30} sleep 0.3 mousemove {vers.X + 10} {vers.Y} sleep 0.3 mousemove {vers.X} {vers.Y} sleep 0.3 mouseup 1");
            // Waits up to 10 s for xdotool to exit and both copies to reach ANNOUNCE. On failure,
            // the message shows the actual folders.
            Assert.True(Hote.Attendre(() => souris.HasExited && Dossiers(moi) == "A ANNOUNCE|B ANNOUNCE", 10000), Dossiers(moi));
            boite.Fermer();
        }

        // La réponse à tous d'un membre au message d'une liste de diffusion atteint l'expéditeur et les autres membres
        [Fact]
        public void Repondre_A_Tous_Au_Message_D_Une_Liste()
        {
            string moi = Hote.NouveauProfil(), p1 = Hote.NouveauProfil(), p2 = Hote.NouveauProfil(), autre = Hote.NouveauProfil(), p3 = Hote.NouveauProfil();
            // p1 est aussi membre d'une autre liste "Equipe", celle d'un profil qui n'est pas destinataire
            foreach (var (proprietaire, membres) in new[] { (autre, $"'{p1}', '{p3}'"), (moi, $"'{p1}', '{p2}'") })
            {
                // Each owner gets a list named "Equipe" of type LISTE: the one owned by autre
                // holds p1 and p3, the one owned by moi holds p1 and p2.
                long liste = _Ctx.Inserer($"INSERT INTO groupe_profil (nom, type, no_profil) SELECT 'Equipe', 'LISTE', no_profil FROM profil WHERE utilisateur = '{proprietaire}' RETURNING no_groupe_profil");
                _Ctx.SQLReader($"INSERT INTO groupe_profil_composition (no_groupe_profil, no_profil) SELECT {liste}, no_profil FROM profil WHERE utilisateur IN ({membres})");
            }
            // Sent as moi, so "Equipe" must resolve to moi's own list.
            Message(moi, "Equipe", "Planning");
            var boite = new Boite(p1);
            boite.Dossier("INBOX");
            boite.Choisir("Planning");

            boite.Lecteur.Champ<VRetractGroupBouton>("vRetractGroupBoutonReplyAll").PerformClick();
            Application.DoEvents();
            var compose = (IMailCompose)Hote.Derniere();
            // Reply-all fills its subject after the window opens, so the test waits for it before
            // sending.
            Assert.True(Hote.Attendre(() => compose.Champ<VTextBox>("vTextBoxSujet").Text != ""));
            Envoyer(compose);
            // The sender keeps its SENT copy and receives the reply, p2 receives both, and p3
            // receives nothing, so autre's list of the same name played no part.
            Assert.Equal("Planning SENT|Re : Planning INBOX", Dossiers(moi));
            Assert.Equal("Planning INBOX|Re : Planning INBOX", Dossiers(p2));
            Assert.Equal("", Dossiers(p3));
            boite.Fermer();
        }

        [Fact]
        public void Corbeille_Supprimer_Restaurer_Effacer_Et_Vider()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            foreach (var sujet in new[] { "A", "B", "C" })
                Message(autre, moi, sujet);
            var boite = new Boite(moi);
            // One button serves both actions: it deletes in other folders and reads "Restaurer" in
            // TRASH.
            var supprimer = boite.Form.Champ<ToolStripButton>("toolStripButtonDelete");

            boite.Dossier("INBOX");
            // Row 0 is deleted twice. The results show the newest row first, so C goes and then B.
            boite.Messages.Selected = 0;
            supprimer.PerformClick();
            boite.Messages.Selected = 0;
            supprimer.PerformClick();
            Assert.Equal("A INBOX|B TRASH|C TRASH", Dossiers(moi));

            boite.Dossier("TRASH");
            Assert.Equal("Restaurer", supprimer.Text);
            boite.Choisir("B");
            supprimer.PerformClick();
            Assert.Equal("A INBOX|B INBOX|C TRASH", Dossiers(moi));

            boite.Dossier("TRASH");
            boite.Choisir("C");
            // The Delete key in TRASH removes moi's copy for good, while all three message rows
            // remain.
            boite.Form.Appeler("browseListMsg_KeyDown", null, new KeyEventArgs(Keys.Delete));
            Assert.Equal("A INBOX|B INBOX", Dossiers(moi));
            Assert.Equal(3L, _Ctx.SQLReader($"SELECT count(*) FROM imessage WHERE fromname = '{autre}'"));

            boite.Dossier("INBOX");
            boite.Messages.Selected = 0;
            // Sends B, now at row 0, to TRASH before emptying it.
            supprimer.PerformClick();
            // Emptying the trash asks for confirmation modally. The click below blocks until then,
            // and this timer, ticking inside the dialog's loop, presses "Yes" once the button
            // exists.
            var confirmation = new Timer { Interval = 200 };
            confirmation.Tick += (s, e) =>
            {
                var oui = Application.OpenForms.Cast<Form>().SelectMany(Controles).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                if (oui != null)
                {
                    confirmation.Stop();
                    oui.PerformClick();
                }
            };
            confirmation.Start();
            boite.Form.Champ<ToolStripButton>("toolStripButtonEmptyTrash").PerformClick();
            // Stopped again in case the dialog never appeared.
            confirmation.Stop();
            Assert.Equal("A INBOX", Dossiers(moi));
            boite.Fermer();
        }

        [Fact]
        public void Pieces_Jointes_Ouvrir_Enregistrer_Et_Retirer()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            string f1 = Fichier("devis.pdf", 70000), f2 = Fichier("photo.jpg", 300);
            var boite = new Boite(autre);
            // A third file is attached only to be removed before sending.
            var compose = Ecrire(boite, moi, "Devis", "ci-joint", f1, f2, Fichier("inutile.txt", 5));
            var listePJs = compose.Champ<ListeUPJ>("listePJs");
            var vue = listePJs.Champ<ListView>("listView1");
            vue.Items[2].Selected = true;
            // Calls the list's key handler with Delete on the selected third row, which leaves two
            // attachments.
            listePJs.Appeler("listView1_KeyDown", null, new KeyEventArgs(Keys.Delete));
            Assert.Equal(2, listePJs.GetAttachments().Count);
            Envoyer(compose);
            boite.Fermer();
            // Un nom reçu avec un dossier : la pièce s'enregistre sous son seul nom de fichier
            string nom1 = "pj/" + Path.GetFileName(f1);
            // Gives one stored attachment a name with a folder part.
            _Ctx.SQLReader($"UPDATE piece_jointe SET nom = '{nom1}' WHERE nom = '{Path.GetFileName(f1)}'");

            boite = new Boite(moi);
            boite.Dossier("INBOX");
            boite.Choisir("Devis");
            var listPJ = boite.Lecteur.Champ<ListePJ>("listPJ");
            // Both attachments arrive, one under its name with the folder part.
            Assert.Equal(new[] { Path.GetFileName(f2), nom1 }, listPJ.GetAttachments().Select(a => a.Name).OrderBy(n => n));
            var pjs = listPJ.Champ<ListView>("listView1");
            // Glisser une pièce jointe sur sa propre liste : un seul glisser, qui se termine
            boite.Form.BringToFront();
            pjs.Items[0].Selected = true;
            Application.DoEvents();
            var de = pjs.PointToScreen(new System.Drawing.Point(pjs.Items[0].Bounds.Width / 2, pjs.Items[0].Bounds.Y + 20));
            var souris = System.Diagnostics.Process.Start("xdotool", $"mousemove {de.X} {de.Y} mousedown 1 sleep 0.3 mousemove {de.X + 5} {de.Y + 30} sleep 0.3 mousemove {de.X + 20} {de.Y + 10} sleep 0.3 mousemove {de.X + 30} {de.Y + 5} sleep 0.3 mouseup 1");
            Assert.True(Hote.Attendre(() => souris.HasExited, 10000));

            // Each row holds its attachment in a field named Attachment.
            pjs.Items.Cast<ListViewItem>().Single(i => i.Champ<MetierMsgAttachement>("Attachment").Name == nom1).Selected = true;
            // Activating the row writes the file into the Personal folder under its bare name,
            // with the folder part dropped, and the bytes must match the source.
            listPJ.Appeler("listView1_ItemActivate", null, EventArgs.Empty);
            var ouvert = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetFileName(f1));
            Assert.Equal(File.ReadAllBytes(f1), File.ReadAllBytes(ouvert));
            File.Delete(ouvert);

            string copie = Path.Combine(Path.GetTempPath(), Base.Unique() + ".jpg");
            foreach (ListViewItem item in pjs.Items)
                item.Selected = item.Champ<MetierMsgAttachement>("Attachment").Name == Path.GetFileName(f2);
            // With one attachment selected, "save as" opens a file dialog. The timer fills its
            // name box, the combo whose text ends in photo.jpg, with the target path and clicks
            // Save.
            var dialogue = new Timer { Interval = 300 };
            dialogue.Tick += (s, e) =>
            {
                var enregistrer = Application.OpenForms.Cast<Form>().SelectMany(Controles).OfType<Button>().FirstOrDefault(b => b.Text == "Save");
                if (enregistrer == null)
                    return;
                dialogue.Stop();
                Controles(enregistrer.FindForm()).OfType<ComboBox>().First(c => c.Text.EndsWith("photo.jpg")).Text = copie;
                enregistrer.PerformClick();
            };
            dialogue.Start();
            listPJ.Appeler("menuItemSaveAs_Click", null, EventArgs.Empty);
            Assert.Equal(File.ReadAllBytes(f2), File.ReadAllBytes(copie));

            // With every row selected, "save as" asks for a folder instead. The timer selects it
            // in the dialog's tree by reflection and clicks OK, and each file must land under its
            // bare name.
            var dossier = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "pj-" + Base.Unique())).FullName;
            foreach (ListViewItem item in pjs.Items)
                item.Selected = true;
            dialogue = new Timer { Interval = 300 };
            dialogue.Tick += (s, e) =>
            {
                var arbre = Application.OpenForms.Cast<Form>().SelectMany(Controles).FirstOrDefault(c => c.GetType().Name == "FolderBrowserTreeView");
                if (arbre == null)
                    return;
                dialogue.Stop();
                arbre.GetType().GetProperty("SelectedPath").SetValue(arbre, dossier);
                Controles(arbre.FindForm()).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
            dialogue.Start();
            listPJ.Appeler("menuItemSaveAs_Click", null, EventArgs.Empty);
            foreach (var f in new[] { f1, f2 })
                Assert.Equal(File.ReadAllBytes(f), File.ReadAllBytes(Path.Combine(dossier, Path.GetFileName(f))));
            Directory.Delete(dossier, true);
            boite.Fermer();
        }

        /// <summary>
        /// Every descendant control, depth first, each one followed by its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Controles(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(e => new[] { e }.Concat(Controles(e)));
        }

        [Fact]
        public void Message_Arrive_Boite_Ouverte_Et_Compte_De_L_Entree()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            var boite = new Boite(moi);
            boite.Dossier("INBOX");
            // The host menu entry mirrors the INBOX unread count.
            var entree = boite.Hote.Entree(Messagerie);
            Assert.Equal("Messagerie interne", entree.Text.Replace("&", ""));

            Message(autre, moi, "Urgent");
            // A message sent while the box is open updates the folder label, the menu caption and
            // the list without reopening.
            Assert.True(Hote.Attendre(() => boite.Libelle("INBOX") == "Boîte de réception (1)"));
            Assert.Equal("Messagerie interne (1)", entree.Text.Replace("&", ""));
            Assert.True(Hote.Attendre(() => boite.Sujets().SequenceEqual(new[] { "Urgent" })));
            boite.Fermer();
        }

        [Fact]
        public void Imprimer_Et_Liens_Vers_Les_Plugins_Sous_Licence()
        {
            string moi = Hote.NouveauProfil(), autre = Hote.NouveauProfil();
            // Tags with an href become links under "/plugins/".
            Message(autre, moi, "Objectifs", "Voir <polaris href=\"Objectifs magasin\">les objectifs</polaris> et <polaris href=\"Objectifs vendeur\">les vendeurs</polaris>");
            var boite = new Boite(moi);
            boite.Dossier("INBOX");
            boite.Choisir("Objectifs");
            var page = boite.Lecteur.Champ<VWebBrowser>("webBrowser1");
            Assert.Contains("href=\"/plugins/Objectifs magasin\" title='Cliquez sur ce lien pour ouvrir la fenêtre'>les objectifs</a>", page.DocumentText);
            Assert.Contains("href=\"/plugins/Objectifs vendeur\" title='Cliquez sur ce lien pour ouvrir la fenêtre'>les vendeurs</a>", page.DocumentText);

            var dossier = Path.Combine(Path.GetTempPath(), "imprimante-" + Base.Unique());
            // This environment variable directs printing into a folder. The printed file's last
            // line is the body's text without tags. It is reset in finally so later tests print
            // normally.
            Environment.SetEnvironmentVariable("NORTERO_Imprimante", dossier);
            try
            {
                boite.Lecteur.Champ<VRetractGroupBouton>("vRetractGroupBoutonPrint").PerformClick();
                Assert.Equal("Voir les objectifs et les vendeurs", File.ReadAllLines(Directory.GetFiles(dossier).Single()).Last());
            }
            finally
            {
                Environment.SetEnvironmentVariable("NORTERO_Imprimante", null);
            }

            // Forms are counted before navigating, so any window opened by either link shows up as
            // a change.
            int fenetres = Application.OpenForms.Count;
            // Ni le plug-in refusé ni un lien vers un fichier ne lancent rien
            page.Navigate("/plugins/Objectifs magasin");
            page.Navigate("file:///bin/true");
            Assert.Equal(fenetres, Application.OpenForms.Count);
            boite.Fermer();
        }

        [Fact]
        public void Infos_Systeme_Abonnements()
        {
            string moi = Hote.NouveauProfil();
            var boite = new Boite(moi);
            var menu = boite.Form.Champ<VContextMenu>("_MenuListesSystem").MenuItems.Cast<VMenuItem>().ToList();
            // A new profile has these three system subscriptions, all unchecked.
            Assert.Equal(new[] { "Alertes de stock", "Synchronisation des caisses", "Mises à jour du programme" }, menu.Select(m => m.Text));
            Assert.All(menu, m => Assert.False(m.Checked));

            // Checking the second entry is kept: a new mailbox shows it checked, and the matching
            // "Synchronisation" membership row is active.
            menu[1].PerformClick();
            Assert.True(menu[1].Checked);
            boite.Fermer();

            boite = new Boite(moi);
            Assert.Equal(new[] { false, true, false }, boite.Form.Champ<VContextMenu>("_MenuListesSystem").MenuItems.Cast<VMenuItem>().Select(m => m.Checked));
            Assert.Equal(true, _Ctx.SQLReader($@"SELECT actif FROM groupe_profil_composition c JOIN groupe_profil g USING(no_groupe_profil)
JOIN profil p ON p.no_profil = c.no_profil WHERE g.nom = 'Synchronisation' AND p.utilisateur = '{moi}'"));
            boite.Fermer();
        }
    }
}
