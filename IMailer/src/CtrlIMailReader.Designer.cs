namespace IMailer
{
    partial class CtrlIMailReader
    {
        /// <summary> Désignateur requis pour concepteur. </summary>
        private System.ComponentModel.IContainer components = null;
        private VegaControl.VWebBrowser webBrowser1;
        private VegaControl.VPanel vPanel2;
        private VegaControl.VRetractGroup2 vRetractGroup21;
        private VegaControl.VLabel vLabelDestinataire;
        private VegaControl.VLabel vLabelExp;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabelDateMsg;
        private ListePJ listPJ;
        private System.Windows.Forms.ImageList imageListPJ;
        private VegaControl.VRetractGroup2 vRetractGroupPJ;
        private VegaControl.VPictureBox vPictureBoxFrom;
        private VegaControl.VRetractGroupBouton vRetractGroupBoutonPrint;
        private VegaControl.VRetractGroupBouton vRetractGroupBoutonDelete;
        private VegaControl.VRetractGroupBouton vRetractGroupBoutonResend;
        private VegaControl.VRetractGroupBouton vRetractGroupBoutonReplyAll;
        private VegaControl.VRetractGroupBouton vRetractGroupBoutonReply;
        private VegaControl.VRetractGroupBouton vRetractGroupBoutonMove;


        /// <summary> Nettoyage des ressources utilisées. </summary>
        /// <param name="disposing"> true si les ressources managées doivent être supprimées ; sinon, false. </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> Méthode requise pour la prise en charge du concepteur - ne modifiez pas le contenu
        /// de cette méthode avec l'éditeur de code. </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.webBrowser1 = new VegaControl.VWebBrowser();
            this.vPanel2 = new VegaControl.VPanel();
            this.vRetractGroupPJ = new VegaControl.VRetractGroup2();
            this.listPJ = new ListePJ();
            this.vRetractGroup21 = new VegaControl.VRetractGroup2();
            this.vRetractGroupBoutonPrint = new VegaControl.VRetractGroupBouton();
            this.vRetractGroupBoutonDelete = new VegaControl.VRetractGroupBouton();
            this.vRetractGroupBoutonMove = new VegaControl.VRetractGroupBouton();
            this.vRetractGroupBoutonResend = new VegaControl.VRetractGroupBouton();
            this.vRetractGroupBoutonReplyAll = new VegaControl.VRetractGroupBouton();
            this.vRetractGroupBoutonReply = new VegaControl.VRetractGroupBouton();
            this.vPictureBoxFrom = new VegaControl.VPictureBox();
            this.vLabelDateMsg = new VegaControl.VLabel();
            this.vLabelDestinataire = new VegaControl.VLabel();
            this.vLabelExp = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel1 = new VegaControl.VLabel();
            this.imageListPJ = new System.Windows.Forms.ImageList(this.components);
            this.vPanel2.SuspendLayout();
            this.vRetractGroupPJ.vPanelContainer.SuspendLayout();
            this.vRetractGroupPJ.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 85);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(796, 130);
            this.webBrowser1.TabIndex = 1;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vPanel2.Controls.Add(this.webBrowser1);
            this.vPanel2.Controls.Add(this.vRetractGroupPJ);
            this.vPanel2.Controls.Add(this.vRetractGroup21);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel2.Location = new System.Drawing.Point(0, 0);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(800, 321);
            this.vPanel2.TabIndex = 2;
            // 
            // vRetractGroupPJ
            // 
            this.vRetractGroupPJ.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroupPJ.BackColor = System.Drawing.SystemColors.Control;
            // 
            // 
            // 
            this.vRetractGroupPJ.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vRetractGroupPJ.Location = new System.Drawing.Point(0, 215);
            this.vRetractGroupPJ.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroupPJ.Name = "vRetractGroupPJ";
            this.vRetractGroupPJ.NePasSauvegarder = true;
            this.vRetractGroupPJ.Size = new System.Drawing.Size(796, 102);
            this.vRetractGroupPJ.TabIndex = 2;
            this.vRetractGroupPJ.Title = "Pièces jointes";
            // 
            // 
            // 
            this.vRetractGroupPJ.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroupPJ.vPanelContainer.Controls.Add(this.listPJ);
            this.vRetractGroupPJ.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroupPJ.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroupPJ.vPanelContainer.Size = new System.Drawing.Size(778, 81);
            this.vRetractGroupPJ.vPanelContainer.TabIndex = 2;
            // 
            // listPJ
            // 
            this.listPJ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listPJ.Location = new System.Drawing.Point(0, 0);
            this.listPJ.Name = "listPJ";
            this.listPJ.Size = new System.Drawing.Size(778, 81);
            this.listPJ.TabIndex = 0;
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Buttons.AddRange(new VegaControl.VRetractGroupBouton[] {
            this.vRetractGroupBoutonPrint,
            this.vRetractGroupBoutonDelete,
            this.vRetractGroupBoutonMove,
            this.vRetractGroupBoutonResend,
            this.vRetractGroupBoutonReplyAll,
            this.vRetractGroupBoutonReply});
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(780, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(796, 85);
            this.vRetractGroup21.TabIndex = 0;
            this.vRetractGroup21.Title = "";
            // 
            // 
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vPictureBoxFrom);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabelDateMsg);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabelDestinataire);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabelExp);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabel2);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabel1);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 31);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(778, 54);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            // 
            // vRetractGroupBoutonPrint
            // 
            this.vRetractGroupBoutonPrint.Enabled = true;
            this.vRetractGroupBoutonPrint.ImageFromIconPack = "imprimer";
            this.vRetractGroupBoutonPrint.Text = "Imprimer";
            // 
            // vRetractGroupBoutonDelete
            // 
            this.vRetractGroupBoutonDelete.Enabled = true;
            this.vRetractGroupBoutonDelete.ImageFromIconPack = "Supprimer";
            this.vRetractGroupBoutonDelete.Text = "Supprimer";
            // 
            // vRetractGroupBoutonMove
            // 
            this.vRetractGroupBoutonMove.Enabled = true;
            this.vRetractGroupBoutonMove.ImageFromIconPack = "WorkingOn";
            this.vRetractGroupBoutonMove.Text = "Déplacer";
            // 
            // vRetractGroupBoutonResend
            // 
            this.vRetractGroupBoutonResend.Enabled = true;
            this.vRetractGroupBoutonResend.ImageFromIconPack = "FlecheDown";
            this.vRetractGroupBoutonResend.Text = "Réexpédier";
            // 
            // vRetractGroupBoutonReplyAll
            // 
            this.vRetractGroupBoutonReplyAll.Enabled = true;
            this.vRetractGroupBoutonReplyAll.ImageFromIconPack = "FlecheDown";
            this.vRetractGroupBoutonReplyAll.Text = "Répondre à tous";
            // 
            // vRetractGroupBoutonReply
            // 
            this.vRetractGroupBoutonReply.Enabled = true;
            this.vRetractGroupBoutonReply.ImageFromIconPack = "FlecheDown";
            this.vRetractGroupBoutonReply.Text = "Répondre";
            // 
            // vPictureBoxFrom
            // 
            this.vPictureBoxFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vPictureBoxFrom.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBoxFrom.ImageFromIconPack = null;
            this.vPictureBoxFrom.Location = new System.Drawing.Point(726, 5);
            this.vPictureBoxFrom.Name = "vPictureBoxFrom";
            this.vPictureBoxFrom.Size = new System.Drawing.Size(48, 48);
            this.vPictureBoxFrom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vPictureBoxFrom.TabIndex = 5;
            this.vPictureBoxFrom.TabStop = false;
            // 
            // vLabelDateMsg
            // 
            this.vLabelDateMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDateMsg.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateMsg.ColorFix = true;
            this.vLabelDateMsg.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vLabelDateMsg.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vLabelDateMsg.Location = new System.Drawing.Point(441, 9);
            this.vLabelDateMsg.Name = "vLabelDateMsg";
            this.vLabelDateMsg.Size = new System.Drawing.Size(279, 13);
            this.vLabelDateMsg.TabIndex = 0;
            this.vLabelDateMsg.Text = "-";
            this.vLabelDateMsg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vLabelDestinataire
            // 
            this.vLabelDestinataire.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDestinataire.AutoEllipsis = true;
            this.vLabelDestinataire.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDestinataire.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDestinataire.Location = new System.Drawing.Point(55, 29);
            this.vLabelDestinataire.Name = "vLabelDestinataire";
            this.vLabelDestinataire.Size = new System.Drawing.Size(665, 17);
            this.vLabelDestinataire.TabIndex = 4;
            this.vLabelDestinataire.Text = "-";
            // 
            // vLabelExp
            // 
            this.vLabelExp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelExp.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelExp.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelExp.Location = new System.Drawing.Point(55, 9);
            this.vLabelExp.Name = "vLabelExp";
            this.vLabelExp.Size = new System.Drawing.Size(380, 13);
            this.vLabelExp.TabIndex = 2;
            this.vLabelExp.Text = "-";
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(12, 29);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(50, 17);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "A : ";
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(12, 9);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(37, 17);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "De : ";
            // 
            // imageListPJ
            // 
            this.imageListPJ.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListPJ.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListPJ.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CtrlIMailReader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.vPanel2);
            this.MinimumSize = new System.Drawing.Size(800, 231);
            this.Name = "CtrlIMailReader";
            this.Size = new System.Drawing.Size(800, 321);
            this.Load += new System.EventHandler(this.CtrlIMailReader_Load);
            this.vPanel2.ResumeLayout(false);
            this.vRetractGroupPJ.vPanelContainer.ResumeLayout(false);
            this.vRetractGroupPJ.ResumeLayout(false);
            this.vRetractGroupPJ.PerformLayout();
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxFrom)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
