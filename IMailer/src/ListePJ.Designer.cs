namespace IMailer
{
    partial class ListePJ
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listView1 = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.vContextMenu1 = new VegaControl.VContextMenu();
            this.menuItemSaveAs = new VegaControl.VMenuItem();
            this.vMenuItemRemove = new VegaControl.VMenuItem();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.AllowDrop = true;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.LargeImageList = this.imageList1;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(557, 63);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.ItemActivate += new System.EventHandler(this.listView1_ItemActivate);
            this.listView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            this.listView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView1_ItemDrag);
            this.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listView1_QueryContinueDrag);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(48, 52);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // vContextMenu1
            // 
            this.vContextMenu1.ColorBar = System.Drawing.SystemColors.Highlight;
            this.vContextMenu1.IconMenu = null;
            this.vContextMenu1.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.menuItemSaveAs,
            this.vMenuItemRemove});
            // 
            // menuItemSaveAs
            // 
            this.menuItemSaveAs.Image = null;
            this.menuItemSaveAs.ImageFromIconPack = null;
            this.menuItemSaveAs.Index = 0;
            this.menuItemSaveAs.OwnerDraw = true;
            this.menuItemSaveAs.Text = "Enregistrer sous...";
            this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
            // 
            // vMenuItemRemove
            // 
            this.vMenuItemRemove.Image = null;
            this.vMenuItemRemove.ImageFromIconPack = null;
            this.vMenuItemRemove.Index = 1;
            this.vMenuItemRemove.OwnerDraw = true;
            this.vMenuItemRemove.Text = "Supprimer";
            this.vMenuItemRemove.Click += new System.EventHandler(this.vMenuItemRemove_Click);
            // 
            // ListePJ
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Name = "ListePJ";
            this.Size = new System.Drawing.Size(557, 63);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ImageList imageList1;
        private VegaControl.VContextMenu vContextMenu1;
        private VegaControl.VMenuItem vMenuItemRemove;
        private VegaControl.VMenuItem menuItemSaveAs;
    }
}
