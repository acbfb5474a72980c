using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AvControl;
using VegaControl.Templates;
using AvForm;
using VegaControl;
using TemplateObjet;
using LienSGBDM;
using LoadResources;
using DesignProgress;
using RepGestionBase;

namespace IMailer
{
  public class MoveMsgTo : VForm
  {
    private piu_Systeme.IMail.MetierMsg _Msg;
    private IEnumerable<string> _NoMails;
    public string CurrentFolder = "";
    private IContainer components;
    private VButtonTemplate vButtonTemplateCancel;
    private VButtonTemplate vButtonTemplateOK;
    private VGroupBox vGroupBox1;
    private VTextBox vTextBox1;

    public MoveMsgTo(piu_Systeme.IMail.MetierMsg Msg)
    {
      this._Msg = Msg;
      this.InitializeComponent();
      this.Shown += new EventHandler(this.MoveMsgTo_Shown);
    }

    public MoveMsgTo(IEnumerable<string> NoMails)
    {
      this._NoMails = NoMails;
      this.InitializeComponent();
      this.Shown += new EventHandler(this.MoveMsgTo_Shown);
    }

    private void MoveMsgTo_Shown(object sender, EventArgs e)
    {
      this.vTextBox1.Focus();
    }

    public void PrepareBox(string ExistingBox)
    {
      this.vTextBox1.AutoCompleteCustomSource.Add(ExistingBox);
    }

    public string TranslateBox(string Entry)
    {
      string lower = Entry.Trim().ToLower();
      if (lower == LoadPack.Translate("Boîte de réception").ToLower())
        return piu_Systeme.IMail.MetierMsg.DirectoryINBOX;
      if (lower == LoadPack.Translate("Annonces").ToLower())
        return piu_Systeme.IMail.MetierMsg.DirectoryANNOUNCE;
      if (lower == LoadPack.Translate("Eléments envoyés").ToLower())
        return piu_Systeme.IMail.MetierMsg.DirectorySENT;
      return lower == LoadPack.Translate("Corbeille").ToLower() ? piu_Systeme.IMail.MetierMsg.DirectoryTRASH : Entry.Trim();
    }

    private void vButtonTemplateCancel_Click(object sender, EventArgs e) => this.Close();

    private void vButtonTemplateOk_Click(object sender, EventArgs e)
    {
      Traitment moveMsg = new Traitment(LoadPack.Translate("Déplacement du(des) message(s)"));
      moveMsg.ContextData = this.TranslateBox(this.vTextBox1.Text);
      moveMsg.TraitmentProc += new Traitment.TraitmentEventHandler((Traitment Source, ProgressStats Stats) =>
      {
        ContexteFrontEnd contexte = new ContexteFrontEnd(Source);
        if (this._NoMails != null)
        {
          piu_Systeme.IMail.MetierMsg.MultiMove(contexte, this.CurrentFolder, (string) moveMsg.ContextData, this._NoMails);
          return;
        }
        this._Msg.MoveTo(contexte, (string) moveMsg.ContextData, this.CurrentFolder);
      });
      moveMsg.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler((Traitment Source, Exception Error, ref bool ExceptionHandled) => this.Close());
      moveMsg.BeginExecute(this);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.vButtonTemplateCancel = new VButtonTemplate();
      this.vButtonTemplateOK = new VButtonTemplate();
      this.vGroupBox1 = new VGroupBox();
      this.vTextBox1 = new VTextBox();
      this.vGroupBox1.SuspendLayout();
      this.SuspendLayout();
      this.vButtonTemplateCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.vButtonTemplateCancel.ButtonTemplate = VButtonTemplateType.Cancel;
      this.vButtonTemplateCancel.DialogResult = DialogResult.Cancel;
      this.vButtonTemplateCancel.IconSize = 32;
      this.vButtonTemplateCancel.Image = null;
      this.vButtonTemplateCancel.ImageAlign = ContentAlignment.MiddleLeft;
      this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
      this.vButtonTemplateCancel.Location = new Point(205, 68);
      this.vButtonTemplateCancel.MultiLineLabel = true;
      this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
      this.vButtonTemplateCancel.Size = new Size(75, 23);
      this.vButtonTemplateCancel.TabIndex = 2;
      this.vButtonTemplateCancel.Text = "&Annuler";
      this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "");
      this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
      this.vButtonTemplateCancel.Click += new EventHandler(this.vButtonTemplateCancel_Click);
      this.vButtonTemplateOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.vButtonTemplateOK.ButtonTemplate = VButtonTemplateType.Validate;
      this.vButtonTemplateOK.DialogResult = DialogResult.OK;
      this.vButtonTemplateOK.IconSize = 32;
      this.vButtonTemplateOK.Image = null;
      this.vButtonTemplateOK.ImageAlign = ContentAlignment.MiddleLeft;
      this.vButtonTemplateOK.ImageFromIconPack = "Ok";
      this.vButtonTemplateOK.Location = new Point(124, 68);
      this.vButtonTemplateOK.MultiLineLabel = true;
      this.vButtonTemplateOK.Name = "vButtonTemplateOK";
      this.vButtonTemplateOK.Size = new Size(75, 23);
      this.vButtonTemplateOK.TabIndex = 1;
      this.vButtonTemplateOK.Text = "&Valider";
      this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Ferme la fenêtre");
      this.vButtonTemplateOK.UseVisualStyleBackColor = true;
      this.vButtonTemplateOK.Click += new EventHandler(this.vButtonTemplateOk_Click);
      this.vGroupBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      this.vGroupBox1.BackColor = SystemColors.Control;
      this.vGroupBox1.Controls.Add(this.vTextBox1);
      this.vGroupBox1.Location = new Point(12, 12);
      this.vGroupBox1.Name = "vGroupBox1";
      this.vGroupBox1.Size = new Size(268, 49);
      this.vGroupBox1.TabIndex = 0;
      this.vGroupBox1.TabStop = false;
      this.vGroupBox1.Text = "Déplacer le message vers la boite...";
      this.vToolTip.SetToolTip(this.vGroupBox1, "");
      this.vTextBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      this.vTextBox1.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
      this.vTextBox1.AutoCompleteSource = AutoCompleteSource.CustomSource;
      this.vTextBox1.ForceColor = false;
      this.vTextBox1.Location = new Point(6, 19);
      this.vTextBox1.Name = "vTextBox1";
      this.vTextBox1.Size = new Size(256, 20);
      this.vTextBox1.SupportTransparency = false;
      this.vTextBox1.TabIndex = 0;
      this.vTextBox1.TextInterieur = "";
      this.vToolTip.SetToolTip(this.vTextBox1, "");
      this.AcceptButton = this.vButtonTemplateOK;
      this.AuthorizePlugin = false;
      this.AutoScaleMode = AutoScaleMode.None;
      this.CancelButton = this.vButtonTemplateCancel;
      this.ClientSize = new Size(292, 103);
      this.Controls.Add(this.vGroupBox1);
      this.Controls.Add(this.vButtonTemplateOK);
      this.Controls.Add(this.vButtonTemplateCancel);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = nameof (MoveMsgTo);
      this.Text = "Déplacement du message";
      this.vToolTip.SetToolTip(this, "");
      this.vGroupBox1.ResumeLayout(false);
      this.vGroupBox1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
