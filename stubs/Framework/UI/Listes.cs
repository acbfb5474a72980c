// Stand-in for the maker's list controls (Listes, Browse): a BListView shows its lines (BListViewItem, one
// BListViewModule per column: the data to show and the index of its style in StyleCase) through a standard
// ListView in Details view; BrowseMem<T> fills one line per item, Browse one line per row of its SQL query.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RepCommon;

namespace Listes
{
    public interface IControlSaisie
    {
        bool Controle(string Texte, out object Valeur);
    }

    public class BStyle : Component
    {
        public BStyle() { }
        public BStyle(BListView Liste) { }
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Empty;
        public Color CadreColor { get; set; }
        public Color SelectBackColor { get; set; }
        public Color SelectForeColor { get; set; }
        public Font Font { get; set; }
        public Font SelectFont { get; set; }
        public bool FixFont { get; set; }
        public bool EcritureStyleDefaut { get; set; }
        public string IconPackImg { get; set; }
        public int IconSize { get; set; }
        public ContentAlignment ImageAlign { get; set; }
    }

    public enum ColumnCasing { DESTINATAIRE, ICONE, DATEHEURE }

    public class BColumnHeader : ColumnHeader
    {
        int _PosIndex = -1;
        public ProcedureFormatage.PTransform procStyle { get; set; }
        public bool ColonneEdit { get; set; }
        public string Format { get; set; } = "N2";
        public int PosIndex { get { return _PosIndex < 0 ? Index : _PosIndex; } set { _PosIndex = value; } }
        public new BListView ListView { get; set; }
        public Font ColFont { get; set; }
        public Color ColForeColor { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Font SFont { get; set; }
        public string IconPackImg { get; set; }
        public Rectangle MargeColumn { get; set; }

        internal virtual string Texte(object Donnee, BStyle Style)
        {
            var donnees = Donnee as object[] ?? new[] { Donnee };
            if (donnees.Length == 0 || donnees[0] == null)
                return "";
            if (procStyle != null)
                return procStyle(null, null, donnees);
            var d = donnees[0];
            if (d is decimal || d is int || d is double)
                return (Convert.ToDecimal(d).ToString(Format) + " " + (donnees.Length > 1 ? donnees[1] : "")).Trim();
            return Convert.ToString(d);
        }
    }

    public class BListViewModule
    {
        public BListViewModule() { }
        public BListViewModule(object Donnee, int Apparence = -1)
        {
            donnee = Donnee;
            this.Apparence = Apparence;
        }
        public object donnee;
        public int Apparence = -1;
    }

    public class BListViewItem
    {
        public BListViewItem() : this(0) { }
        public BListViewItem(int NbColonnes)
        {
            data = Enumerable.Range(0, NbColonnes).Select(i => new BListViewModule()).ToArray();
        }
        public BListViewItem(params BListViewModule[] Modules)
        {
            data = Modules;
        }
        public BListViewModule[] data;
        public object Tag;
        internal object[] Supplements;
    }

    public class BListViewItemCollection : List<BListViewItem> { }

    public class BStyleCollection : List<BStyle>
    {
        // Ajoute le style et rend son indice
        public new int Add(BStyle Style)
        {
            base.Add(Style);
            return Count - 1;
        }
    }

    public class EventBrowseArgs : EventArgs
    {
        public EventBrowseArgs(BListViewItemCollection Items) { this.Items = Items; }
        public BListViewItemCollection Items { get; }
    }

    public delegate void EventBrowse(object sender, EventBrowseArgs e);

    public class BListView : ListView
    {
        public delegate void PSelectedIndexChanged(object sender, EventArgs e);

        TextBox _Editeur;
        bool _Affichage;

        public BListView()
        {
            View = View.Details;
            FullRowSelect = true;
            GridLines = true;
            HideSelection = false;
            MultiSelect = false;
            base.SelectedIndexChanged += (s, e) =>
            {
                if (_Affichage || !SelectValide())
                    return;
                SelectedIndexChanged?.Invoke(this, e);
                // La ligne choisie est redessinée avec le style que la fenêtre vient de lui donner
                Styler(base.Items[Selected]);
            };
            DoubleClick += (s, e) => Editer();
        }

        public new event PSelectedIndexChanged SelectedIndexChanged;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new BListViewItemCollection Items { get; } = new BListViewItemCollection();
        [Browsable(false)]
        public BStyleCollection StyleCase { get; } = new BStyleCollection();
        [Browsable(false)]
        public List<IControlSaisie> ControlSaisies { get; } = new List<IControlSaisie>();

        public Color BackColor_ligne1 { get; set; } = Color.White;
        public Color BackColor_ligne2 { get; set; } = Color.WhiteSmoke;
        public Color ForeColor_ligne1 { get; set; }
        public Color ForeColor_ligne2 { get; set; }
        public Color ColorDisable { get; set; }
        public Color ColorFondTotal { get; set; }
        public Color ColorGrille { get; set; }
        public Color ColorPreSelectFond { get; set; }
        public Color ColorSelectContour { get; set; }
        public Color ColorSelectFond { get; set; }
        public Color ColorTotal { get; set; }
        public bool ColumnMove { get; set; }
        public bool FenetrePop { get; set; }
        public bool Metro { get; set; }
        public int TailleHeader { get; set; }
        public int Tailleligne { get; set; }
        public int TailleSupHeader { get; set; }
        public BColumnHeader TreeColumn { get; set; }
        public bool HeaderVisible { get { return HeaderStyle != ColumnHeaderStyle.None; } set { HeaderStyle = value ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.None; } }

        public int GetMaxcolonne() { return Columns.Count; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Selected
        {
            get { return base.SelectedIndices.Count > 0 ? base.SelectedIndices[0] : -1; }
            set
            {
                base.SelectedIndices.Clear();
                if (value >= 0 && value < base.Items.Count)
                    base.Items[value].Selected = true;
            }
        }

        public BListViewItem SelectedItem { get { return SelectValide() ? Items[Selected] : null; } }
        public bool SelectValide() { return Selected >= 0 && Selected < Items.Count; }
        public IEnumerable<BListViewItem> GetMultiSelect() { return base.SelectedIndices.Cast<int>().Select(i => Items[i]).ToList(); }

        public new void EndUpdate()
        {
            Afficher();
            base.EndUpdate();
        }

        // Montre les lignes du modèle, en gardant la sélection
        protected void Afficher()
        {
            var selection = base.SelectedIndices.Cast<int>().ToList();
            _Affichage = true;
            try
            {
                base.BeginUpdate();
                base.Items.Clear();
                for (int l = 0; l < Items.Count; l++)
                {
                    var ligne = Items[l];
                    var item = new ListViewItem { Tag = ligne, UseItemStyleForSubItems = false };
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        var sub = i == 0 ? item.SubItems[0] : item.SubItems.Add("");
                        sub.Text = ((BColumnHeader)Columns[i]).Texte(Module(ligne, i).donnee, Style(Module(ligne, i)));
                    }
                    base.Items.Add(item);
                    Styler(item);
                }
                foreach (var i in selection.Where(i => i < base.Items.Count))
                    base.Items[i].Selected = true;
            }
            finally
            {
                base.EndUpdate();
                _Affichage = false;
            }
        }

        static BListViewModule Module(BListViewItem Ligne, int Colonne)
        {
            return Colonne < Ligne.data.Length ? Ligne.data[Colonne] : new BListViewModule();
        }

        BStyle Style(BListViewModule Module)
        {
            return Module.Apparence >= 0 && Module.Apparence < StyleCase.Count ? StyleCase[Module.Apparence] : null;
        }

        // Les couleurs et la police de chaque cellule, prises dans le style de son module ; Mono dessine la
        // première cellule avec la police de la ligne
        void Styler(ListViewItem Item)
        {
            var fond = Item.Index % 2 == 1 ? BackColor_ligne2 : BackColor_ligne1;
            for (int i = 0; i < Item.SubItems.Count; i++)
            {
                var style = Style(Module((BListViewItem)Item.Tag, i));
                Item.SubItems[i].ForeColor = style?.ForeColor ?? ForeColor;
                Item.SubItems[i].BackColor = style == null || style.BackColor.IsEmpty ? fond : style.BackColor;
                Item.SubItems[i].Font = style?.Font ?? Font;
            }
            Item.Font = Item.SubItems[0].Font;
        }

        public void RefreshColumns()
        {
            foreach (BColumnHeader c in Columns.Cast<BColumnHeader>().OrderBy(c => c.PosIndex).ToList())
                c.DisplayIndex = Math.Min(c.PosIndex, Columns.Count - 1);
        }

        public virtual void OrderList() { }

        public void ForceAlternateBackColor()
        {
            Afficher();
        }

        // Saisie dans la cellule sous la souris, pour une colonne modifiable
        void Editer()
        {
            var hit = HitTest(PointToClient(Cursor.Position));
            if (hit.Item == null || hit.SubItem == null)
                return;
            var colonne = (BColumnHeader)Columns[hit.Item.SubItems.IndexOf(hit.SubItem)];
            if (!colonne.ColonneEdit)
                return;
            AnnuleSaisie();
            var ligne = (BListViewItem)hit.Item.Tag;
            _Editeur = new TextBox { Bounds = hit.SubItem.Bounds, Text = hit.SubItem.Text };
            _Editeur.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    var texte = _Editeur.Text;
                    AnnuleSaisie();
                    Saisir(ligne, colonne, texte);
                }
                else if (e.KeyCode == Keys.Escape)
                    AnnuleSaisie();
            };
            Controls.Add(_Editeur);
            _Editeur.Focus();
        }

        public void AnnuleSaisie()
        {
            if (_Editeur == null)
                return;
            Controls.Remove(_Editeur);
            _Editeur.Dispose();
            _Editeur = null;
        }

        // Valeur saisie dans une cellule : contrôlée puis passée à la ligne
        public void Saisir(BListViewItem Ligne, BColumnHeader Colonne, string Texte)
        {
            if (!Colonne.ColonneEdit)
                return;
            object valeur = Texte;
            foreach (var controle in ControlSaisies)
                if (!controle.Controle(Texte, out valeur))
                    return;
            Modifier(Ligne, Colonne, valeur);
        }

        protected virtual void Modifier(BListViewItem Ligne, BColumnHeader Colonne, object Valeur) { }
    }

    // Liste en mémoire : une ligne par élément, remplie par AppelLigneParLigneArbre
    public class BrowseMem<T> : BListView
    {
        public delegate void LigneEventHandler(BrowseMem<T> BrowseMem, List<T> Liste, T Element, BListViewItem Ligne, BListViewItemCollection ItemsTrie);

        List<T> _Liste = new List<T>();

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Action<List<T>> Action { get; set; }
        public event LigneEventHandler AppelLigneParLigneArbre;

        protected void Remplir(List<T> Liste)
        {
            _Liste = Liste;
            Action?.Invoke(Liste);
            Items.Clear();
            foreach (var element in Liste)
            {
                var ligne = new BListViewItem(GetMaxcolonne()) { Tag = element };
                Items.Add(ligne);
                AppelLigneParLigneArbre?.Invoke(this, Liste, element, ligne, Items);
            }
            Afficher();
        }

        public override void OrderList()
        {
            Remplir(_Liste);
        }

        protected override void Modifier(BListViewItem Ligne, BColumnHeader Colonne, object Valeur)
        {
            if (Ligne.Tag is T element)
            {
                Modifier(element, Colonne, Valeur);
                Remplir(_Liste);
            }
        }

        protected virtual void Modifier(T Element, BColumnHeader Colonne, object Valeur) { }
    }
}

namespace Listes.DragDroppers
{
    // Glisser des lignes d'une liste sur une ligne d'une autre
    public class ListDragDropper2 : Component
    {
        public class ListDragDropDoneEventArgs : EventArgs
        {
            public IEnumerable<BListViewItem> DroppedItems { get; internal set; }
            public BListViewItem DroppedOnItem { get; internal set; }
        }
        public delegate void ListDragDropDoneEventHandler(ListDragDropper2 SourceMsg, ListDragDropDoneEventArgs Args);

        BListView _ListFrom, _ListTo;
        List<BListViewItem> _SelectionPressee = new List<BListViewItem>();
        public event ListDragDropDoneEventHandler ListDragDropDone;

        // Glisser une ligne de la sélection emporte toute la sélection, comme sous Windows : Mono la réduit
        // à la ligne pressée avant que le glissement commence, elle est donc prise quand la ligne est pressée
        public BListView ListFrom
        {
            get { return _ListFrom; }
            set
            {
                _ListFrom = value;
                value.MouseDown += (s, e) => _SelectionPressee = value.GetMultiSelect().ToList();
                value.ItemDrag += (s, e) => value.DoDragDrop(_SelectionPressee.Contains((BListViewItem)((ListViewItem)e.Item).Tag) ? _SelectionPressee : value.GetMultiSelect(), DragDropEffects.Move);
            }
        }

        public BListView ListTo
        {
            get { return _ListTo; }
            set
            {
                _ListTo = value;
                value.AllowDrop = true;
                value.DragOver += (s, e) => e.Effect = DragDropEffects.Move;
                value.DragDrop += (s, e) =>
                {
                    var item = value.GetItemAt(value.PointToClient(new Point(e.X, e.Y)).X, value.PointToClient(new Point(e.X, e.Y)).Y);
                    if (item != null)
                        Deposer((IEnumerable<BListViewItem>)e.Data.GetData(typeof(List<BListViewItem>)), (BListViewItem)item.Tag);
                };
            }
        }

        public void Deposer(IEnumerable<BListViewItem> Lignes, BListViewItem Sur)
        {
            ListDragDropDone?.Invoke(this, new ListDragDropDoneEventArgs { DroppedItems = Lignes, DroppedOnItem = Sur });
        }
    }
}

namespace Browse
{
    public enum FormatHeaderType { Total }

    public static class AutoFormat
    {
        // Format d'un total : montant à deux décimales
        public static void ForceFormat(Listes.BColumnHeader Colonne, FormatHeaderType Type, string Format)
        {
            Colonne.Format = Format == "" ? "N2" : Format;
        }
    }
}

namespace TemplateObjet.ParamsControl
{
    public interface IParamsValues { }
    public interface IDonneeTransform { }
}

namespace RepCommon
{
    public static class ProcedureFormatage
    {
        public delegate string PTransform(TemplateObjet.ParamsControl.IParamsValues UserParams, TemplateObjet.ParamsControl.IDonneeTransform IDonneeTransform, params object[] Reader);

        // Jour de la semaine de la date lue
        public static string PJourSemaine(TemplateObjet.ParamsControl.IParamsValues UserParams, TemplateObjet.ParamsControl.IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            return System.Globalization.CultureInfo.GetCultureInfo("fr-FR").DateTimeFormat.GetDayName(((DateTime)Reader[0]).DayOfWeek);
        }
    }
}
