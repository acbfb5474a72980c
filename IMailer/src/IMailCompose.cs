/*
 * A compose window for internal messages where the user sets recipients, subject, priority, a
 * plain-text body and attachments, then sends. A form built from an original message prepares a
 * reply or forward in the Shown handler: it prefixes the subject, shows the quoted HTML body in a
 * browser pane and prefills recipients. Sending builds a UMessage from the text, the quoted HTML
 * and the attachment list, then runs Send in a progress task. On success the form closes and
 * raises AfterMailSent. Attachments come from the Joindre dialog, from drag-and-drop or from the
 * public AddAttachementFromFile overloads.
 */
using AvControl;
using AvForm;
using LienSGBDM;
using LoadResources;
using piu_Systeme.IMail;
using RepCommon;
using RepGestionBase;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.IMessage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VegaControl;
namespace IMailer
{
	public class IMailCompose : VForm, ISendMessageForm
	{
		/// <summary>
		/// Message being answered or forwarded; when null, Shown treats the form as a new message
		/// and collapses the quote pane.
		/// </summary>
		private MetierMsg _OriginalMsg;
		private bool _OriginalAnswerAll;
		private bool _Reexp;
		/// <summary>
		/// Filled by DragEnter and cleared once DragDrop has attached the files.
		/// </summary>
		private string[] DragFiles;
		private Dictionary<string, int> _ProfilsPictures = new Dictionary<string, int>();
		/// <summary>
		/// Quoted HTML of the original message; it stays empty for a new message, and sending
		/// appends it only when it is not empty.
		/// </summary>
		private string _Answer = "";
		private IContainer components;

		private VPanel vPanel1;

		private VTextBox vTextBoxMsg;

		private ListeUPJ listePJs;

		private VToolStrip vToolStrip1;

		private ToolStripButton toolStripButtonSend;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripButton toolStripButtonJoin;

		private VTextBox vTextBoxSujet;

		private VLabel vLabel2;

		private VSplitContainer vSplitContainer1;

		private VWebBrowser vWebBrowser1;

		private VPanel vPanel2;

		private ImageList imageList1;

		private IMailDestinataires iMailDestinataires1;

		private AvComboBoxEnum avComboBoxEnumPrio;

		private VLabel vLabel1;

		/// <summary>
		/// Raised only after a successful send, once the form has been closed.
		/// </summary>
		public event EventHandler AfterMailSent;

		public IMailCompose()
		{
			InitializeComponent();
			toolStripButtonSend.Image = LoadPack.Images("sendto", 32);
			toolStripButtonJoin.Image = LoadPack.Images("Attachment", 32);
			// The reply and forward setup reads fields that the three-argument constructor assigns
			// after this() returns, so it waits for Shown instead of running here.
			base.Shown += new EventHandler(IMailCompose_Shown);
		}

		public string GetName()
		{
			return "std-imailer";
		}

		public void SetDefaults(string subject, string msg)
		{
			vTextBoxSujet.Text = subject;
			vTextBoxMsg.Text = msg;
		}

		private void IMailCompose_Shown(object sender, EventArgs e)
		{
			avComboBoxEnumPrio.SelectedItem = IMailPriorities.Normale;
			UMessageModele uMessageModele = new UMessageModele();
			UMessageSanitizer oDefDest = new UMessageSanitizer("", null, null, null, false);
			if (_OriginalMsg != null)
			{
				vTextBoxSujet.Text = ((!_Reexp) ? LoadPack.Translate("Re : ") : LoadPack.Translate("Trsf :")) + _OriginalMsg.Subject;
				if (_Reexp)
				{
					// The original body is wrapped by textual replacement of the body tags, so a
					// body without a literal "<body>" gets no heading and no answer div.
					_Answer = _OriginalMsg.HTMLMessageBody.Replace("<body>", "<body><p>" + LoadPack.Translate("Transfert de message : ") + "</p><div class=\"answer\">").Replace("</body>", "</div></body>");
				}
				else
				{
					_Answer = _OriginalMsg.HTMLMessageBody.Replace("<body>", "<body><p>" + LoadPack.StringFormat("En réponse au message de {0} qui a écrit : ", _OriginalMsg.SenderName) + "</p><div class=\"answer\">").Replace("</body>", "</div></body>");
				}
				// Reply-all adds the sender unless the sender is the current user, then every
				// other recipient except the sender and the current user, comparing names
				// case-insensitively. A forward prefills no recipients.
				if (_OriginalAnswerAll)
				{
					if (SGBDM.Replicateur.CurrentUser.Name.ToLower() != _OriginalMsg.SenderName.ToLower())
					{
						uMessageModele.AddRecipients(_OriginalMsg.SenderName);
					}
					foreach (string destinataire in _OriginalMsg.GetDestinataires())
					{
						if (destinataire.ToLower() != _OriginalMsg.SenderName.ToLower() && SGBDM.Replicateur.CurrentUser.Name.ToLower() != destinataire.ToLower())
						{
							uMessageModele.AddRecipients(destinataire);
						}
					}
				}
				else if (!_Reexp)
				{
					uMessageModele.AddRecipients(_OriginalMsg.SenderName);
				}
				if (_Answer == "")
				{
					vSplitContainer1.Panel2Collapsed = true;
				}
				else
				{
					vSplitContainer1.Panel2Collapsed = false;
					vWebBrowser1.DocumentText = _Answer;
					vTextBoxMsg.Focus();
				}
			}
			else
			{
				vSplitContainer1.Panel2Collapsed = true;
			}
			// The recipient control starts from the recipients gathered above, which is an empty
			// model for a new message or a forward.
			iMailDestinataires1.InitForUMessage(base.FindForm(), oDefDest, uMessageModele);
		}

		public IMailCompose(MetierMsg Msg, bool AnswerAll, bool Reexpedition)
			: this()
		{
			_OriginalMsg = Msg;
			_OriginalAnswerAll = AnswerAll;
			_Reexp = Reexpedition;
		}

		public string GetDestinatairesList()
		{
			return iMailDestinataires1.GetDestinatairesList();
		}

		private void toolStripButtonSend_Click(object sender, EventArgs e)
		{
			// With no recipients the click does nothing.
			if (GetDestinatairesList() != "")
			{
				try
				{
					StringBuilder stringBuilder = new StringBuilder();
					// Line breaks become "</br>" and carriage returns are dropped, so "a\r\nb" is
					// sent as "a</br>b".
					stringBuilder.Append(vTextBoxMsg.Text.Replace("\n", "</br>").Replace("\r", ""));
					if (_Answer != "")
					{
						stringBuilder.Append("<div class=\"preanswer\">");
						stringBuilder.Append(_Answer);
						stringBuilder.Append("</div>");
					}
					UMessage uMessage = new UMessage();
					uMessage.Subject = vTextBoxSujet.Text;
					uMessage.Priority = (IMailPriorities)avComboBoxEnumPrio.SelectedItem;
					// The short body is the first 160 characters of the raw text: a 200-character
					// message keeps characters 0 to 159, and a shorter one is kept whole.
					uMessage.SmallBody = UMessage.ConvertHtmlMsg((vTextBoxMsg.Text.Length > 160) ? vTextBoxMsg.Text.Substring(0, 160) : vTextBoxMsg.Text);
					uMessage.BigBody = stringBuilder.ToString();
					uMessage.AddRecipients(GetDestinatairesList());
					foreach (UMessageAttachment attachment in listePJs.GetAttachments())
					{
						uMessage.AddAttachment(attachment);
					}
					DesignProgress.Traitment traitment = new DesignProgress.Traitment(LoadPack.Translate("Envoi du message..."));
					// The send itself runs inside the progress task, so its errors reach the
					// completion handler rather than the catch below.
					traitment.TraitmentProc += (Source, Stats) => uMessage.Send(new ContexteFrontEnd(Source));
					traitment.TraitmentComplete += traitment_TraitmentComplete;
					traitment.BeginExecute(this);
				}
				catch (Exception ex)
				{
					logger.ULog.AppLog.Error(ex, "Erreur lors de la préparation de l'envoi du message");
				}
			}
		}

		private void toolStripButtonJoin_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = LoadPack.Translate("Sélectionnez la pièce jointe...");
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.Multiselect = true;
			openFileDialog.RestoreDirectory = true;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				AddAttachementFromFile(openFileDialog.FileNames);
			}
			openFileDialog.Dispose();
		}

		public void AddAttachementFromFile(string filename)
		{
			// This overload uses the full path as the attachment name, while the array overload
			// uses only the file name.
			AddAttachementFromFile(filename, filename);
		}

		public void AddAttachementFromFile(string filename, string attachName, bool autoDelete = false)
		{
			listePJs.AddPieceJointe(UMessageAttachment.CreateFromFile(filename, attachName, null, autoDelete));
			// The attachment list stays hidden until it holds at least one file.
			listePJs.Visible = (listePJs.GetAttachments().Count > 0);
		}

		public void AddAttachementFromFile(string[] filenames)
		{
			foreach (string filename in filenames)
			{
				AddAttachementFromFile(filename, Path.GetFileName(filename));
			}
		}

		private void vClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void IMailCompose_DragDrop(object sender, DragEventArgs e)
		{
			if (DragFiles != null && DragFiles.Length > 0)
			{
				AddAttachementFromFile(DragFiles);
				DragFiles = null;
			}
		}

		private void IMailCompose_DragEnter(object sender, DragEventArgs e)
		{
			// Drags that carry no file list leave DragFiles null, so the drop is refused.
			DragFiles = (string[])e.Data.GetData(DataFormats.FileDrop, autoConvert: false);
			if (DragFiles != null && DragFiles.Length > 0)
			{
				e.Effect = DragDropEffects.Link;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void vWebBrowser2_FileDownload(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IMailCompose));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.vSplitContainer1 = new VegaControl.VSplitContainer();
			this.vTextBoxMsg = new VegaControl.VTextBox();
			this.vPanel2 = new VegaControl.VPanel();
			this.vWebBrowser1 = new VegaControl.VWebBrowser();
			this.vPanel1 = new VegaControl.VPanel();
			this.avComboBoxEnumPrio = new VegaControl.AvComboBoxEnum();
			this.vLabel1 = new VegaControl.VLabel();
			this.iMailDestinataires1 = new AvControl.IMailDestinataires();
			this.vTextBoxSujet = new VegaControl.VTextBox();
			this.vLabel2 = new VegaControl.VLabel();
			this.vToolStrip1 = new VegaControl.VToolStrip();
			this.toolStripButtonSend = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonJoin = new System.Windows.Forms.ToolStripButton();
			this.listePJs = new ListeUPJ();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.vPanel2.SuspendLayout();
			this.vPanel1.SuspendLayout();
			this.vToolStrip1.SuspendLayout();
			this.SuspendLayout();
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer1.Location = new System.Drawing.Point(0, 146);
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add(this.vTextBoxMsg);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.vPanel2);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(778, 282);
			this.vSplitContainer1.SplitterDistance = 447;
			this.vSplitContainer1.TabIndex = 4;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer1, "");
			this.vTextBoxMsg.AcceptsReturn = true;
			this.vTextBoxMsg.AcceptsTab = true;
			this.vTextBoxMsg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTextBoxMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.vTextBoxMsg.ForceColor = false;
			this.vTextBoxMsg.Location = new System.Drawing.Point(0, 0);
			this.vTextBoxMsg.Multiline = true;
			this.vTextBoxMsg.Name = "vTextBoxMsg";
			this.vTextBoxMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.vTextBoxMsg.Size = new System.Drawing.Size(447, 282);
			this.vTextBoxMsg.SupportTransparency = false;
			this.vTextBoxMsg.TabIndex = 0;
			this.vTextBoxMsg.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxMsg, "");
			this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel2.Controls.Add(this.vWebBrowser1);
			this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPanel2.ExStyle = VegaControl.PanelExStyle.DoubleBuffered;
			this.vPanel2.Location = new System.Drawing.Point(0, 0);
			this.vPanel2.Name = "vPanel2";
			this.vPanel2.Padding = new System.Windows.Forms.Padding(1);
			this.vPanel2.Size = new System.Drawing.Size(327, 282);
			this.vPanel2.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vPanel2, "");
			this.vWebBrowser1.AllowNavigation = false;
			this.vWebBrowser1.AllowWebBrowserDrop = false;
			this.vWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vWebBrowser1.IsWebBrowserContextMenuEnabled = false;
			this.vWebBrowser1.Location = new System.Drawing.Point(1, 1);
			this.vWebBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.vWebBrowser1.Name = "vWebBrowser1";
			this.vWebBrowser1.Size = new System.Drawing.Size(325, 280);
			this.vWebBrowser1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vWebBrowser1, "");
			this.vWebBrowser1.WebBrowserShortcutsEnabled = false;
			this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel1.Controls.Add(this.avComboBoxEnumPrio);
			this.vPanel1.Controls.Add(this.vLabel1);
			this.vPanel1.Controls.Add(this.iMailDestinataires1);
			this.vPanel1.Controls.Add(this.vTextBoxSujet);
			this.vPanel1.Controls.Add(this.vLabel2);
			this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanel1.Location = new System.Drawing.Point(0, 27);
			this.vPanel1.Name = "vPanel1";
			this.vPanel1.Size = new System.Drawing.Size(778, 119);
			this.vPanel1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vPanel1, "");
			this.avComboBoxEnumPrio.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.avComboBoxEnumPrio.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
			this.avComboBoxEnumPrio.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnumPrio.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnumPrio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnumPrio.DropDownWidth = 85;
			this.avComboBoxEnumPrio.Enumeration = "RepGestionBase.Utilitaire.IMessage.IMailPriorities";
			this.avComboBoxEnumPrio.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumPrio.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumPrio.FormattingEnabled = true;
			this.avComboBoxEnumPrio.Location = new System.Drawing.Point(697, 95);
			this.avComboBoxEnumPrio.Name = "avComboBoxEnumPrio";
			this.avComboBoxEnumPrio.Size = new System.Drawing.Size(78, 21);
			this.avComboBoxEnumPrio.SortMode = VegaControl.TypeTriEnum.Intelligent;
			this.avComboBoxEnumPrio.TabIndex = 4;
			this.vToolTip.SetToolTip(this.avComboBoxEnumPrio, "");
			this.vLabel1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(652, 96);
			this.vLabel1.MinimumSize = new System.Drawing.Size(0, 20);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(39, 20);
			this.vLabel1.TabIndex = 3;
			this.vLabel1.Text = "Priorité";
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vLabel1, "");
			this.iMailDestinataires1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.iMailDestinataires1.BackColor = System.Drawing.SystemColors.Control;
			this.iMailDestinataires1.Location = new System.Drawing.Point(5, 6);
			this.iMailDestinataires1.MinimumSize = new System.Drawing.Size(286, 68);
			this.iMailDestinataires1.Name = "iMailDestinataires1";
			this.iMailDestinataires1.Size = new System.Drawing.Size(770, 84);
			this.iMailDestinataires1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.iMailDestinataires1, "");
			this.vTextBoxSujet.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.vTextBoxSujet.ForceColor = false;
			this.vTextBoxSujet.Location = new System.Drawing.Point(85, 96);
			this.vTextBoxSujet.Name = "vTextBoxSujet";
			this.vTextBoxSujet.Size = new System.Drawing.Size(532, 20);
			this.vTextBoxSujet.SupportTransparency = false;
			this.vTextBoxSujet.TabIndex = 2;
			this.vTextBoxSujet.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxSujet, "");
			this.vLabel2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(2, 99);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(77, 16);
			this.vLabel2.TabIndex = 1;
			this.vLabel2.Text = "S&ujet :";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			this.vToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[3]
			{
				this.toolStripButtonSend,
				this.toolStripSeparator1,
				this.toolStripButtonJoin
			});
			this.vToolStrip1.Location = new System.Drawing.Point(0, 0);
			this.vToolStrip1.Name = "vToolStrip1";
			this.vToolStrip1.Padding = new System.Windows.Forms.Padding(2);
			this.vToolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.vToolStrip1.Size = new System.Drawing.Size(778, 27);
			this.vToolStrip1.TabIndex = 0;
			this.vToolStrip1.Text = "vToolStrip1";
			this.vToolTip.SetToolTip(this.vToolStrip1, "");
			this.toolStripButtonSend.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonSend.Image");
			this.toolStripButtonSend.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSend.Name = "toolStripButtonSend";
			this.toolStripButtonSend.Size = new System.Drawing.Size(69, 20);
			this.toolStripButtonSend.Text = "&Envoyer";
			this.toolStripButtonSend.ToolTipText = "Envoi le message";
			this.toolStripButtonSend.Click += new System.EventHandler(toolStripButtonSend_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
			this.toolStripButtonJoin.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonJoin.Image");
			this.toolStripButtonJoin.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonJoin.Name = "toolStripButtonJoin";
			this.toolStripButtonJoin.Size = new System.Drawing.Size(65, 20);
			this.toolStripButtonJoin.Text = "&Joindre";
			this.toolStripButtonJoin.ToolTipText = "Joint un document au message";
			this.toolStripButtonJoin.Click += new System.EventHandler(toolStripButtonJoin_Click);
			this.listePJs.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.listePJs.Location = new System.Drawing.Point(0, 428);
			this.listePJs.Name = "listePJs";
			this.listePJs.Size = new System.Drawing.Size(778, 96);
			this.listePJs.TabIndex = 2;
			this.vToolTip.SetToolTip(this.listePJs, "");
			this.listePJs.Visible = false;
			this.AllowDrop = true;
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			base.ClientSize = new System.Drawing.Size(778, 524);
			base.Controls.Add(this.vSplitContainer1);
			base.Controls.Add(this.vPanel1);
			base.Controls.Add(this.vToolStrip1);
			base.Controls.Add(this.listePJs);
			base.Name = "IMailCompose";
			this.Text = "Nouveau message";
			this.vToolTip.SetToolTip(this, "");
			base.DragDrop += new System.Windows.Forms.DragEventHandler(IMailCompose_DragDrop);
			base.DragEnter += new System.Windows.Forms.DragEventHandler(IMailCompose_DragEnter);
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel1.PerformLayout();
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
			this.vSplitContainer1.ResumeLayout(false);
			this.vPanel2.ResumeLayout(false);
			this.vPanel1.ResumeLayout(false);
			this.vPanel1.PerformLayout();
			this.vToolStrip1.ResumeLayout(false);
			this.vToolStrip1.PerformLayout();
			this.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// On error the form stays open with its content intact so the user can retry.
		/// </summary>
		private void traitment_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				this.Close();
				// The event fires after Close, so handlers see an already closed form.
				this.AfterMailSent?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
