using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Browse;
using Listes;
using VegaControl;
using AvForm;
using TemplateObjet;
using RepGestionBase;
using RepGestionSQL;
using LienSGBDM;
using System.Data.Common;
using RepCommon;
using NetworkLayer.Comm;
using LoadResources;
using PlugIns;
using RepMetier;
using IOLicence;
using DesignProgress;
using norteRo.Metier.BaseSetup;
using piu_Systeme.IMail;

namespace IMailer
{
    public class MsgReceiptBox : VForm
    {
        private int _IndexStyleBold;
        private int _IndexStyleMarge;
        private int _IndexStyleMargePJ;
        private int _IndexStyleMargeBold;
        private int _IndexStyleMargeBoldPJ;
        private int _IndexStylePrioLow;
        private int _IndexStylePrioMedium;
        private int _IndexStylePrioHigh;
        String LabelNew = LoadPack.Translate("Nouveau message!");
        BrowseColumnHeader _colNbLect;
        Dictionary<string, Tuple<int, int>> _NbMsgPerBox = new Dictionary<string, Tuple<int, int>>();
        VContextMenu _MenuListesSystem;
        MetierProfil _CurrentProfil;

        private System.ComponentModel.IContainer components;
        private Listes.BStyle bStyle1;
        private Listes.BListView listeBox;
        private Listes.BColumnHeader bColumnHeader1;
        private VegaControl.VSplitContainer vSplitContainerListMsg;
        private VegaControl.VSplitContainer vSplitContainerBoxList;
        private VegaControl.VLabel vLabelSearch;
        private Browse.Browse browseListMsg;
        private VegaControl.VTextBox vTextBoxSearch;
        private CtrlIMailReader ctrlIMailReader;
        private Browse.BrowseColumnHeader browseColumnHeaderExpediteur;
        private Browse.BrowseColumnHeader browseColumnHeaderSujet;
        private Browse.BrowseColumnHeader browseColumnHeaderDateSent;
        private VegaControl.VLabel vLabel1;
        private System.Windows.Forms.Timer fillSearchTimer;
        private VegaControl.VToolStrip vToolStrip;
        private VegaControl.VToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private VegaControl.VToolStripButton toolStripButtonEmptyTrash;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private VegaControl.VToolStripButton toolStripButtonMove;
        private Listes.DragDroppers.ListDragDropper2 listDragDropper;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private VegaControl.VToolStripButton toolStripButtonListeDiffusion;
        private Browse.BrowseColumnHeader browseColumnHeaderPrio;
        private VegaControl.VPanel vPanel2;
        private VegaControl.VContextMenu vContextMenu1;
        private VegaControl.VMenuItem vMenuItemRemoveCompleted;
        private Browse.BrowseColumnHeader browseColumnHeaderNoIMessageProfil;
        private VegaControl.VToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private VegaControl.VToolStripButton vToolStripButtonSystemLists;

        public MsgReceiptBox()
        {
            InitializeComponent();

            //loadresources
            toolStripButtonNew.Image = LoadPack.Images("new_msg", 32);
            toolStripButtonEmptyTrash.Image = LoadPack.Images("empty_trash", 32);
            toolStripButtonDelete.Image = LoadPack.Images("delete_msg", 32);
            toolStripButtonListeDiffusion.Image = LoadPack.Images("paramVendeur");
            toolStripButtonMove.Image = LoadPack.Images("move_msg", 32);
            vToolStripButtonSystemLists.Image = LoadPack.Images("rss", 32);
            vToolStripButtonSystemLists.ToolTipText = LoadPack.Translate("Abonnements aux notifications système");
            vToolStripButtonSystemLists.ToolTipText += "\r\n" + LoadPack.Translate("Choisissez les notifications système que vous souhaitez recevoir");
            listeBox.SelectedIndexChanged += new BListView.PSelectedIndexChanged(listeBox_SelectedIndexChanged);

            ctrlIMailReader.NeedReloadBox += (snd, e) => { FillListBox(); };

            _MenuListesSystem = new VContextMenu();
            List<PMGroupProfil.GroupeProfilsComposition> groupes = null;
            Traitment trListes = new Traitment(LoadPack.Translate("Chargement des listes de diffusion système"));
            trListes.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
            {
                ContexteMetier ctx = new ContexteFrontEnd(Source);

                PMGroupProfil modTemp = new PMGroupProfilGroupeDeDiffusion();

                List<PluginMetier> mods = new List<PluginMetier> { modTemp};

                _CurrentProfil = MetierProfil.LoadFromProfil(ctx, SGBDM.Replicateur.CurrentUser.No_Profil, mods
                    , SGBDM.Replicateur.CurrentLicence, Parametre.Params.Set.FiltreSet());

                groupes = modTemp.GetGroupeProfilsCompositions();
            };
            trListes.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    if (groupes != null)
                    {
                        foreach (var item in groupes)
                        {
                            VMenuItem it = new VMenuItem(EnumDescription.ReturnDescription(Enum.Parse(typeof(TypeInfoSyst), item.NomGroupe, true)), it_Click);
                            it.Tag = item;
                            it.ActiveChecked = true;

                            if (item.Actif)
                                it.Checked = true;
                            else
                                it.Checked = false;

                            _MenuListesSystem.MenuItems.Add(it);
                        }
                    }
                }
            };
            trListes.BeginExecute(this.FindForm());

            BStyle sBold = new BStyle(listeBox);
            sBold.FixFont = true;
            sBold.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne, FontStyle.Bold);
            sBold.EcritureStyleDefaut = false;
            _IndexStyleBold = listeBox.StyleCase.Add(sBold);
            //on set a default
            BStyle sDefault = new BStyle(browseListMsg);
            sDefault.IconPackImg = "vide16";
            _IndexStyleMarge = browseListMsg.StyleCase.Add(sDefault);

            BStyle sBoldD = new BStyle(browseListMsg);
            sBoldD.FixFont = true;
            sBoldD.Font = new Font(sBold.Font, FontStyle.Bold);
            sBoldD.EcritureStyleDefaut = false;
            sBoldD.IconPackImg = "vide16";
            _IndexStyleMargeBold = browseListMsg.StyleCase.Add(sBoldD);

            BStyle sBoldWPJ = new BStyle(browseListMsg);
            sBoldWPJ.FixFont = true;
            sBoldWPJ.Font = new Font(sBold.Font, FontStyle.Bold);
            sBoldWPJ.EcritureStyleDefaut = false;
            sBoldWPJ.IconPackImg = "Attachment16";
            _IndexStyleMargeBoldPJ = browseListMsg.StyleCase.Add(sBoldWPJ);

            BStyle sDefaultP = new BStyle(browseListMsg);
            sDefaultP.IconPackImg = "Attachment16";
            _IndexStyleMargePJ = browseListMsg.StyleCase.Add(sDefaultP);

            BStyle sPrio = new BStyle();
            sPrio.IconPackImg = "MajTotale";
            sPrio.IconSize = 90;
            sPrio.ImageAlign = ContentAlignment.MiddleCenter;
            _IndexStylePrioLow = browseListMsg.StyleCase.Add(sPrio);

            sPrio = new BStyle();
            sPrio.IconPackImg = "MajPartielle";
            sPrio.IconSize = 90;
            sPrio.ImageAlign = ContentAlignment.MiddleCenter;
            _IndexStylePrioMedium = browseListMsg.StyleCase.Add(sPrio);

            sPrio = new BStyle();
            sPrio.IconPackImg = "MajAucun";
            sPrio.IconSize = 90;
            sPrio.ImageAlign = ContentAlignment.MiddleCenter;
            _IndexStylePrioHigh = browseListMsg.StyleCase.Add(sPrio);

            browseColumnHeaderPrio.InfoToolTip = LoadPack.Translate("?IMG<MajAucun> Haute\n?IMG<MajPartielle> Moyenne\n?IMG<MajTotale> Basse");

            this.browseListMsg.AppelTraitement += new PAppelTraitement(browseListMsg_AppelTraitement);
            this.ctrlIMailReader.OnMsgModification += new CtrlIMailReader.OnMsgModificationHandler(delegate(object o, MetierMsg e)
            {
                Receipt();
            });

            _colNbLect = new BrowseColumnHeader();
            _colNbLect.ChampSQL = "(SELECT COUNT (*) FROM imessageprofil AS mp2 WHERE mp2.no_imessage = m.no_imessage AND directory != 'SENT' AND shown = 1)";
            _colNbLect.Text = LoadPack.Translate("Lectures");
            _colNbLect.Width = 58;
            _colNbLect.FormatChamp = ColumnCasing.DESTINATAIRE;

            FillListBox();
            this.Shown += new EventHandler(MsgReceiptBox_Shown);
        }

        void it_Click(object sender, EventArgs e)
        {
            VMenuItem it = (sender as VMenuItem);

            // Sauvegarde de la préférence en mode asynchrone
            Traitment tr = new Traitment(LoadPack.Translate("Enregistrement de l'abonnement"));
            tr.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
            {
                ContexteMetier ctx = new ContexteFrontEnd(Source);

                PMGroupProfil.GroupeProfilsComposition groupe = it.Tag as PMGroupProfil.GroupeProfilsComposition;
                groupe.Actif = !groupe.Actif;
                _CurrentProfil.Sauvegarde(ctx);
            };
            tr.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                    it.Checked = !it.Checked;
                else
                    (it.Tag as PMGroupProfil.GroupeProfilsComposition).Actif ^= true;
            };
            tr.BeginExecute(this.FindForm());
        }

        void browseListMsg_AppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
        {
            foreach (BListViewItem item in Items)
            {
                if ((int)browseListMsg.GetCustomData(item, 0) == 0)
                {
                    if ((int)browseListMsg.GetCustomData(item, 1) == 0) //use colonne a custom alreadyReaded ou pas
                        item.data[1].Apparence = _IndexStyleMargeBold;
                    else
                        item.data[1].Apparence = _IndexStyleMargeBoldPJ;

                    for (int i = 2; i < item.data.Length; i++)
                    {
                        item.data[i].Apparence = _IndexStyleMargeBold;
                    }
                }
                else
                {
                    if ((int)browseListMsg.GetCustomData(item, 1) == 0) //use colonne a custom alreadyReaded ou pas
                        item.data[1].Apparence = _IndexStyleMarge;
                    else
                        item.data[1].Apparence = _IndexStyleMargePJ;

                    for (int i = 2; i < item.data.Length; i++)
                    {
                        item.data[i].Apparence = _IndexStyleMarge; // remet avec le style en fonction du lu non lu
                    }
                }
            }
        }

        void MsgReceiptBox_Shown(object sender, EventArgs e)
        {
            this.Receipt();
        }

        void _CheckBoxes(Dictionary<String, Tuple<int, int>> Boxes)
        {
            Dictionary<string, int> myDic = new Dictionary<string, int>();
            foreach (var item in Boxes)
            {
                myDic.Add(item.Key, item.Value.Item2);
            }

            foreach (MetierMsg.DefaultBoxes item in Enum.GetValues(typeof(MetierMsg.DefaultBoxes)))
            {
                if(!myDic.ContainsKey(EnumDescription.ReturnDescription(item)))
                    myDic.Add(EnumDescription.ReturnDescription(item), 0);
            }

            

            List<BListViewItem> itemsToRemove = new List<BListViewItem>();
            foreach (BListViewItem item in listeBox.Items)
            {
                string s = (item.data[1].donnee as string);
                int fonte = 1;
                if (myDic.ContainsKey(s))
                {
                    int n = myDic[s];
                    string nAdd = "";
                    if (n > 0)
                    {
                        fonte = _IndexStyleBold; // mettre en gras
                        nAdd = " (" + n.ToString() + ")";
                    }

                    MetierMsg.DefaultBoxes mine;
                    if (Enum.TryParse(s, true, out mine))
                    {
                        item.data = new BListViewModule[2]{
                    new BListViewModule(EnumDescription.ReturnCategory(mine) + nAdd, fonte),
                    new BListViewModule(s)};
                    }
                    else
                    {
                        item.data = new BListViewModule[2]{
                    new BListViewModule(s + nAdd, fonte),
                    new BListViewModule(s)};
                    }

                    //on l'enlève du tableau
                    myDic.Remove(s);
                }
                else
                {
                    //suppression de la ligne !
                    itemsToRemove.Add(item);
                }
            }

            foreach (KeyValuePair<string, int> item in myDic)
            {
                string nAdd = "";
                int fonte = 1;
                if (item.Value > 0)
                {
                    fonte = _IndexStyleBold; // mettre en gras
                    nAdd = " (" + item.Value.ToString() + ")";
                }

                MetierMsg.DefaultBoxes mine;
                if (Enum.TryParse(item.Key, true, out mine))
                {
                    listeBox.Items.Add(new BListViewItem(
                        new BListViewModule(EnumDescription.ReturnCategory(mine) + nAdd, fonte),
                        new BListViewModule(item.Key)));
                }
                else
                {
                    listeBox.Items.Add(new BListViewItem(
                        new BListViewModule(item.Key + nAdd, fonte),
                        new BListViewModule(item.Key)));
                }
            }

            //on peut supprimer les lignes inutile qui sont devenue incohérente avec les nouvelles données.
            foreach (var item in itemsToRemove)
            {
                listeBox.Items.Remove(item);
            }

        }

        void FillListBox()
        {
            lock (listeBox)
            {
                listeBox.BeginUpdate();
                try
                {
                    _CheckBoxes(_NbMsgPerBox);
                }
                finally
                {
                    listeBox.EndUpdate();
                }



                if (listeBox.Selected < 0 && listeBox.Items.Count > 0)
                    listeBox.Selected = 0;
            }
        }

        //recevoir un message pour MAJ IMessageReceipt quand on en recevoir un.
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SGBDM.Replicateur.InterceptNotice("NEWMSG", NewMsgAlerter);
        }

        protected override void OnClosed(EventArgs e)
        {
            SGBDM.Replicateur.StopInterceptNotice("NEWMSG", NewMsgAlerter);
            base.OnClosed(e);
        }

        private bool NewMsgAlerter(VNWClient Client, string NoticeHead, string NoticeMsg)
        {
            Receipt();
            return false;
        }

        void UpdateBrowseCondition()
        {
            string directory = "";
            if (listeBox.SelectValide())
                directory = StringSQL.AddSlash((string)listeBox.Items[listeBox.Selected].data[1].donnee);

            string textFilter = "";
            if (_CurrentFilter != "")
                textFilter = String.Format(" AND (m.subject ILIKE '%{0}%' OR m.fromname ILIKE '%{0}%' OR m.message ILIKE '%{0}%') ", StringSQL.AddSlash(_CurrentFilter.ToLower()));

            browseListMsg.SqlAddWhere = String.Format("mp.no_profil = '{0}' AND mp.directory = '{1}'", StringSQL.AddSlash(SGBDM.Replicateur.CurrentUser.No_Profil), directory)
                + textFilter;

            browseListMsg.GeneListe();
        }

        public void Receipt()
        {
            //Trouver les messages non lu alors SPERCIAL la liste

            //Trouver le profil pour trouvaer l'imessageprofil dossier machin non lu
            Dictionary<String, Tuple<int, int>> nbMsgPerBox = new Dictionary<string, Tuple<int, int>>();

            KeyValuePair<string, int> last = new KeyValuePair<string, int>("", 0);
            int totalMsg = 0;

            string no_profil = "";
            if (SGBDM.Replicateur.CurrentUser != null)
                no_profil = SGBDM.Replicateur.CurrentUser.No_Profil;
            if (no_profil != "")
            {
                totalMsg = 0;
                //on execute en asynchrone
                Traitment tr = new Traitment(LoadPack.Translate("Réception des messages..."));
                tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                {
                    SQLDirectReader dr = new SQLDirectReader(SGBDM.ListeConnexions, String.Format(
                        "SELECT mp.directory, CASE WHEN mp.shown = 0 THEN 1 ELSE 0 END AS nb FROM imessageprofil as mp WHERE mp.no_profil = '{0}' ORDER BY date_modified DESC", StringSQL.AddSlash(no_profil)));

                    dr.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            String dir = SqlDataResult.DataReader.GetString(0);
                            int nbNonLu = SqlDataResult.DataReader.GetInt32(1);

                            if (nbMsgPerBox.ContainsKey(dir))
                            {
                                var temp = nbMsgPerBox[dir];
                                nbMsgPerBox[dir] = new Tuple<int, int>(temp.Item1 + 1, temp.Item2 + nbNonLu);
                            }
                            else
                                nbMsgPerBox.Add(dir, new Tuple<int, int>(1, nbNonLu));
                            //Compter un nombre du message totale
                            if (dir != MetierMsg.DirectoryTRASH)
                                totalMsg += nbNonLu;
                            //set à la cheate
                            if (last.Value == 0)
                                last = new KeyValuePair<string, int>(dir, nbNonLu);
                        }
                    };

                    dr.Execute(Source);
                };
                tr.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error != null) return;
                    //on va adapté le nombre de message à ce qui est?
                    bool boxesChanged = _NbMsgPerBox.Count != nbMsgPerBox.Count;
                    foreach (var item in _NbMsgPerBox)
                    {
                        Tuple<int, int> valt;
                        if (!nbMsgPerBox.TryGetValue(item.Key, out valt))
                        {
                            boxesChanged = true;
                            break;
                        }
                        else
                        {
                            if (item.Value.Item1.CompareTo(valt.Item1) != 0)
                            {
                                boxesChanged = true;
                                break;
                            }
                        }
                    }

                    _NbMsgPerBox = nbMsgPerBox; //set le nouveau

                    if (PluginEntry != null)
                    {
                        PluginEntry.CustomInfosEventArgs args = new PluginEntry.CustomInfosEventArgs();
                        args.TextInfos = totalMsg.ToString();
                        if (args.TextInfos == "0") args.TextInfos = "";
                        PluginEntry.PostCustomInfos(args);
                    }

                    FillListBox();
                    if (boxesChanged) UpdateBrowseCondition();
                };
                tr.BeginExecute(this);
            }
        }

        void vButtonNew_Click(object sender, EventArgs e)
        {
            IMailCompose eM = new IMailCompose();
            eM.ShowOwned(this);
        }

        void listeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string directory = (string)listeBox.Items[listeBox.Selected].data[1].donnee;
            if (directory == MetierMsg.DirectoryTRASH)
            {
                toolStripButtonDelete.Text = LoadPack.Translate("Restaurer");
                toolStripButtonDelete.Image = LoadPack.Images("Restauration");
            }
            else
            {
                toolStripButtonDelete.Text = LoadPack.Translate("Supprimer");
                toolStripButtonDelete.Image = LoadPack.Images("delete_msg", 32);
            }

            if (directory == MetierMsg.DirectorySENT)
                toolStripButtonMove.Enabled = false;
            else if (directory == MetierMsg.DirectoryTRASH)
            {
                toolStripButtonMove.Enabled = false;
                toolStripButtonDelete.Enabled = true;
            }
            else
            {
                toolStripButtonDelete.Enabled = true;
                toolStripButtonMove.Enabled = true;
            }

            if (directory == MetierMsg.DirectorySENT)
            {
                if (_colNbLect.ListView == null)
                {
                    browseListMsg.Columns.Add(_colNbLect);
                    _colNbLect.ListView = browseListMsg;
                    browseListMsg.RefreshColumns();
                }
            }
            else
            {
                if (_colNbLect.ListView != null)
                {
                    browseListMsg.Columns.Remove(_colNbLect);
                    _colNbLect.ListView = null;
                    browseListMsg.RefreshColumns();
                }
            }

            UpdateBrowseCondition();
        }

        void _MarkListViewItemAsReaded(BListViewItem Item)
        {
            for (int i = 2; i < Item.data.Length; i++)
            {
                Item.data[i].Apparence = _IndexStyleMarge; // remet avec le style en fonction du lu non lu
            }

            bool havePj = false;
            if (((int)browseListMsg.GetCustomData(browseListMsg.SelectedItem, 1)) != 0)
                havePj = true;

            if (havePj)
                Item.data[1].Apparence = _IndexStyleMargePJ;
            else
                Item.data[1].Apparence = _IndexStyleMarge;
        }

        // ============= REACTION
        void browseListMsg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseListMsg.SelectValide())
            {
                string directory = (string)listeBox.Items[listeBox.Selected].data[1].donnee;
                ctrlIMailReader.LoadIMail((browseListMsg.GetChampDeReference(browseListMsg.SelectedItem)).ToString(), directory);

                _MarkListViewItemAsReaded(browseListMsg.SelectedItem);
            }
            else
                ctrlIMailReader.NoMessage();

            browseListMsg.Focus();
        }

        string _CurrentFilter = "";
        void fillSearchTimer_Tick(object sender, EventArgs e)
        {
            fillSearchTimer.Stop();

            if (_CurrentFilter != vTextBoxSearch.Text)
            {
                _CurrentFilter = vTextBoxSearch.Text;
                UpdateBrowseCondition();
            }
        }

        void vTextBoxSearch_TextChanged(object sender, EventArgs e)
        {
            fillSearchTimer.Start();
        }

        void vTextBoxSearch_Leave(object sender, EventArgs e)
        {
            if (_CurrentFilter != vTextBoxSearch.Text)
            {
                _CurrentFilter = vTextBoxSearch.Text;
                UpdateBrowseCondition();
            }
        }

        void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            if (browseListMsg.SelectValide())
            {
                Traitment tr = new Traitment(LoadPack.Translate("Déplacement du(des) message(s)"));
                List<BListViewItem> list = new List<BListViewItem>(browseListMsg.GetMultiSelect());
                string currentFolder = (string)listeBox.Items[listeBox.Selected].data[1].donnee;
                bool fromTrash = listeBox.SelectValide() && currentFolder == MetierMsg.DirectoryTRASH;
                tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                {
                    ContexteFrontEnd ctx = new ContexteFrontEnd(Source);
                    List<string> ids = new List<string>();
                    foreach (BListViewItem item in list)
                    {
                        ids.Add(Convert.ToString(browseListMsg.GetChampDeReference(item)));
                    }

                    if (fromTrash)
                        MetierMsg.MultiMove(ctx, currentFolder, MetierMsg.DirectoryINBOX, ids);
                    else
                        MetierMsg.MultiMove(ctx, currentFolder, MetierMsg.DirectoryTRASH, ids);
                };
                tr.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error == null)
                        Receipt();
                };
                tr.BeginExecute(this);
            }
        }

        void toolStripButtonEmptyTrash_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(LoadPack.Translate("Vous êtes sur le point d'effacer irrémédiablement les messages qui se trouvent dans votre corbeille. Confirmez-vous votre intention ?"), LoadPack.Translate("Attention!"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                Traitment tr = new Traitment(LoadPack.Translate("Nettoyage de la corbeille"));
                tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                {
                    MetierMsg.EmptyTrash(new ContexteFrontEnd(Source), LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil);
                };
                tr.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    Receipt();
                };
                tr.BeginExecute(this);
            }
        }

        void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            IMailCompose eM = new IMailCompose();
            eM.Show(this);
        }

        void toolStripButtonMove_Click(object sender, EventArgs e)
        {
            if (browseListMsg.SelectValide())
            {
                List<string> ids = new List<string>();
                foreach (BListViewItem item in browseListMsg.GetMultiSelect())
                {
                    ids.Add(Convert.ToString(browseListMsg.GetChampDeReference(item)));
                }

                MoveMsgTo dialog = new MoveMsgTo(ids);
                dialog.CurrentFolder = (string)listeBox.Items[listeBox.Selected].data[1].donnee;



                dialog.PrepareBox(LoadPack.Translate("Boîte de réception"));
                foreach (string item in _NbMsgPerBox.Keys)
                {
                    if (item != MetierMsg.DirectoryINBOX
                        && item != MetierMsg.DirectorySENT
                        && item != MetierMsg.DirectoryTRASH
                        && item != MetierMsg.DirectoryANNOUNCE)
                    {
                        dialog.PrepareBox(item);
                    }
                }
                dialog.PrepareBox(LoadPack.Translate("Eléments envoyés"));
                dialog.PrepareBox(LoadPack.Translate("Corbeille"));

                dialog.ApresParentReactive += delegate(object sender2, EventArgs e2)
                {
                    Receipt();
                };

                dialog.ShowOwned(this);
            }
        }

        void listDragDropper_ListDragDropDone(Listes.DragDroppers.ListDragDropper2 SourceMsg, Listes.DragDroppers.ListDragDropper2.ListDragDropDoneEventArgs Args)
        {
            if (Args.DroppedItems != null && Args.DroppedOnItem != null)
            {
                Traitment tr = new Traitment(LoadPack.Translate("Déplacement du/des message(s)"));
                tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                {
                    foreach (BListViewItem item in Args.DroppedItems)
                    {
                        ContexteFrontEnd ctx = new ContexteFrontEnd(Source);
                        MetierMsg msg = new MetierMsg();
                        string no_profile = SGBDM.Replicateur.CurrentUser.No_Profil;
                        msg.Load(ctx, (browseListMsg.GetChampDeReference(item)).ToString());
                        msg.MarkReaded(ctx);
                        msg.SetDirectory((string)Args.DroppedOnItem.data[1].donnee, msg.GetCurrentDirectory(no_profile), no_profile);
                        msg.Sauvegarde(ctx);
                    }
                };

                tr.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    Receipt();
                };

                tr.BeginExecute(this);
            }
        }

        void toolStripButtonListeDiffusion_Click(object sender, EventArgs e)
        {
            GestionListesDiffusion eM = new GestionListesDiffusion();
            eM.ShowOwned(this);   
        }

        void browseListMsg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (listeBox.SelectValide() && (string)listeBox.Items[listeBox.Selected].data[1].donnee == MetierMsg.DirectoryTRASH)
                {
                    Traitment tr = new Traitment(LoadPack.Translate("Déplacement du(des) message(s)"));
                    List<BListViewItem> list = new List<BListViewItem>(browseListMsg.GetMultiSelect());
                    tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        ContexteFrontEnd ctx = new ContexteFrontEnd(Source);
                        List<string> ids = new List<string>();
                        foreach (BListViewItem item in list)
                        {
                            ids.Add(Convert.ToString(item.data[browseColumnHeaderNoIMessageProfil.Index].donnee));
                        }
                        MetierMsg.DeleteFromTrash(ctx, LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil, ids);
                    };

                    tr.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        Receipt();
                    };

                    tr.BeginExecute(this);
                }
                else
                {
                    toolStripButtonDelete_Click(sender, EventArgs.Empty);
                }
            }
        }

        void browseListMsg_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            foreach (BListViewItem item in e.Items)
            {
                switch (((object[])item.data[browseColumnHeaderPrio.Index].donnee)[0].ToString())
                {
                    case "0":
                        item.data[browseColumnHeaderPrio.Index].Apparence = _IndexStylePrioLow;
                        break;
                    case "1":
                        item.data[browseColumnHeaderPrio.Index].Apparence = _IndexStylePrioMedium;
                        break;
                    case "2":
                        item.data[browseColumnHeaderPrio.Index].Apparence = _IndexStylePrioHigh;
                        break;
                }
            }
        }

        void browseListMsg_DoubleClick(object sender, EventArgs e)
        {
            if (browseListMsg.SelectValide())
            {
                string directory = (string)listeBox.Items[listeBox.Selected].data[1].donnee;
                VForm frm = new IMailReader((browseListMsg.GetChampDeReference(browseListMsg.Selected)).ToString(), directory);
                frm.Icon = this.Icon;
                frm.Show(this.FindForm());
            }
        }

        void vToolStripButtonSystemLists_Click(object sender, EventArgs e)
        {
            Point loc = new Point(this.vToolStripButtonSystemLists.Bounds.Location.X, this.vToolStripButtonSystemLists.Bounds.Location.Y);
            loc.Y += this.vToolStripButtonSystemLists.Bounds.Height;
            _MenuListesSystem.Show(this.FindForm(), loc);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MsgReceiptBox));
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.listeBox = new Listes.BListView();
            this.bStyle1 = new Listes.BStyle();
            this.vSplitContainerListMsg = new VegaControl.VSplitContainer();
            this.vTextBoxSearch = new VegaControl.VTextBox();
            this.browseListMsg = new Browse.Browse();
            this.browseColumnHeaderPrio = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderSujet = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderExpediteur = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderDateSent = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderNoIMessageProfil = new Browse.BrowseColumnHeader();
            this.vLabelSearch = new VegaControl.VLabel();
            this.vSplitContainerBoxList = new VegaControl.VSplitContainer();
            this.vPanel2 = new VegaControl.VPanel();
            this.vLabel1 = new VegaControl.VLabel();
            this.vContextMenu1 = new VegaControl.VContextMenu();
            this.vMenuItemRemoveCompleted = new VegaControl.VMenuItem();
            this.fillSearchTimer = new System.Windows.Forms.Timer(this.components);
            this.vToolStrip = new VegaControl.VToolStrip();
            this.toolStripButtonNew = new VegaControl.VToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMove = new VegaControl.VToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDelete = new VegaControl.VToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEmptyTrash = new VegaControl.VToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonListeDiffusion = new VegaControl.VToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.vToolStripButtonSystemLists = new VegaControl.VToolStripButton();
            this.listDragDropper = new Listes.DragDroppers.ListDragDropper2();
            this.ctrlIMailReader = new CtrlIMailReader();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainerListMsg)).BeginInit();
            this.vSplitContainerListMsg.Panel1.SuspendLayout();
            this.vSplitContainerListMsg.Panel2.SuspendLayout();
            this.vSplitContainerListMsg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainerBoxList)).BeginInit();
            this.vSplitContainerBoxList.Panel1.SuspendLayout();
            this.vSplitContainerBoxList.Panel2.SuspendLayout();
            this.vSplitContainerBoxList.SuspendLayout();
            this.vPanel2.SuspendLayout();
            this.vToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = Color.Black;
            this.bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.listeBox;
            this.bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Vos dossiers";
            this.bColumnHeader1.Width = 163;
            // 
            // listeBox
            // 
            this.listeBox.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.listeBox.BackColor_ligne2 = SystemColors.Window;
            this.listeBox.ColorDisable = SystemColors.GrayText;
            this.listeBox.ColorFondTotal = SystemColors.Window;
            this.listeBox.ColorGrille = Color.LightGray;
            this.listeBox.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
            this.listeBox.ColorSelectContour = SystemColors.Highlight;
            this.listeBox.ColorSelectFond = Color.FromArgb(160, 208, 246);
            this.listeBox.ColorTotal = SystemColors.WindowText;
            this.listeBox.ColumnMove = false;
            this.listeBox.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
            this.listeBox.Dock = DockStyle.Fill;
            this.listeBox.FenetrePop = false;
            this.listeBox.ForeColor_ligne1 = SystemColors.WindowText;
            this.listeBox.ForeColor_ligne2 = SystemColors.WindowText;
            this.listeBox.HeaderVisible = false;
            this.listeBox.Location = new Point(0, 26);
            this.listeBox.Metro = false;
            this.listeBox.Name = "listeBox";
            this.listeBox.Size = new Size(168, 350);
            this.listeBox.TabIndex = 4;
            this.listeBox.TailleHeader = 20;
            this.listeBox.Tailleligne = 18;
            this.listeBox.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.listeBox, "");
            this.listeBox.TreeColumn = null;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = Color.White;
            this.bStyle1.CadreColor = Color.Black;
            this.bStyle1.EcritureStyleDefaut = false;
            this.bStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = SystemColors.Highlight;
            this.bStyle1.SelectFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = SystemColors.ControlText;
            // 
            // vSplitContainerListMsg
            // 
            this.vSplitContainerListMsg.BackColor = SystemColors.Control;
            this.vSplitContainerListMsg.Dock = DockStyle.Fill;
            this.vSplitContainerListMsg.Location = new Point(0, 0);
            this.vSplitContainerListMsg.Name = "vSplitContainerListMsg";
            this.vSplitContainerListMsg.Orientation = Orientation.Horizontal;
            // 
            // vSplitContainerListMsg.Panel1
            // 
            this.vSplitContainerListMsg.Panel1.BackColor = SystemColors.Control;
            this.vSplitContainerListMsg.Panel1.Controls.Add(this.vTextBoxSearch);
            this.vSplitContainerListMsg.Panel1.Controls.Add(this.browseListMsg);
            this.vSplitContainerListMsg.Panel1.Controls.Add(this.vLabelSearch);
            this.vToolTip.SetToolTip(this.vSplitContainerListMsg.Panel1, "");
            // 
            // vSplitContainerListMsg.Panel2
            // 
            this.vSplitContainerListMsg.Panel2.BackColor = SystemColors.Control;
            this.vSplitContainerListMsg.Panel2.Controls.Add(this.ctrlIMailReader);
            this.vToolTip.SetToolTip(this.vSplitContainerListMsg.Panel2, "");
            this.vSplitContainerListMsg.Size = new Size(655, 376);
            this.vSplitContainerListMsg.SplitterDistance = 165;
            this.vSplitContainerListMsg.TabIndex = 6;
            this.vSplitContainerListMsg.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainerListMsg, "");
            // 
            // vTextBoxSearch
            // 
            this.vTextBoxSearch.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.vTextBoxSearch.ForceColor = false;
            this.vTextBoxSearch.Location = new Point(69, 6);
            this.vTextBoxSearch.Name = "vTextBoxSearch";
            this.vTextBoxSearch.Size = new Size(583, 20);
            this.vTextBoxSearch.SupportTransparency = false;
            this.vTextBoxSearch.TabIndex = 2;
            this.vTextBoxSearch.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxSearch, "");
            this.vTextBoxSearch.TextChanged += new EventHandler(this.vTextBoxSearch_TextChanged);
            this.vTextBoxSearch.Leave += new EventHandler(this.vTextBoxSearch_Leave);
            // 
            // browseListMsg
            // 
            this.browseListMsg.ActiveLecture = false;
            this.browseListMsg.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.browseListMsg.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.browseListMsg.BackColor_ligne2 = SystemColors.Window;
            this.browseListMsg.BClone = null;
            this.browseListMsg.BCreer = null;
            this.browseListMsg.BLien = null;
            this.browseListMsg.BModifier = null;
            this.browseListMsg.BSelect = null;
            this.browseListMsg.BSupprimer = null;
            this.browseListMsg.ColorDisable = SystemColors.GrayText;
            this.browseListMsg.ColorFondTotal = SystemColors.Window;
            this.browseListMsg.ColorGrille = Color.LightGray;
            this.browseListMsg.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
            this.browseListMsg.ColorSelectContour = SystemColors.Highlight;
            this.browseListMsg.ColorSelectFond = Color.FromArgb(160, 208, 246);
            this.browseListMsg.ColorTotal = SystemColors.WindowText;
            this.browseListMsg.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderPrio,
            this.browseColumnHeaderSujet,
            this.browseColumnHeaderExpediteur,
            this.browseColumnHeaderDateSent,
            this.browseColumnHeaderNoIMessageProfil});
            this.browseListMsg.FenetrePop = false;
            this.browseListMsg.ForeColor_ligne1 = SystemColors.WindowText;
            this.browseListMsg.ForeColor_ligne2 = SystemColors.WindowText;
            this.browseListMsg.GuidBrowse = "{FB69E495-2064-48B1-A2EF-793179E1EF09}";
            this.browseListMsg.LinkedTabForms = null;
            this.browseListMsg.Location = new Point(3, 32);
            this.browseListMsg.Metro = false;
            this.browseListMsg.MultiSelect = true;
            this.browseListMsg.Name = "browseListMsg";
            this.browseListMsg.SelectNiveauTree = 0;
            this.browseListMsg.Size = new Size(649, 130);
            this.browseListMsg.SqlAddColSelect = "mp.shown, m.havepj";
            this.browseListMsg.SqlAddTable = "imessageprofil AS mp LEFT JOIN imessage AS m ON (m.no_imessage = mp.no_imessage) LEFT JOIN profil AS d ON (d.no_profil = mp.no_profil)";
            this.browseListMsg.SqlAddWhere = "false";
            this.browseListMsg.SqlChampDeReference = "m.no_imessage";
            this.browseListMsg.SQLLien = "";
            this.browseListMsg.SupportLocalization = false;
            this.browseListMsg.TabIndex = 1;
            this.browseListMsg.TailleHeader = 20;
            this.browseListMsg.Tailleligne = 18;
            this.browseListMsg.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browseListMsg, "");
            this.browseListMsg.TreeColumn = null;
            this.browseListMsg.TypeFormSaisie = "";
            this.browseListMsg.ApresConstructionListe += new Listes.EventBrowse(this.browseListMsg_ApresConstructionListe);
            this.browseListMsg.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseListMsg_SelectedIndexChanged);
            this.browseListMsg.DoubleClick += new EventHandler(this.browseListMsg_DoubleClick);
            this.browseListMsg.KeyDown += new KeyEventHandler(this.browseListMsg_KeyDown);
            // 
            // browseColumnHeaderPrio
            // 
            this.browseColumnHeaderPrio.AutoGt = true;
            this.browseColumnHeaderPrio.ChampSQL = "(CASE WHEN m.priority = 90 THEN '0' WHEN m.priority = 50 THEN '1' WHEN m.priority = 10 THEN '2' ELSE '-1' END), ''";
            this.browseColumnHeaderPrio.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPrio.ColForeColor = Color.Black;
            this.browseColumnHeaderPrio.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPrio.ForeColor = SystemColors.ControlText;
            this.browseColumnHeaderPrio.FormatChamp = ColumnCasing.ICONE;
            this.browseColumnHeaderPrio.IconPackImg = null;
            this.browseColumnHeaderPrio.ListView = this.browseListMsg;
            this.browseColumnHeaderPrio.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderPrio.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPrio.Text = "Priorité";
            this.browseColumnHeaderPrio.Width = 18;
            // 
            // browseColumnHeaderSujet
            // 
            this.browseColumnHeaderSujet.AutoGt = true;
            this.browseColumnHeaderSujet.ChampSQL = "m.subject";
            this.browseColumnHeaderSujet.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderSujet.ColForeColor = Color.Black;
            this.browseColumnHeaderSujet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderSujet.ForeColor = SystemColors.ControlText;
            this.browseColumnHeaderSujet.FormatChamp = ColumnCasing.DESTINATAIRE;
            this.browseColumnHeaderSujet.IconPackImg = null;
            this.browseColumnHeaderSujet.ListView = this.browseListMsg;
            this.browseColumnHeaderSujet.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderSujet.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderSujet.Text = "Sujet";
            this.browseColumnHeaderSujet.Width = 300;
            // 
            // browseColumnHeaderExpediteur
            // 
            this.browseColumnHeaderExpediteur.AutoGt = true;
            this.browseColumnHeaderExpediteur.ChampSQL = "m.fromname";
            this.browseColumnHeaderExpediteur.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderExpediteur.ColForeColor = Color.Black;
            this.browseColumnHeaderExpediteur.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderExpediteur.ForeColor = SystemColors.ControlText;
            this.browseColumnHeaderExpediteur.FormatChamp = ColumnCasing.DESTINATAIRE;
            this.browseColumnHeaderExpediteur.IconPackImg = null;
            this.browseColumnHeaderExpediteur.ListView = this.browseListMsg;
            this.browseColumnHeaderExpediteur.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderExpediteur.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderExpediteur.Text = "Expéditeur";
            this.browseColumnHeaderExpediteur.Width = 160;
            // 
            // browseColumnHeaderDateSent
            // 
            this.browseColumnHeaderDateSent.AutoGt = true;
            this.browseColumnHeaderDateSent.ChampSQL = "m.dateposted";
            this.browseColumnHeaderDateSent.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateSent.ColForeColor = Color.Black;
            this.browseColumnHeaderDateSent.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateSent.ForeColor = SystemColors.ControlText;
            this.browseColumnHeaderDateSent.FormatChamp = ColumnCasing.DATEHEURE;
            this.browseColumnHeaderDateSent.IconPackImg = null;
            this.browseColumnHeaderDateSent.ImageIndex = 1;
            this.browseColumnHeaderDateSent.ListView = this.browseListMsg;
            this.browseColumnHeaderDateSent.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderDateSent.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateSent.Text = "Date";
            this.browseColumnHeaderDateSent.Width = 120;
            // 
            // browseColumnHeaderNoIMessageProfil
            // 
            this.browseColumnHeaderNoIMessageProfil.AutoGt = true;
            this.browseColumnHeaderNoIMessageProfil.ChampSQL = "mp.no_imessageprofil";
            this.browseColumnHeaderNoIMessageProfil.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderNoIMessageProfil.ColForeColor = Color.Black;
            this.browseColumnHeaderNoIMessageProfil.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderNoIMessageProfil.ForeColor = SystemColors.ControlText;
            this.browseColumnHeaderNoIMessageProfil.IconPackImg = null;
            this.browseColumnHeaderNoIMessageProfil.ListView = this.browseListMsg;
            this.browseColumnHeaderNoIMessageProfil.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderNoIMessageProfil.NonVisible = true;
            this.browseColumnHeaderNoIMessageProfil.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderNoIMessageProfil.Width = 0;
            // 
            // vLabelSearch
            // 
            this.vLabelSearch.AutoSize = true;
            this.vLabelSearch.BackColor = SystemColors.Control;
            this.vLabelSearch.ForeColor = SystemColors.WindowText;
            this.vLabelSearch.Location = new Point(13, 9);
            this.vLabelSearch.Name = "vLabelSearch";
            this.vLabelSearch.Size = new Size(50, 13);
            this.vLabelSearch.TabIndex = 0;
            this.vLabelSearch.Text = "Chercher";
            this.vToolTip.SetToolTip(this.vLabelSearch, "");
            // 
            // vSplitContainerBoxList
            // 
            this.vSplitContainerBoxList.BackColor = SystemColors.Control;
            this.vSplitContainerBoxList.Dock = DockStyle.Fill;
            this.vSplitContainerBoxList.Location = new Point(0, 46);
            this.vSplitContainerBoxList.Name = "vSplitContainerBoxList";
            // 
            // vSplitContainerBoxList.Panel1
            // 
            this.vSplitContainerBoxList.Panel1.BackColor = SystemColors.Control;
            this.vSplitContainerBoxList.Panel1.Controls.Add(this.listeBox);
            this.vSplitContainerBoxList.Panel1.Controls.Add(this.vPanel2);
            this.vToolTip.SetToolTip(this.vSplitContainerBoxList.Panel1, "");
            this.vSplitContainerBoxList.Panel1MinSize = 160;
            // 
            // vSplitContainerBoxList.Panel2
            // 
            this.vSplitContainerBoxList.Panel2.BackColor = SystemColors.Control;
            this.vSplitContainerBoxList.Panel2.Controls.Add(this.vSplitContainerListMsg);
            this.vToolTip.SetToolTip(this.vSplitContainerBoxList.Panel2, "");
            this.vSplitContainerBoxList.Size = new Size(827, 376);
            this.vSplitContainerBoxList.SplitterDistance = 168;
            this.vSplitContainerBoxList.TabIndex = 7;
            this.vSplitContainerBoxList.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainerBoxList, "");
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = SystemColors.Control;
            this.vPanel2.Controls.Add(this.vLabel1);
            this.vPanel2.Dock = DockStyle.Top;
            this.vPanel2.Location = new Point(0, 0);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new Size(168, 26);
            this.vPanel2.TabIndex = 12;
            this.vToolTip.SetToolTip(this.vPanel2, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new Point(9, 7);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(72, 13);
            this.vLabel1.TabIndex = 5;
            this.vLabel1.Text = "Vos dossiers :";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vContextMenu1
            // 
            this.vContextMenu1.ColorBar = SystemColors.Highlight;
            this.vContextMenu1.IconMenu = null;
            this.vContextMenu1.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.vMenuItemRemoveCompleted});
            // 
            // vMenuItemRemoveCompleted
            // 
            this.vMenuItemRemoveCompleted.Image = null;
            this.vMenuItemRemoveCompleted.ImageFromIconPack = null;
            this.vMenuItemRemoveCompleted.Index = 0;
            this.vMenuItemRemoveCompleted.OwnerDraw = true;
            this.vMenuItemRemoveCompleted.Text = "Retirer les téléchargements terminés";
            // 
            // fillSearchTimer
            // 
            this.fillSearchTimer.Interval = 1000;
            this.fillSearchTimer.Tick += new EventHandler(this.fillSearchTimer_Tick);
            // 
            // vToolStrip
            // 
            this.vToolStrip.BackColor = SystemColors.Control;
            this.vToolStrip.ImageScalingSize = new Size(24, 24);
            this.vToolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripSeparator1,
            this.toolStripButtonMove,
            this.toolStripSeparator3,
            this.toolStripButtonDelete,
            this.toolStripSeparator2,
            this.toolStripButtonEmptyTrash,
            this.toolStripSeparator4,
            this.toolStripButtonListeDiffusion,
            this.toolStripSeparator5,
            this.vToolStripButtonSystemLists});
            this.vToolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.vToolStrip.Location = new Point(0, 0);
            this.vToolStrip.Name = "vToolStrip";
            this.vToolStrip.Size = new Size(827, 46);
            this.vToolStrip.TabIndex = 8;
            this.vToolStrip.Text = "Contrôle des messages";
            this.vToolTip.SetToolTip(this.vToolStrip, "");
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.Image = ((Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new Size(108, 43);
            this.toolStripButtonNew.Text = "Nouveau message";
            this.toolStripButtonNew.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonNew.Click += new EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 46);
            // 
            // toolStripButtonMove
            // 
            this.toolStripButtonMove.Image = ((Image)(resources.GetObject("toolStripButtonMove.Image")));
            this.toolStripButtonMove.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonMove.Name = "toolStripButtonMove";
            this.toolStripButtonMove.Size = new Size(57, 43);
            this.toolStripButtonMove.Text = "Déplacer";
            this.toolStripButtonMove.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonMove.ToolTipText = "Déplacer le message";
            this.toolStripButtonMove.Click += new EventHandler(this.toolStripButtonMove_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 46);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Image = ((Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new Size(66, 43);
            this.toolStripButtonDelete.Text = "Supprimer";
            this.toolStripButtonDelete.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonDelete.Click += new EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 46);
            // 
            // toolStripButtonEmptyTrash
            // 
            this.toolStripButtonEmptyTrash.Image = ((Image)(resources.GetObject("toolStripButtonEmptyTrash.Image")));
            this.toolStripButtonEmptyTrash.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonEmptyTrash.Name = "toolStripButtonEmptyTrash";
            this.toolStripButtonEmptyTrash.Size = new Size(98, 43);
            this.toolStripButtonEmptyTrash.Text = "Vider la corbeille";
            this.toolStripButtonEmptyTrash.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonEmptyTrash.Click += new EventHandler(this.toolStripButtonEmptyTrash_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 46);
            // 
            // toolStripButtonListeDiffusion
            // 
            this.toolStripButtonListeDiffusion.Image = ((Image)(resources.GetObject("toolStripButtonListeDiffusion.Image")));
            this.toolStripButtonListeDiffusion.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonListeDiffusion.Name = "toolStripButtonListeDiffusion";
            this.toolStripButtonListeDiffusion.Size = new Size(106, 43);
            this.toolStripButtonListeDiffusion.Text = "Listes de diffusion";
            this.toolStripButtonListeDiffusion.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonListeDiffusion.Click += new EventHandler(this.toolStripButtonListeDiffusion_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 46);
            // 
            // vToolStripButtonSystemLists
            // 
            this.vToolStripButtonSystemLists.Image = ((Image)(resources.GetObject("vToolStripButtonSystemLists.Image")));
            this.vToolStripButtonSystemLists.ImageTransparentColor = Color.Magenta;
            this.vToolStripButtonSystemLists.Name = "vToolStripButtonSystemLists";
            this.vToolStripButtonSystemLists.Size = new Size(83, 43);
            this.vToolStripButtonSystemLists.Text = "Infos système";
            this.vToolStripButtonSystemLists.TextImageRelation = TextImageRelation.ImageAboveText;
            this.vToolStripButtonSystemLists.Click += new EventHandler(this.vToolStripButtonSystemLists_Click);
            // 
            // listDragDropper
            // 
            this.listDragDropper.ListFrom = this.browseListMsg;
            this.listDragDropper.ListTo = this.listeBox;
            this.listDragDropper.ListDragDropDone += new Listes.DragDroppers.ListDragDropper2.ListDragDropDoneEventHandler(this.listDragDropper_ListDragDropDone);
            // 
            // ctrlIMailReader
            // 
            this.ctrlIMailReader.BackColor = SystemColors.Control;
            this.ctrlIMailReader.Dock = DockStyle.Fill;
            this.ctrlIMailReader.Location = new Point(0, 0);
            this.ctrlIMailReader.MinimumSize = new Size(335, 221);
            this.ctrlIMailReader.Name = "ctrlIMailReader";
            this.ctrlIMailReader.Size = new Size(655, 221);
            this.ctrlIMailReader.TabIndex = 0;
            this.vToolTip.SetToolTip(this.ctrlIMailReader, "");
            // 
            // MsgReceiptBox
            // 
            this.AuthorizePlugin = false;
            this.ClientSize = new Size(827, 422);
            this.Controls.Add(this.vSplitContainerBoxList);
            this.Controls.Add(this.vToolStrip);
            this.MinimumSize = new Size(800, 400);
            this.Name = "MsgReceiptBox";
            this.Text = "Messagerie Interne";
            this.vToolTip.SetToolTip(this, "");
            this.vSplitContainerListMsg.Panel1.ResumeLayout(false);
            this.vSplitContainerListMsg.Panel1.PerformLayout();
            this.vSplitContainerListMsg.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainerListMsg)).EndInit();
            this.vSplitContainerListMsg.ResumeLayout(false);
            this.vSplitContainerBoxList.Panel1.ResumeLayout(false);
            this.vSplitContainerBoxList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainerBoxList)).EndInit();
            this.vSplitContainerBoxList.ResumeLayout(false);
            this.vPanel2.ResumeLayout(false);
            this.vPanel2.PerformLayout();
            this.vToolStrip.ResumeLayout(false);
            this.vToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
