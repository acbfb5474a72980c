using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvForm;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using RepGestionBase;
using VegaControl;

namespace IMailer
{
    /// <summary>
    /// Les listes de diffusion de l'utilisateur (groupes de profils de type LISTE) et leurs membres
    /// </summary>
    public class GestionListesDiffusion : VForm
    {
        /// <summary>
        /// Id and label pair. ToString lets the ListBox and ComboBox show Nom.
        /// </summary>
        private class Element
        {
            public long No;
            public string Nom;
            public override string ToString() { return Nom; }
        }

        private VGroupBox vGroupBoxListes;
        private ListBox listBoxListes;
        private VTextBox vTextBoxNom;
        private VButton vButtonCreer;
        private VButton vButtonSupprimer;
        private VGroupBox vGroupBoxMembres;
        private ListBox listBoxMembres;
        private ComboBox comboBoxProfils;
        private VButton vButtonAjouter;
        private VButton vButtonRetirer;
        private VButton vButtonFermer;

        public GestionListesDiffusion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every call builds a new context around a new Traitment; nothing is shared between
        /// statements.
        /// </summary>
        private static ContexteMetier Contexte()
        {
            return new ContexteFrontEnd(new Traitment());
        }

        /// <summary>
        /// Parsed with long.Parse wherever it is formatted into SQL, so only a number reaches the
        /// statement. A non-numeric value throws.
        /// </summary>
        private static string NoProfil { get { return SGBDM.Replicateur.CurrentUser.No_Profil; } }

        private Element ListeChoisie { get { return listBoxListes.SelectedItem as Element; } }

        /// <summary>
        /// Column 0 must be a 64-bit id and column 1 the label. Rows keep the query's order.
        /// </summary>
        private static List<Element> Lire(ContexteMetier ctx, string sql)
        {
            List<Element> elements = new List<Element>();
            ctx.SQLReader(sql, data => elements.Add(new Element { No = data.DataReader.GetInt64(0), Nom = data.DataReader.GetString(1) }));
            return elements;
        }

        private void ChargerListes()
        {
            listBoxListes.Items.Clear();
            // Only lists of type 'LISTE' owned by the current profile. Members are reloaded
            // because clearing the items drops the selection.
            listBoxListes.Items.AddRange(Lire(Contexte(), String.Format("SELECT no_groupe_profil, nom FROM groupe_profil WHERE type = 'LISTE' AND no_profil = {0} ORDER BY nom", long.Parse(NoProfil))).ToArray());
            ChargerMembres();
        }

        private void ChargerMembres()
        {
            listBoxMembres.Items.Clear();
            // Only active memberships are shown. With no list selected the member box stays empty.
            if (ListeChoisie != null)
                listBoxMembres.Items.AddRange(Lire(Contexte(), String.Format(@"SELECT p.no_profil, p.utilisateur FROM groupe_profil_composition c JOIN profil p USING(no_profil)
WHERE c.no_groupe_profil = {0} AND c.actif ORDER BY p.utilisateur", ListeChoisie.No)).ToArray());
        }

        #region Evènements
        private void GestionListesDiffusion_Load(object sender, EventArgs e)
        {
            comboBoxProfils.Items.AddRange(Lire(Contexte(), "SELECT no_profil, utilisateur FROM profil ORDER BY utilisateur").ToArray());
            ChargerListes();
        }

        private void listBoxListes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChargerMembres();
        }

        private void vButtonCreer_Click(object sender, EventArgs e)
        {
            string nom = vTextBoxNom.Text.Trim();
            if (nom == "")
                return;
            // A blank or whitespace name is ignored. Single quotes are doubled to stay inside the
            // SQL literal.
            Contexte().SQLReader(String.Format("INSERT INTO groupe_profil (nom, type, no_profil) VALUES ('{0}', 'LISTE', {1})", nom.Replace("'", "''"), long.Parse(NoProfil)));
            vTextBoxNom.Text = "";
            ChargerListes();
        }

        private void vButtonSupprimer_Click(object sender, EventArgs e)
        {
            if (ListeChoisie == null)
                return;
            Contexte().SQLReader(String.Format("DELETE FROM groupe_profil WHERE no_groupe_profil = {0}", ListeChoisie.No));
            ChargerListes();
        }

        private void vButtonAjouter_Click(object sender, EventArgs e)
        {
            Element profil = comboBoxProfils.SelectedItem as Element;
            if (ListeChoisie == null || profil == null)
                return;
            // NOT EXISTS keeps one row per list and profile, so adding an existing member inserts
            // nothing.
            Contexte().SQLReader(String.Format(@"INSERT INTO groupe_profil_composition (no_groupe_profil, no_profil, actif) SELECT {0}, {1}, true
WHERE NOT EXISTS (SELECT 1 FROM groupe_profil_composition WHERE no_groupe_profil = {0} AND no_profil = {1})", ListeChoisie.No, profil.No));
            ChargerMembres();
        }

        private void vButtonRetirer_Click(object sender, EventArgs e)
        {
            Element membre = listBoxMembres.SelectedItem as Element;
            if (ListeChoisie == null || membre == null)
                return;
            // Deletes the membership row whether or not it is active.
            Contexte().SQLReader(String.Format("DELETE FROM groupe_profil_composition WHERE no_groupe_profil = {0} AND no_profil = {1}", ListeChoisie.No, membre.No));
            ChargerMembres();
        }

        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Code généré par le Concepteur Windows Form
        private void InitializeComponent()
        {
            this.vGroupBoxListes = new VegaControl.VGroupBox();
            this.listBoxListes = new System.Windows.Forms.ListBox();
            this.vTextBoxNom = new VegaControl.VTextBox();
            this.vButtonCreer = new VegaControl.VButton();
            this.vButtonSupprimer = new VegaControl.VButton();
            this.vGroupBoxMembres = new VegaControl.VGroupBox();
            this.listBoxMembres = new System.Windows.Forms.ListBox();
            this.comboBoxProfils = new System.Windows.Forms.ComboBox();
            this.vButtonAjouter = new VegaControl.VButton();
            this.vButtonRetirer = new VegaControl.VButton();
            this.vButtonFermer = new VegaControl.VButton();
            this.vGroupBoxListes.SuspendLayout();
            this.vGroupBoxMembres.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBoxListes
            // 
            this.vGroupBoxListes.Controls.Add(this.listBoxListes);
            this.vGroupBoxListes.Controls.Add(this.vTextBoxNom);
            this.vGroupBoxListes.Controls.Add(this.vButtonCreer);
            this.vGroupBoxListes.Controls.Add(this.vButtonSupprimer);
            this.vGroupBoxListes.Location = new System.Drawing.Point(12, 12);
            this.vGroupBoxListes.Name = "vGroupBoxListes";
            this.vGroupBoxListes.Size = new System.Drawing.Size(250, 300);
            this.vGroupBoxListes.Text = "Vos listes de diffusion";
            // 
            // listBoxListes
            // 
            this.listBoxListes.Location = new System.Drawing.Point(10, 20);
            this.listBoxListes.Name = "listBoxListes";
            this.listBoxListes.Size = new System.Drawing.Size(230, 180);
            this.listBoxListes.SelectedIndexChanged += new System.EventHandler(this.listBoxListes_SelectedIndexChanged);
            // 
            // vTextBoxNom
            // 
            this.vTextBoxNom.Location = new System.Drawing.Point(10, 210);
            this.vTextBoxNom.Name = "vTextBoxNom";
            this.vTextBoxNom.Size = new System.Drawing.Size(140, 20);
            // 
            // vButtonCreer
            // 
            this.vButtonCreer.Location = new System.Drawing.Point(155, 208);
            this.vButtonCreer.Name = "vButtonCreer";
            this.vButtonCreer.Size = new System.Drawing.Size(85, 24);
            this.vButtonCreer.Text = "Créer";
            this.vButtonCreer.Click += new System.EventHandler(this.vButtonCreer_Click);
            // 
            // vButtonSupprimer
            // 
            this.vButtonSupprimer.Location = new System.Drawing.Point(10, 245);
            this.vButtonSupprimer.Name = "vButtonSupprimer";
            this.vButtonSupprimer.Size = new System.Drawing.Size(230, 24);
            this.vButtonSupprimer.Text = "Supprimer la liste";
            this.vButtonSupprimer.Click += new System.EventHandler(this.vButtonSupprimer_Click);
            // 
            // vGroupBoxMembres
            // 
            this.vGroupBoxMembres.Controls.Add(this.listBoxMembres);
            this.vGroupBoxMembres.Controls.Add(this.comboBoxProfils);
            this.vGroupBoxMembres.Controls.Add(this.vButtonAjouter);
            this.vGroupBoxMembres.Controls.Add(this.vButtonRetirer);
            this.vGroupBoxMembres.Location = new System.Drawing.Point(272, 12);
            this.vGroupBoxMembres.Name = "vGroupBoxMembres";
            this.vGroupBoxMembres.Size = new System.Drawing.Size(250, 300);
            this.vGroupBoxMembres.Text = "Membres";
            // 
            // listBoxMembres
            // 
            this.listBoxMembres.Location = new System.Drawing.Point(10, 20);
            this.listBoxMembres.Name = "listBoxMembres";
            this.listBoxMembres.Size = new System.Drawing.Size(230, 180);
            // 
            // comboBoxProfils
            // 
            this.comboBoxProfils.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProfils.Location = new System.Drawing.Point(10, 210);
            this.comboBoxProfils.Name = "comboBoxProfils";
            this.comboBoxProfils.Size = new System.Drawing.Size(140, 21);
            // 
            // vButtonAjouter
            // 
            this.vButtonAjouter.Location = new System.Drawing.Point(155, 208);
            this.vButtonAjouter.Name = "vButtonAjouter";
            this.vButtonAjouter.Size = new System.Drawing.Size(85, 24);
            this.vButtonAjouter.Text = "Ajouter";
            this.vButtonAjouter.Click += new System.EventHandler(this.vButtonAjouter_Click);
            // 
            // vButtonRetirer
            // 
            this.vButtonRetirer.Location = new System.Drawing.Point(10, 245);
            this.vButtonRetirer.Name = "vButtonRetirer";
            this.vButtonRetirer.Size = new System.Drawing.Size(230, 24);
            this.vButtonRetirer.Text = "Retirer le membre";
            this.vButtonRetirer.Click += new System.EventHandler(this.vButtonRetirer_Click);
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.Location = new System.Drawing.Point(437, 322);
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.Size = new System.Drawing.Size(85, 24);
            this.vButtonFermer.Text = "Fermer";
            this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
            // 
            // GestionListesDiffusion
            // 
            this.AuthorizePlugin = false;
            this.ClientSize = new System.Drawing.Size(534, 356);
            this.Controls.Add(this.vGroupBoxListes);
            this.Controls.Add(this.vGroupBoxMembres);
            this.Controls.Add(this.vButtonFermer);
            this.Name = "GestionListesDiffusion";
            this.Text = "Listes de diffusion";
            this.Load += new System.EventHandler(this.GestionListesDiffusion_Load);
            this.vGroupBoxListes.ResumeLayout(false);
            this.vGroupBoxListes.PerformLayout();
            this.vGroupBoxMembres.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
