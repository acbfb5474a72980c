// Stand-in for the maker's list controls (Listes, Browse): a BListView is a standard ListView in Details view whose
// lines (BListViewItem) hold, per column, the data to show and a style; BrowseMem<T> fills one line per item.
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
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.White;
        public Font Font { get; set; }
    }

    public class BColumnHeader : ColumnHeader
    {
        int _PosIndex = -1;
        public ProcedureFormatage.PTransform procStyle { get; set; }
        public bool ColonneEdit { get; set; }
        public string Format { get; set; } = "N2";
        public int PosIndex { get { return _PosIndex < 0 ? Index : _PosIndex; } set { _PosIndex = value; } }

        internal string Texte(object[] Donnee)
        {
            if (Donnee == null || Donnee.Length == 0)
                return "";
            if (procStyle != null)
                return procStyle(null, null, Donnee);
            var d = Donnee[0];
            if (d is decimal || d is int || d is double)
                return (Convert.ToDecimal(d).ToString(Format) + " " + (Donnee.Length > 1 ? Donnee[1] : "")).Trim();
            return Convert.ToString(d);
        }
    }

    public class BListViewCell
    {
        public object[] donnee;
        public int Apparence;
    }

    public class BListViewItem
    {
        public BListViewItem(int NbColonnes)
        {
            data = Enumerable.Range(0, NbColonnes).Select(i => new BListViewCell()).ToArray();
        }
        public BListViewCell[] data;
        public object Tag;
    }

    public class BListViewItemCollection : List<BListViewItem> { }

    public class BListView : ListView
    {
        TextBox _Editeur;

        public BListView()
        {
            View = View.Details;
            FullRowSelect = true;
            GridLines = true;
            DoubleClick += (s, e) => Editer();
        }

        [Browsable(false)]
        public Dictionary<int, BStyle> Styles { get; } = new Dictionary<int, BStyle>();
        [Browsable(false)]
        public List<IControlSaisie> ControlSaisies { get; } = new List<IControlSaisie>();

        public int GetMaxcolonne() { return Columns.Count; }

        protected void Afficher(BListViewItemCollection Lignes)
        {
            BeginUpdate();
            try
            {
                Items.Clear();
                foreach (var ligne in Lignes)
                {
                    var item = new ListViewItem { Tag = ligne, UseItemStyleForSubItems = false };
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        var sub = i == 0 ? item.SubItems[0] : item.SubItems.Add("");
                        sub.Text = ((BColumnHeader)Columns[i]).Texte(ligne.data[i].donnee);
                        if (Styles.TryGetValue(ligne.data[i].Apparence, out var style))
                        {
                            sub.ForeColor = style.ForeColor;
                            sub.BackColor = style.BackColor;
                            if (style.Font != null)
                                sub.Font = style.Font;
                        }
                    }
                    Items.Add(item);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        public void RefreshColumns()
        {
            foreach (BColumnHeader c in Columns.Cast<BColumnHeader>().OrderBy(c => c.PosIndex).ToList())
                c.DisplayIndex = Math.Min(c.PosIndex, Columns.Count - 1);
        }

        public virtual void OrderList() { }

        public void ForceAlternateBackColor()
        {
            for (int i = 0; i < Items.Count; i++)
                foreach (ListViewItem.ListViewSubItem sub in Items[i].SubItems)
                    if (sub.BackColor == BackColor || sub.BackColor == Color.WhiteSmoke)
                        sub.BackColor = i % 2 == 1 ? Color.WhiteSmoke : BackColor;
        }

        // Saisie dans la cellule sous la souris, pour une colonne modifiable
        void Editer()
        {
            var point = PointToClient(Cursor.Position);
            var hit = HitTest(point);
            if (hit.Item == null || hit.SubItem == null)
                return;
            var colonne = (BColumnHeader)Columns[hit.Item.SubItems.IndexOf(hit.SubItem)];
            if (!colonne.ColonneEdit)
                return;
            AnnuleSaisie();
            var item = hit.Item;
            _Editeur = new TextBox { Bounds = hit.SubItem.Bounds, Text = hit.SubItem.Text };
            _Editeur.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    var texte = _Editeur.Text;
                    AnnuleSaisie();
                    Saisir(item, colonne, texte);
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
        public void Saisir(ListViewItem Item, BColumnHeader Colonne, string Texte)
        {
            if (!Colonne.ColonneEdit)
                return;
            object valeur = Texte;
            foreach (var controle in ControlSaisies)
                if (!controle.Controle(Texte, out valeur))
                    return;
            Modifier((BListViewItem)Item.Tag, Colonne, valeur);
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
            var lignes = new BListViewItemCollection();
            foreach (var element in Liste)
            {
                var ligne = new BListViewItem(GetMaxcolonne()) { Tag = element };
                lignes.Add(ligne);
                AppelLigneParLigneArbre?.Invoke(this, Liste, element, ligne, lignes);
            }
            Afficher(lignes);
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
