/*
 * Shows a message's attachments as an owner-drawn icon list and lets the user open, save, drag out
 * or remove them. Attachments enter through AddPieceJointe, which stores each one in a dictionary
 * keyed by name and adds a matching AttachmentItem to the ListView; removals must update both so
 * they stay in step. Icons are loaded lazily into the shared ImageList through
 * _LookOrCreateIndexFor, with GetIndexForPJ mapping a file extension to an icon id. Saving and
 * opening run through DesignProgress Traitment jobs that call MetierMsg.DownloadAttachment, then
 * hand the file to the shell. The Load handler decides whether removal is offered, based on
 * whether the parent is an IMailCompose.
 */
using DesignProgress;
using LienSGBDM;
using LoadResources;
using piu_Systeme;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices.ComTypes;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;

namespace IMailer
{
    public partial class ListePJ : VUserControl, IListePJ
    {
        #region Private vars
        private Size _ImgSize = new Size(48, 52);
        private long _MessageTotalSize = 0;
        /// <summary>
        /// Alpha 110 of 255 over blue, so a selected item's icon and text stay visible under the
        /// overlay painted in listView1_DrawItem.
        /// </summary>
        private Brush _SelectionBrush = new SolidBrush(Color.FromArgb(110, 0, 0, 230));
        private StringFormat _TextFormater;
        /// <summary>
        /// Keyed by attachment Name, so two attachments with the same name cannot both be listed;
        /// the ListView items mirror these values.
        /// </summary>
        private Dictionary<string, MetierMsgAttachement> _PiecesJointes = new Dictionary<string, MetierMsgAttachement>();
        /// <summary>
        /// Maps an icon id such as "pdf" to its position in imageList1, so each icon image is
        /// loaded at most once per control.
        /// </summary>
        private Dictionary<string, int> _IconIndexes = new Dictionary<string, int>();
        /// <summary>
        /// Set only in ListePJ_Load when the parent is an IMailCompose; it gates the Delete key in
        /// listView1_KeyDown.
        /// </summary>
        private bool _IMailCompose;
        #endregion

        public ListePJ()
        {
            InitializeComponent();
            // Registered first while imageList1 is still empty, so "defaut" gets index 0, which is
            // what GetIndexForPJ returns for unknown extensions.
            _LookOrCreateIndexFor("defaut");
            _TextFormater = new StringFormat();
            _TextFormater.Alignment = StringAlignment.Center;
            _TextFormater.LineAlignment = StringAlignment.Center;
            _TextFormater.FormatFlags = StringFormatFlags.LineLimit;
            _TextFormater.Trimming = StringTrimming.EllipsisCharacter;
            this.ContextMenu = vContextMenu1;
            // With OwnerDraw on, every item is painted by listView1_DrawItem instead of the
            // standard ListView rendering.
            listView1.OwnerDraw = true;
            listView1.DrawItem += new DrawListViewItemEventHandler(listView1_DrawItem);
            listView1.LargeImageList.ImageSize = _ImgSize;
            listView1.ShowItemToolTips = true;
            listView1.MultiSelect = true;
            this.Load += new EventHandler(ListePJ_Load);
        }

        #region Public properties
        public long MessageTotalSize { get { return _MessageTotalSize; } }
        #endregion
        #region Methods IListePJ
        /// <summary>
        /// Return this list of attachment items in generic List object
        /// </summary>
        /// <returns></returns>
        public List<MetierMsgAttachement> GetAttachments()
        {
            // Returns a new list, so callers can add to or remove from it without touching the
            // control's own dictionary.
            return new List<MetierMsgAttachement>(this._PiecesJointes.Values);
        }

        /// <summary>
        /// Clear attachements collection and graphical list
        /// </summary>
        public void ClearAttachments()
        {
            // Only the attachments and items are reset; _IconIndexes and imageList1 are kept, so
            // icon indices already handed out stay valid.
            this._PiecesJointes = new Dictionary<string, MetierMsgAttachement>();
            this.listView1.Items.Clear();
        }

        /// <summary>
        /// Add a new attachment item
        /// </summary>
        /// <param name="pj"></param>
        public void AddPieceJointe(MetierMsgAttachement pj)
        {
            // An attachment whose Name is already present is silently skipped, both in the
            // dictionary and in the visible list.
            if (!this._PiecesJointes.ContainsKey(pj.Name))
            {
                _PiecesJointes.Add(pj.Name, pj);
                // The label drops the extension, e.g. "rapport.pdf" shows as "rapport", while the
                // icon is still chosen from ".pdf".
                AttachmentItem li = new AttachmentItem(Path.GetFileNameWithoutExtension(pj.Name), ListePJ.GetIndexForPJ(this, pj.Name), pj);

                listView1.Items.Add(li);
            }
        }

        /// <summary>
        /// Add a range of attachments items
        /// </summary>
        /// <param name="pjs"></param>
        public void AddPiecesJointes(List<MetierMsgAttachement> pjs)
        {
            foreach (MetierMsgAttachement pj in pjs)
            {
                // Each entry goes through AddPieceJointe, so duplicate names inside pjs or against
                // existing entries are skipped the same way.
                this.AddPieceJointe(pj);
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Look for the attachment in database and 
        /// call function Function to get file result 
        /// </summary>
        /// <param name="pj">Piece jointe. Can be Read Only.</param>
        /// <returns>True if file found</returns>
        private bool CheckInDatabase(MetierMsgAttachement pj)
        {
            // Stays false when NoAttachment is not a number, when no row is read, or when no disk
            // source exists.
            bool res = false;
            // From Mailer base
            if (pj.NoAttachment != "")
            {
                long noAttachment;
                if (long.TryParse(pj.NoAttachment, out noAttachment))
                {
                    // Compares the declared block count with the number of stored blocks: with
                    // total_block 4 and ordre values 0 to 3, MAX(ordre)+1 is 4 and the check
                    // passes; with no data rows COALESCE yields 0.
                    StringBuilder SQLstr = new StringBuilder("SELECT pj.total_block, COALESCE(MAX(pjd.ordre) + 1, 0) ");
                    SQLstr.Append("FROM piece_jointe as pj ");
                    SQLstr.Append("LEFT JOIN piece_jointe_data as pjd ON (pj.no_piece_jointe = pjd.no_piece_jointe) ");
                    SQLstr.AppendFormat("WHERE pj.no_piece_jointe = {0} ", noAttachment);
                    SQLstr.Append("GROUP BY pj.no_piece_jointe, pj.total_block");
                    SQLDirectReader sqlRead = new SQLDirectReader(SGBDM.ListeConnexions, SQLstr.ToString());
                    // The handler writes to the captured res, which the method returns after
                    // Execute; a missing row makes Read return false and leaves res false.
                    sqlRead.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                    {
                        if (SqlDataResult.DataReader.Read() && SqlDataResult.DataReader.GetInt32(0) == SqlDataResult.DataReader.GetInt32(1))
                        {
                            res = true;
                        }
                    });
                    sqlRead.Execute(this.FindForm());
                }
            }
            // From disk file
            else if (pj.AttachmentDataSource != null || File.Exists(pj.AttachmentDataSourceFilename))
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Get correct icon index for a filename extension.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>Index de l'icone</returns>
        public static int GetIndexForPJ(IListePJ source, string filename)
        {
            // Only the extension matters and it is lowercased, so "PHOTO.JPG" and "photo.jpeg"
            // both map to the "jpg" icon.
            switch (Path.GetExtension(filename).ToLower())
            {
                case ".html":
                case ".htm":
                case ".php":
                case ".asx":
                    {
                        // Several extensions share one icon id, so they also share one ImageList
                        // slot through _LookOrCreateIndexFor.
                        return source._LookOrCreateIndexFor("html");
                    }
                case ".jpg":
                case ".jpeg":
                    {
                        return source._LookOrCreateIndexFor("jpg");
                    }
                case ".mid":
                    {
                        return source._LookOrCreateIndexFor("mid");
                    }
                case ".mov":
                    {
                        return source._LookOrCreateIndexFor("mov");
                    }
                case ".mp3":
                case ".mpeg3":
                case ".aac":
                    {
                        return source._LookOrCreateIndexFor("mp3");
                    }
                case ".mpg":
                case ".mpeg":
                    {
                        return source._LookOrCreateIndexFor("mpg");
                    }
                case ".ogg":
                    {
                        return source._LookOrCreateIndexFor("ogg");
                    }
                case ".pdf":
                    {
                        return source._LookOrCreateIndexFor("pdf");
                    }
                case ".png":
                    {
                        return source._LookOrCreateIndexFor("png");
                    }
                case ".ppt":
                    {
                        return source._LookOrCreateIndexFor("ppt");
                    }
                case ".psd":
                    {
                        return source._LookOrCreateIndexFor("psd");
                    }
                case ".ps":
                    {
                        return source._LookOrCreateIndexFor("ps");
                    }
                case ".qt":
                    {
                        return source._LookOrCreateIndexFor("qt");
                    }
                case ".rm":
                case ".ra":
                    {
                        return source._LookOrCreateIndexFor("rm");
                    }
                case ".rtf":
                    {
                        return source._LookOrCreateIndexFor("rtf");
                    }
                case ".sdd":
                    {
                        return source._LookOrCreateIndexFor("sdd");
                    }
                case ".sdw":
                    {
                        return source._LookOrCreateIndexFor("sdw");
                    }
                case ".sit":
                    {
                        return source._LookOrCreateIndexFor("sit");
                    }
                case ".sxc":
                    {
                        return source._LookOrCreateIndexFor("sxc");
                    }
                case ".sxi":
                    {
                        return source._LookOrCreateIndexFor("sxi");
                    }
                case ".sxw":
                    {
                        return source._LookOrCreateIndexFor("sxw");
                    }
                case ".tex":
                    {
                        return source._LookOrCreateIndexFor("tex");
                    }
                case ".tgz":
                case ".gz":
                case ".zip":
                case ".tar":
                    {
                        return source._LookOrCreateIndexFor("tgz");
                    }
                case ".tif":
                case ".tiff":
                    {
                        return source._LookOrCreateIndexFor("tif");
                    }
                case ".txt":
                case ".sql":
                case ".text":
                    {
                        return source._LookOrCreateIndexFor("txt");
                    }
                case ".wav":
                case ".wave":
                    {
                        return source._LookOrCreateIndexFor("wav");
                    }
                case ".xls":
                    {
                        return source._LookOrCreateIndexFor("xls");
                    }
                case ".xml":
                case ".xsd":
                    {
                        return source._LookOrCreateIndexFor("xml");
                    }
                default:
                    // Index 0 is the "defaut" icon registered in the constructor; an empty
                    // extension also lands here.
                    return 0;
            }
        }

        /// <summary>
        /// Get existing index for Icone in ImageList or create it.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int _LookOrCreateIndexFor(string id)
        {
            // On a miss the new image is appended, so its index is the count before the add: the
            // first ".pdf" after "defaut" gets index 1, and later PDFs read 1 back from the
            // dictionary.
            if (!_IconIndexes.ContainsKey(id))
            {
                int res = imageList1.Images.Count;
                // The resource name is the id plus "_dist", e.g. "pdf" loads "pdf_dist".
                imageList1.Images.Add(LoadResources.LoadPack.GetImage(id + "_dist"));
                _IconIndexes.Add(id, res);
                return res;
            }
            return _IconIndexes[id];
        }
        #endregion

        #region Methods

        /// <summary>
        /// Downloads the attachment to the given path inside a progress job started against Parent,
        /// then opens the file.
        /// </summary>
        public static void SaveToFile(Form Parent, MetierMsgAttachement PJ, string Filename)
        {
            DesignProgress.Traitment dp = new Traitment(LoadPack.StringFormat("Enregistrement de la pièce jointe «{0}»", PJ.Name));
            dp.TraitmentProc += (Source, Stats) => { piu_Systeme.IMail.MetierMsg.DownloadAttachment(new ContexteFrontEnd(Source), PJ, Filename); };
            dp.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                // The file is opened only when the download finished without an exception.
                if (Error == null)
                {
                    StartFile(Filename);
                }
            };
            dp.BeginExecute(Parent);
        }

        public static void SaveToMyDocument(Form Parent, MetierMsgAttachement PJ)
        {
            // Builds the path in the user's Personal folder from the file-name part of PJ.Name;
            // TrimEnd avoids a doubled separator.
            string destFilename = Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + Path.GetFileName(PJ.Name);
            // Gives a free name when the file already exists, so the save never replaces an
            // earlier copy in that folder.
            destFilename = GetValidWritePath(destFilename);
            DesignProgress.Traitment dp = new Traitment(LoadPack.StringFormat("Enregistrement de la pièce jointe «{0}»", PJ.Name));
            dp.TraitmentProc += (Source, Stats) => { piu_Systeme.IMail.MetierMsg.DownloadAttachment(new ContexteFrontEnd(Source), PJ, destFilename); };
            dp.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                if (Error == null)
                {
                    StartFile(destFilename);
                }
            };
            dp.BeginExecute(Parent);
        }
        #endregion
        #region eventHandler

        /// <summary>
        /// Acts on the first selected item only, even when several are selected.
        /// </summary>
        private void listView1_ItemActivate(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                AttachmentItem attItem = (AttachmentItem)listView1.SelectedItems[0];

                // An empty NoAttachment marks a local attachment, opened straight from its source
                // file when one is named; numbered attachments are downloaded to My Documents and
                // opened from there.
                if (attItem.Attachment.NoAttachment == "")
                {
                    if(attItem.Attachment.AttachmentDataSourceFilename != "")
                    {
                        StartFile(attItem.Attachment.AttachmentDataSourceFilename);
                    }
                }
                else
                {
                    SaveToMyDocument(this.FindForm(), attItem.Attachment);
                }
                // Repaints just that item so its owner-drawn appearance is refreshed after
                // activation.
                listView1.RedrawItems(attItem.Index, attItem.Index, false);
            }
        }

        /// <summary>
        /// Remove attachement from graphical list and attachment list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vMenuItemRemove_Click(object sender, EventArgs e)
        {
            // Items are collected first because removing them from the ListView while enumerating
            // SelectedItems would change the collection being enumerated.
            List<AttachmentItem> itemsToRemove = new List<AttachmentItem>();
            foreach (AttachmentItem attItem in listView1.SelectedItems)
            {
                itemsToRemove.Add(attItem);
                // The dictionary entry is removed by Name, keeping _PiecesJointes in step with the
                // visible items.
                this._PiecesJointes.Remove(attItem.Attachment.Name);
            }
            foreach (AttachmentItem attachmentItem in itemsToRemove)
            {
                listView1.Items.Remove(attachmentItem);
            }
            if (listView1.Items.Count == 0)
			{
                // Hides the whole control once the last attachment is gone.
                Visible = false;
			}
        }

        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selection only in a compose context, matching the Remove menu
            // item that ListePJ_Load hides elsewhere.
            if (this._IMailCompose && e.KeyCode == Keys.Delete)
            {
                this.vMenuItemRemove_Click(null, null);
            }
        }
        #endregion

        #region specific functions
        /// <summary>
        /// Linear scan of the visible items; returns the first item whose NoAttachment equals No,
        /// or null when none matches.
        /// </summary>
        private AttachmentItem GetItemForNo(string No)
        {
            foreach (AttachmentItem li in this.listView1.Items)
            {
                if (li.Attachment.NoAttachment == No)
                {
                    return li;
                }
            }
            return null;
        }

        /// <summary>
        /// A ProcessStartInfo holding only a path asks the shell to open the file with its
        /// associated program on .NET Framework.
        /// </summary>
        public static void StartFile(string FilePath)
        {
            Process.Start(new ProcessStartInfo(FilePath));
        }

        /// <summary>
        /// Appends a counter before the extension until the path is free, e.g. "C:\Docs\a.txt"
        /// becomes "a(1).txt", then "a(2).txt"; the base is always rebuilt from ChosenPath, so
        /// suffixes never pile up.
        /// </summary>
        public static string GetValidWritePath(string ChosenPath)
		{
            string res = ChosenPath;
            int i = 1;
            while (File.Exists(res))
            {
                // The separator is a literal backslash, unlike the Path.DirectorySeparatorChar
                // used elsewhere in this class.
                res = Path.GetDirectoryName(ChosenPath) + "\\" + Path.GetFileNameWithoutExtension(ChosenPath) + "(" + (i++) + ")" + Path.GetExtension(ChosenPath);
            }
            return res;
        }


        private void menuItemSaveAs_Click(object sender, EventArgs e)
        {
            List<AttachmentItem> itemsToSave = new List<AttachmentItem>();
            // One selected item asks for a full file name with an overwrite prompt; several items
            // ask only for a folder and reuse each attachment's own file name.
            if (listView1.SelectedItems.Count > 0)
			{
                if (listView1.SelectedItems.Count == 1)
				{
                    AttachmentItem li = (AttachmentItem)listView1.SelectedItems[0];
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.RestoreDirectory = true;
                    sfd.CheckPathExists = true;
                    sfd.OverwritePrompt = true;
                    sfd.Title = LoadPack.Translate("Enregistrer sous...");
                    sfd.FileName = Path.GetFileName(li.Attachment.Name);

                    if (sfd.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        // ChosenPath is stored on the item so the background job below knows where
                        // to write it.
                        li.ChosenPath = sfd.FileName;
                        itemsToSave.Add(li);
                    }
                    sfd.Dispose();
                }
				else
				{
                    FolderBrowserDialog fbd = new FolderBrowserDialog();
                    fbd.RootFolder = Environment.SpecialFolder.Desktop;
                    if (fbd.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        foreach(AttachmentItem li in listView1.SelectedItems)
						{
                            li.ChosenPath = fbd.SelectedPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + Path.GetFileName(li.Attachment.Name);
                            itemsToSave.Add(li);
                        }
                    }
                    fbd.Dispose();
                }
            }
            // When nothing was selected or a dialog was cancelled, itemsToSave is empty and the
            // job runs with no steps.
            Traitment dp = new Traitment(LoadPack.Translate("Enregistrement des pièces jointes."));
            foreach (AttachmentItem item in itemsToSave)
			{
                // One progress step per item, added in the same order as the loop below so
                // ChangeToStep(ite) points at the matching step.
                dp.Stats.AddStep(new ProgressStep(item.Attachment.Name, "", false));
			}
            dp.TraitmentProc += (Source, Stats) => {
                int ite = 0;
                foreach (AttachmentItem item in itemsToSave)
                {
                    // Marks step ite as current before its download, and CurrentNbMade is raised
                    // after it, so progress advances one item at a time.
                    Source.Stats.ChangeToStep(ite, 1);
                    piu_Systeme.IMail.MetierMsg.DownloadAttachment(new ContexteFrontEnd(Source), item.Attachment, item.ChosenPath);
                    ite++;
                    Source.Stats.CurrentNbMade++;
                }
            };
            dp.BeginExecute(this.FindForm());
        }
        #endregion

        private void listView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.PrepareDrag();
        }

        private void listView1_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }

        private void listView1_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag entering the list is reported as a copy, whatever data it carries.
            e.Effect = DragDropEffects.Copy;
        }
        /// <summary>
        /// Per-file description handed to CustomDataObject when attachments are dragged out of the
        /// list.
        /// </summary>
        public struct SelectedItem
        {
            public string FileName;
            public DateTime WriteTime;
            public long FileSize;
            public MetierMsgAttachement Attachment;
        }

        private void PrepareDrag()
        {
            // The array is sized from the selection count and filled in selection order through
            // index.
            SelectedItem[] selectedItems = new SelectedItem[listView1.SelectedItems.Count];
            int index = 0;
            foreach (AttachmentItem li in listView1.SelectedItems)
            {
                SelectedItem selectedItem = new SelectedItem();
                selectedItem.FileName = li.Attachment.Name;
                // The write time is the moment the drag starts, not a date taken from the
                // attachment.
                selectedItem.WriteTime = DateTime.Now;
                selectedItem.FileSize = li.Attachment.Size;
                selectedItem.Attachment = li.Attachment;
                selectedItems[index++] = selectedItem;
            }

            CustomDataObject selectedFileDataObject = new CustomDataObject(selectedItems);
            // The formats are registered with null values; what is supplied for them during the
            // drop is up to CustomDataObject, which holds the selected items.
            selectedFileDataObject.SetData(NativeMethods.CFSTR_FILEDESCRIPTORW, null);
            selectedFileDataObject.SetData(NativeMethods.CFSTR_FILECONTENTS, null);
            selectedFileDataObject.SetData(NativeMethods.CFSTR_PERFORMEDDROPEFFECT, null);
            // Starts the drag and blocks until the drop finishes or is cancelled.
            DoDragDrop(selectedFileDataObject, DragDropEffects.All);
        }

        private void listView1_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            AttachmentItem li = (AttachmentItem)e.Item;
            // Centres the icon horizontally, 5 pixels below the top: for bounds at X 0 and width
            // 100, the 48-pixel icon starts at X 26.
            Point ImageLocation = new Point(e.Bounds.X + (e.Bounds.Width / 2) - (this._ImgSize.Width / 2), e.Bounds.Y + 5);
            Point TextLocation = new Point(ImageLocation.X + this._ImgSize.Width, ImageLocation.Y + 5);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The background is painted only while the list is enabled.
            if (listView1.Enabled)
            {
                e.DrawBackground();
            }

            e.Graphics.DrawImageUnscaled(imageList1.Images[li.ImageIndex], ImageLocation);
            using (SolidBrush textBrush = new SolidBrush(li.ForeColor))
                e.Graphics.DrawString(li.Txt, li.Font, textBrush, new Rectangle(e.Bounds.X + 5, ImageLocation.Y + _ImgSize.Height, e.Bounds.Width - 10, 16), this._TextFormater);

            if (e.Item.Selected)
            {
                // The focus frame is drawn first, then the translucent blue fill on top of the
                // whole item.
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, Color.White, Color.Black);
                e.Graphics.FillRectangle(this._SelectionBrush, e.Bounds);
            }
        }

        private void ListePJ_Load(object sender, EventArgs e)
        {
            // Runs once the control is loaded and has a parent; outside an IMailCompose the Remove
            // command is hidden and the Delete key stays inactive.
            if (!(Parent is IMailCompose))
            {
                vMenuItemRemove.Visible = false;
            }
            else
            {
                this._IMailCompose = true;
            }
        }
    }
}
