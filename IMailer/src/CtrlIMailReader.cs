/*
 * Shows one mail message and acts on it. LoadIMail runs a background Traitment that loads the
 * message, calls MarkReaded and fetches the sender's profile icon. Its completion handler then
 * fills the subject, date, recipients, sender, HTML body and attachment list. The header buttons
 * reply, reply to all, resend, move, delete or restore, or print the current Email, and changes
 * are reported through OnMsgModification. Clicks inside the HTML body are intercepted: "action="
 * links go to a plugin's MsgActionProcess, "/plugins/" links launch a matching plugin entry, and
 * http, https and mailto links open outside the control. _Directory, set on each load, decides
 * whether Delete acts as Restore and whether Move is enabled.
 */
using LienSGBDM;
using DesignProgress;
using piu_Systeme.IMail;
using PlugIns;
using RepGestionBase;
using LoadResources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RepCommon;
using VegaControl;

namespace IMailer
{
    public partial class CtrlIMailReader : VUserControl
    {
        /// <summary>
        /// Signature of OnMsgModification, which receives the message after a move, a delete or
        /// restore, or a load whose MarkReaded call returned true.
        /// </summary>
        public delegate void OnMsgModificationHandler(object sender, MetierMsg e);

        /// <summary>
        /// Message on display. It is replaced only when a load completes without error, it is used
        /// by every button handler and plugin action, and it stays null until the first successful
        /// load.
        /// </summary>
        public MetierMsg Email;
        /// <summary>
        /// Folder the message is viewed from, set by LoadIMail. It drives UpdateInterface and is
        /// passed to MoveTo alongside the target folder.
        /// </summary>
        string _Directory = "";
        /// <summary>
        /// This field and the next keep the last arguments given to LoadIMail, so Reload can repeat
        /// the same load.
        /// </summary>
        string _LoadedNoMail = "";
        string _LoadedCurrentDir = "";


        /// <summary>
        /// Raised after a "delete_after()" plugin action has sent all copies to trash and saved, so
        /// the host can refresh its list.
        /// </summary>
        public event EventHandler NeedReloadBox;
        public OnMsgModificationHandler OnMsgModification;

        #region Events
        /// <summary>
        /// Raised once a successful load has filled the display.
        /// </summary>
        public EventHandler OnMsgLoaded;
        #endregion

        #region Constructor
        public CtrlIMailReader()
        {
            InitializeComponent();

            // Starts with the header and attachment groups hidden and every text empty until a
            // message is loaded.
            NoMessage();

            //----------
            vRetractGroupBoutonDelete.ImageFromIconPack = "delete_msg";
            // Replaces the icons set in the designer for these two buttons.
            vRetractGroupBoutonMove.ImageFromIconPack = "move_msg";
        }
        #endregion

        private void CtrlIMailReader_Load(object sender, EventArgs e)
        {
            vRetractGroupBoutonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            vRetractGroupBoutonDelete.Click += new EventHandler(vRetractGroupBoutonDelete_Click);
            vRetractGroupBoutonResend.Click += new EventHandler(vRetractGroupBoutonResend_Click);
            vRetractGroupBoutonReplyAll.Click += new EventHandler(vRetractGroupBoutonReplyAll_Click);
            vRetractGroupBoutonReply.Click += new EventHandler(vRetractGroupBoutonReply_Click);
            vRetractGroupBoutonMove.Click += new EventHandler(vRetractGroupBoutonMove_Click);
        }

        private void UpdateInterface()
        {
            // In the trash folder the Delete button restores instead, so its text and icon are
            // swapped. Any other folder gets the normal delete look back.
            if (_Directory == MetierMsg.DirectoryTRASH)
            {
                vRetractGroupBoutonDelete.Text = "Restaurer".Translate();
                vRetractGroupBoutonDelete.ImageFromIconPack = "Restauration";
            }
            else
            {
                vRetractGroupBoutonDelete.Text = "Supprimer".Translate();
                vRetractGroupBoutonDelete.ImageFromIconPack = "delete_msg";
            }
            // Move is disabled for the sent and trash folders and enabled everywhere else.
            if (_Directory == MetierMsg.DirectorySENT || _Directory == MetierMsg.DirectoryTRASH)
                vRetractGroupBoutonMove.Enabled = false;
            else
                vRetractGroupBoutonMove.Enabled = true;
        }

        private void vRetractGroupBoutonMove_Click(object sender, EventArgs e)
        {
            // The move window gets the message and its current folder. The closing handler
            // notifies listeners on every close, without checking whether a move happened.
            MoveMsgTo w = new MoveMsgTo(Email);
            w.CurrentFolder = _Directory;
            w.PrepareBox("Boîte de réception".Translate());
            w.ShowOwned(FindForm());
            w.FormClosing += new FormClosingEventHandler(moveWindow_FormClosing);
        }

        private void moveWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (OnMsgModification != null) OnMsgModification(this, Email);
        }

        private void vRetractGroupBoutonReply_Click(object sender, EventArgs e)
        {
            NewMessage(false, false);
        }

        private void vRetractGroupBoutonReplyAll_Click(object sender, EventArgs e)
        {
            NewMessage(true, false);
        }

        private void vRetractGroupBoutonResend_Click(object sender, EventArgs e)
        {
            NewMessage(false, true);
        }

        private void vRetractGroupBoutonDelete_Click(object sender, EventArgs e)
        {
            // The folder test asks the message itself for the current user's profile rather than
            // trusting _Directory. A message found in trash goes back to the inbox, and any other
            // message goes to trash.
            Traitment traitment = new Traitment("Déplacement du(des) message(s)".Translate());
            traitment.TraitmentProc += delegate (Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                ContexteFrontEnd Contexte = new ContexteFrontEnd(Source);
                //Vérifie s'il s'agit d'une restauration...
                if (Email.GetCurrentDirectory(SGBDM.Replicateur.CurrentUser.No_Profil) == MetierMsg.DirectoryTRASH)
                {
                    //Même si c'est une restauration, dans certains cas, 
                    //le message peut ne pas avoir de déplacement, mais une simple suppression...
                    //Donc on le déplace vers la boîte de réception (on suppose que la corbeille vient d'une suppression)...
                    Email.MoveTo(Contexte, MetierMsg.DirectoryINBOX, _Directory);
                }
                else
                {
                    Email.MoveTo(Contexte, MetierMsg.DirectoryTRASH, _Directory);
                }
            };
            traitment.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Listeners are notified when the work ends; this delegate does not look at Error.
                if (OnMsgModification != null) OnMsgModification(this, Email);
            };
            traitment.BeginExecute(FindForm());
        }

        #region Ancres de l'email...
        private void buttonPrint_Click(object sender, System.EventArgs e)
        {
            // Prints the displayed message straight away, while Print below shows the print dialog
            // first.
            webBrowser1.Print();
        }

        /// <summary>
        /// No messages...
        /// </summary>
        public void NoMessage()
        {
            // The title is set even though the group is hidden just after, so it is already in
            // place when a load shows the group again.
            vRetractGroup21.Title = "Pas de message sélectionné".Translate();
            vLabelDateMsg.Text = "";
            webBrowser1.DocumentText = "";
            // Forces the cleared document to be redrawn so no text from the previous message
            // remains visible.
            webBrowser1.Refresh(WebBrowserRefreshOption.Completely);
            vLabelDestinataire.Text = "";
            vLabelExp.Text = "";
            this.Text = "";
            this.listPJ.ClearAttachments();
            vRetractGroup21.Visible = false;
            vRetractGroupPJ.Visible = false;
        }

        /// <summary>
        /// NewMessage
        /// </summary>
        private void NewMessage(bool AnswerAll, bool Reexpedition)
        {
            // The two flags choose the compose mode: Reply passes (false, false), Reply all (true,
            // false) and Resend (false, true).
            IMailCompose compose = new IMailCompose(Email, AnswerAll, Reexpedition);
            compose.Show(FindForm());
        }
        #endregion

        /// <summary>
        /// Recharger le mail
        /// </summary>
        public void Reload()
        {
            // Before any load, both stored values are empty strings.
            LoadIMail(_LoadedNoMail, this._LoadedCurrentDir);
        }


        /// <summary>
        /// LoadIMail
        /// </summary>
        public void LoadIMail(string NoMail, string CurrentDir)
        {
            // The arguments and _Directory are stored before the background work starts, so they
            // hold the new values even if the load fails.
            _LoadedNoMail = NoMail;
            this._LoadedCurrentDir = CurrentDir;
            Traitment traitment = new Traitment();
            // loadingMail and exIcon are captured by both delegates: the work delegate fills them
            // and the completion delegate reads them.
            MetierMsg loadingMail = null;
            string exIcon = "";
            this._Directory = CurrentDir;

            traitment.ContextData = NoMail;
            traitment.Title = "Chargement du message".Translate();
            traitment.TraitmentProc += delegate (Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                ContexteFrontEnd Contexte = new ContexteFrontEnd(Source);
                loadingMail = new MetierMsg();
                loadingMail.Load(Contexte, NoMail);
                // The result of MarkReaded travels to completion in ContextReturnData as a
                // one-element object array. If it is true, OnMsgModification is raised at the end.
                bool needTraitment = loadingMail.MarkReaded(Contexte);
                exIcon = MetierMsg.LoadProfilIcon(Contexte, loadingMail.SenderName);
                // An icon value of "-1" is turned into an empty string, which completion treats as
                // "no picture".
                if (exIcon == "-1")
                {
                    exIcon = "";
                }
                //--------
                Source.ContextReturnData = new object[] { needTraitment };
            };
            traitment.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // On error nothing is updated: Email and the display keep the previous message.
                if (Error == null)
                {
                    this.Email = loadingMail;

                    this.vRetractGroup21.Title = "Sujet :".Translate() + " " + this.Email.Subject;
                    // The send date is converted to local time and shown as the long date, " à ",
                    // the short time and two trailing spaces; the format follows the current
                    // culture.
                    this.vLabelDateMsg.Text = this.Email.DateSent.ToLocalTime().ToLongDateString() + " à " + this.Email.DateSent.ToLocalTime().ToShortTimeString() + "  ";

                    // If the browser was disposed while loading, the method stops here. The
                    // subject and date are already set, but the body, the other fields and both
                    // events are skipped.
                    if (this.webBrowser1.IsDisposed == true)
                    {
                        return;
                    }
                    // The body goes through TransformPluginsLinks first, so polaris tags arrive as
                    // clickable links.
                    this.webBrowser1.DocumentText = TransformPluginsLinks(this.Email.HTMLMessageBody);

                    // A space is added after each semicolon, so "a;b" becomes "a; b".
                    this.vLabelDestinataire.Text = this.Email.GetOriginalToName().Replace(";", "; ");
                    this.vLabelExp.Text = this.Email.SenderName;
                    if (exIcon == "")
                    {
                        this.vPictureBoxFrom.Image = null;
                    }
                    else
                    {
                        SizeF sz = new SizeF(vPictureBoxFrom.Size.Width, vPictureBoxFrom.Size.Height);
                        // The Base64 icon is decoded at the picture box size, 48×48 in the
                        // designer.
                        this.vPictureBoxFrom.Image = StringSQL.ImgFromBase64(exIcon, ref sz);
                    }
                    this.Text = this.Email.Subject;
                    //---
                    listPJ.ClearAttachments();
                    if (Email.HavePJ == true)
                    {
                        listPJ.AddPiecesJointes(Email.Attachments);
                        vRetractGroupPJ.Visible = true;
                    }
                    else
                    {
                        vRetractGroupPJ.Visible = false;
                    }
                    //---
                    vRetractGroup21.Visible = true;
                    // Runs after _Directory has been set for this load, so the Delete and Move
                    // buttons match the new folder.
                    UpdateInterface();
                    if (this.OnMsgLoaded != null)
                    {
                        this.OnMsgLoaded(this, EventArgs.Empty);
                    }
                    if (OnMsgModification != null && (bool)((object[])Source.ContextReturnData)[0])
                        OnMsgModification(this, loadingMail);
                }
            };

            traitment.BeginExecute(FindForm());
        }

        /// <summary>
        /// Print
        /// </summary>
        public void Print()
        {
            this.webBrowser1.ShowPrintDialog();
        }

        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            this.webBrowser1.Print();
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Setting DocumentText navigates to about:blank, so that navigation must go through.
            // Every other navigation is cancelled below, so the browser never leaves the message.
            if (e.Url.AbsoluteUri != "about:blank")
            {
                if (e.Url.LocalPath.StartsWith("action="))
                {
                    string action = e.Url.LocalPath;
                    if (action.StartsWith("action=confirm_reservation") || action.StartsWith("action=annul_reservation"))
                    {
                        // Example: "action=confirm_reservation|42" loses its first 7 characters
                        // and splits into ["confirm_reservation", "42"]. It is rewritten to
                        // "action=plugin(iCatalog)do(confirm_reservation|42)", keeping only the
                        // first two parts.
                        string[] split = action.Substring(7).Split('|');
                        action = "action=plugin(iCatalog)do(" + split[0] + "|" + split[1] + ")";
                    }

                    // The args group stops at the first ")". For example,
                    // "action=plugin(X)do(a|b)" gives plugin "X" and args ["a", "b"].
                    Regex reg = new Regex(@"action=plugin\((?<plugin>[a-zA-Z0-9+-_]+)\)do\((?<args>[^)]*)\)", RegexOptions.Compiled);
                    Match m = reg.Match(action);
                    if (m.Success == true)
                    {
                        string plName = m.Groups["plugin"].Value;
                        List<string> args = new List<string>(m.Groups["args"].Value.Split('|'));

                        Dictionary<string, Plugin> plugins = PluginManager.DefaultManager.GetPluginsRefList();
                        // A plugin name that is not registered is ignored; the navigation is still
                        // cancelled.
                        if (plugins.ContainsKey(plName) == true)
                        {
                            plugins[plName].MsgActionProcess(FindForm(), args.ToArray(), delegate (Plugin.MsgActionEndCallbackArgs result)
                            {
                                // Only when the full action text ends with "delete_after()" and
                                // the plugin reports success are all copies trashed and saved in
                                // the background, followed by NeedReloadBox if that work did not
                                // fail.
                                if (action.EndsWith("delete_after()") && result.Success == true)
                                {
                                    new Traitment().OnDo(delegate (Traitment src, TemplateObjet.ProgressStats stats)
                                    {
                                        Email.AllCopiesToTrash();
                                        Email.Sauvegarde(new ContexteFrontEnd(src), true);
                                    }).OnEnd(delegate (Traitment src, Exception error, ref bool hasBeenHandled)
                                    {
                                        if (error == null && NeedReloadBox != null)
                                            NeedReloadBox(this, EventArgs.Empty);
                                    }).BeginExecute(this.FindForm());
                                }
                            });
                        }
                    }
                }
                else
                {
                    // Other links try LaunchPlugin first. Only when no entry was launched and the
                    // scheme is http, https or mailto is the URL handed to the shell through
                    // Process.Start.
                    if (LaunchPlugin(e.Url.LocalPath) == false && (e.Url.Scheme == Uri.UriSchemeHttp || e.Url.Scheme == Uri.UriSchemeHttps || e.Url.Scheme == Uri.UriSchemeMailto))
                    {
                        System.Diagnostics.Process.Start(e.Url.ToString());
                    }
                }
                e.Cancel = true;
            }
        }
        #region Conversion des liens de plugins dans le texte du message...
        /// <summary>
        /// Rewrites each &lt;polaris href="X" …&gt;label&lt;/polaris&gt; as &lt;a href="/plugins/X"
        /// …&gt;label&lt;/a&gt;, so a click produces a path that LaunchPlugin recognises. Example:
        /// &lt;polaris href="Agenda"&gt;Ouvrir&lt;/polaris&gt; becomes a link to "/plugins/Agenda"
        /// labelled Ouvrir. Matching ignores case, and the lazy groups keep each match to one tag.
        /// </summary>
        private static string TransformPluginsLinks(string Message)
        {
            string result = Message;
            Regex regexObj = new Regex(@"<polaris(\s*)href=[""](.*?)[""](.*?)>(.*?)</polaris>", RegexOptions.IgnoreCase);
            foreach (Match m in regexObj.Matches(Message))
            {
                if (m.Groups.Count == 5)
                {
                    string href = m.Groups[2].Value;
                    string libelle = m.Groups[4].Value;
                    // Replace swaps every identical occurrence at once, so later duplicate matches
                    // find nothing left to replace.
                    result = result.Replace(m.Value, "<a href=\"/plugins/" + href + "\" title='Cliquez sur ce lien pour ouvrir la fenêtre'>" + libelle + "</a>");
                }
            }
            return result;
        }

        /// <summary>
        /// Checks each plugin in turn with two passes over its entries before moving to the next
        /// plugin. An entry must be directly launchable, pass the licence and rights checks, and
        /// have a name that does not end with "-". The first match is launched and ends the search.
        /// </summary>
        private static bool LaunchPlugin(string PluginName)
        {
            if (PluginName.StartsWith("/plugins/"))
            {
                // Replace removes every "/plugins/" in the path, not only the leading one.
                string chantierName = PluginName.Replace("/plugins/", "");
                foreach (Plugin plugin in PluginManager.DefaultManager)
                {
                    foreach (PluginEntry plugEntry in plugin.PluginEntries)
                    {
                        if (plugEntry.IsDirectLaunchable() == true && plugEntry.ControlLicence(SGBDM.Replicateur.CurrentLicence) &&
                            plugEntry.ControlRights(SGBDM.Replicateur.CurrentRights) && plugEntry.Name.EndsWith("-") == false/* Pas de programme exécutables! (Example: synchro web)*/)
                        {
                            string nameEntry = "";
                            int lastBar = plugEntry.Name.LastIndexOf('|');
                            // First pass: compares only the text after the last '|' of the entry
                            // name. For example, "Outils|&Agenda" becomes "Agenda" and matches the
                            // link "/plugins/Agenda".
                            if (lastBar > -1) nameEntry = plugEntry.Name.Substring(lastBar + 1); else nameEntry = plugEntry.Name;
                            nameEntry = nameEntry.Replace("&", ""); //Pas de caractère & dans les nommages...
                            if (nameEntry == chantierName)
                            {
                                plugEntry.Launch();
                                return true;
                            }
                        }
                    }

                    // Second pass: compares the whole entry name with '&' removed, so
                    // "Outils|Agenda" needs the link "/plugins/Outils|Agenda".
                    foreach (PluginEntry plugEntry in plugin.PluginEntries)
                    {
                        if (plugEntry.IsDirectLaunchable() == true && plugEntry.ControlLicence(SGBDM.Replicateur.CurrentLicence) &&
                            plugEntry.ControlRights(SGBDM.Replicateur.CurrentRights) && plugEntry.Name.EndsWith("-") == false/* Pas de programme exécutables! (Example: synchro web)*/)
                        {
                            string nameEntry = plugEntry.Name;
                            nameEntry = nameEntry.Replace("&", ""); //Pas de caractère & dans les nommages...
                            if (nameEntry == chantierName)
                            {
                                plugEntry.Launch();
                                return true;
                            }
                        }
                    }
                }
            }
            // Returned when the path lacks the prefix or no entry matched, which lets the caller
            // try opening the URL externally.
            return false;
        }
        #endregion
    }
}
