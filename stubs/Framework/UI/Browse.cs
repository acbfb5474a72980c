// Stand-ins for the maker's SQL lists and searches (Browse, LienSGBDM.UIs.SqlSearcher) and the recipients box of the
// mail (AvControl.IMailDestinataires): their queries really run on PostgreSQL.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DesignProgress;
using Listes;
using RepGestionBase;
using RepGestionSQL;
using RepGestionSQL.SQLType;
using TemplateObjet;

namespace Browse
{
    public delegate void PAppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items);

    // Colonne d'une liste SQL : ChampSQL est une expression (sa valeur est la donnée de la cellule),
    // ou plusieurs séparées par des virgules (la donnée est alors le tableau de leurs valeurs)
    public class BrowseColumnHeader : BColumnHeader
    {
        public bool AutoGt { get; set; }
        public string ChampSQL { get; set; } = "''";
        public ColumnCasing FormatChamp { get; set; } = ColumnCasing.DESTINATAIRE;
        public bool NonVisible { get; set; }
        public string InfoToolTip { get; set; }

        internal List<string> Expressions()
        {
            var liste = new List<string>();
            int niveau = 0, debut = 0;
            bool chaine = false;
            for (int i = 0; i < ChampSQL.Length; i++)
            {
                if (ChampSQL[i] == '\'') chaine = !chaine;
                else if (chaine) continue;
                else if (ChampSQL[i] == '(') niveau++;
                else if (ChampSQL[i] == ')') niveau--;
                else if (ChampSQL[i] == ',' && niveau == 0)
                {
                    liste.Add(ChampSQL.Substring(debut, i - debut));
                    debut = i + 1;
                }
            }
            liste.Add(ChampSQL.Substring(debut));
            return liste;
        }

        internal override string Texte(object Donnee, BStyle Style)
        {
            var donnees = Donnee as object[] ?? new[] { Donnee };
            switch (FormatChamp)
            {
                case ColumnCasing.ICONE:
                    return Style?.IconPackImg ?? "";
                case ColumnCasing.DATEHEURE:
                    return donnees[0] is DateTime date ? date.ToString("g") : "";
                default:
                    return Convert.ToString(donnees[0]);
            }
        }
    }

    // Liste d'une requête : une ligne par rangée, le champ de référence dans Tag
    public class Browse : BListView
    {
        public bool ActiveLecture { get; set; }
        public Button BClone { get; set; }
        public Button BCreer { get; set; }
        public Button BLien { get; set; }
        public Button BModifier { get; set; }
        public Button BSelect { get; set; }
        public Button BSupprimer { get; set; }
        public string GuidBrowse { get; set; }
        public object LinkedTabForms { get; set; }
        public int SelectNiveauTree { get; set; }
        public string SQLLien { get; set; }
        public bool SupportLocalization { get; set; }
        public string TypeFormSaisie { get; set; }
        public string SqlAddColSelect { get; set; } = "";
        public string SqlAddTable { get; set; } = "";
        public string SqlAddWhere { get; set; } = "true";
        public string SqlChampDeReference { get; set; } = "";

        public event PAppelTraitement AppelTraitement;
        public event EventBrowse ApresConstructionListe;

        public object GetChampDeReference(BListViewItem Item) { return Item.Tag; }
        public object GetChampDeReference(int Index) { return Items[Index].Tag; }
        public object GetCustomData(BListViewItem Item, int Index) { return Item.Supplements[Index]; }

        public void GeneListe()
        {
            var colonnes = Columns.Cast<BrowseColumnHeader>().Select(c => c.Expressions()).ToList();
            var supplements = SqlAddColSelect == "" ? new string[0] : SqlAddColSelect.Split(',');
            var champs = colonnes.SelectMany(c => c).Concat(new[] { SqlChampDeReference }).Concat(supplements);
            string sql = $"SELECT {string.Join(", ", champs)} FROM {SqlAddTable} WHERE {SqlAddWhere} ORDER BY {SqlChampDeReference} DESC";

            Selected = -1;
            Items.Clear();
            using (var cmd = new ContexteMetier().Command(sql))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                {
                    int i = 0;
                    object Lire() { var v = reader.GetValue(i++); return v is DBNull ? null : v; }
                    var ligne = new BListViewItem(colonnes.Select(c => new BListViewModule(c.Count == 1 ? Lire() : c.Select(e => Lire()).ToArray())).ToArray());
                    ligne.Tag = Lire();
                    ligne.Supplements = supplements.Select(s => Lire()).ToArray();
                    Items.Add(ligne);
                }

            var traitment = new Traitment();
            BListViewItem selection = null;
            AppelTraitement?.Invoke(traitment, traitment.Stats, ref selection, Items);
            ApresConstructionListe?.Invoke(this, new EventBrowseArgs(Items));
            Afficher();
        }
    }
}

namespace RepGestionSQL.SQLType
{
    public enum TableType { CLIENT, PROFIL, FOURNISSEUR }
}

namespace RepGestionSQL
{
    public class SQLSelectQuery
    {
        readonly List<string> _Champs = new List<string>();
        public SQLSelectQuery(TableType Table) { }
        public string FromClause { get; set; }
        public void AddSelectField(string Champ) { _Champs.Add(Champ); }
        public List<string> GetSelectFieldsCopy() { return new List<string>(_Champs); }

        internal string Sql(string Where, int Limite)
        {
            return $"SELECT {string.Join(", ", _Champs)} FROM {FromClause} WHERE {Where} LIMIT {Limite}";
        }
    }
}

namespace LienSGBDM.UIs
{
    // Recherche : chaque mot tapé doit se trouver dans l'un des champs de recherche d'une requête ;
    // les réponses sont montrées en HTML
    public abstract class SqlSearcher : UserControl
    {
        readonly TextBox _Recherche = new TextBox { Dock = DockStyle.Top };
        readonly VegaControl.VWebBrowser _Resultat = new VegaControl.VWebBrowser { Dock = DockStyle.Fill };

        protected SqlSearcher()
        {
            Controls.Add(_Resultat);
            Controls.Add(_Recherche);
            _Recherche.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Rechercher(); };
        }

        public int NbMaxAnswer { get; set; } = 100;

        protected abstract SQLSelectQuery[] GetSqlQueries();
        protected abstract string[] GetSqlSearchFields(SQLSelectQuery Query);
        protected abstract void FormatAnswer(StringBuilder HTMLOut, Dictionary<string, bool> SearchedWords, IDataReader Result);

        protected virtual void GetCSS(StringBuilder HTMLOut)
        {
            HTMLOut.AppendLine("body { font-family: sans-serif; font-size: small; }");
            HTMLOut.AppendLine(".hl { background-color: yellow; }");
        }

        // Le texte, avec les mots cherchés marqués, tous en une passe sur le texte (les plus longs d'abord)
        protected string HighLight(Dictionary<string, bool> SearchedWords, string Texte)
        {
            var mots = "(" + string.Join("|", SearchedWords.Keys.OrderByDescending(m => m.Length).Select(System.Text.RegularExpressions.Regex.Escape)) + ")";
            var morceaux = System.Text.RegularExpressions.Regex.Split(Texte ?? "", mots, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return string.Concat(morceaux.Select((m, i) => i % 2 == 1 ? "<span class=\"hl\">" + System.Net.WebUtility.HtmlEncode(m) + "</span>" : System.Net.WebUtility.HtmlEncode(m)));
        }

        void Rechercher()
        {
            var mots = _Recherche.Text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToDictionary(m => m, m => true);
            var reponses = new StringBuilder();
            int nombre = 0;
            if (mots.Count > 0)
                foreach (var requete in GetSqlQueries())
                {
                    var champs = GetSqlSearchFields(requete);
                    var where = string.Join(" AND ", mots.Keys.Select(m => "(" + string.Join(" OR ", champs.Select(c => $"COALESCE(({c})::text, '') ILIKE '%{m.Replace("'", "''").Replace("%", "\\%").Replace("_", "\\_")}%'")) + ")"));
                    var table = new DataTable();
                    using (var cmd = new ContexteMetier().Command(requete.Sql(where, NbMaxAnswer - nombre)))
                    using (var reader = cmd.ExecuteReader())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                            table.Columns.Add("c" + i, typeof(string));
                        while (reader.Read())
                            table.Rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i))).ToArray());
                    }
                    using (var lignes = table.CreateDataReader())
                        while (lignes.Read())
                        {
                            reponses.AppendLine("<li>");
                            FormatAnswer(reponses, mots, lignes);
                            reponses.AppendLine("</li>");
                            nombre++;
                        }
                }

            if (nombre == 0)
            {
                _Resultat.DocumentText = "";
                return;
            }
            var html = new StringBuilder("<html><head><style>");
            GetCSS(html);
            html.Append("</style></head><body><ul>").Append(reponses).Append("</ul></body></html>");
            _Resultat.DocumentText = html.ToString();
        }
    }
}

namespace AvControl
{
    // Les destinataires d'un message : noms de profils (ou de listes de diffusion) séparés par des ';'
    public class IMailDestinataires : UserControl
    {
        readonly TextBox _Destinataires = new TextBox { Dock = DockStyle.Fill };

        public IMailDestinataires()
        {
            Controls.Add(_Destinataires);
        }

        public void InitForUMessage(Form Owner, RepGestionBase.Utilitaire.IMessage.UMessageSanitizer Sanitizer, RepGestionBase.Utilitaire.IMessage.UMessageModele Modele)
        {
            _Destinataires.Text = string.Join("; ", Modele.Recipients);
        }

        public string GetDestinatairesList()
        {
            return string.Join(";", _Destinataires.Text.Split(';').Select(n => n.Trim()).Where(n => n != ""));
        }
    }
}

namespace AvForm
{
    // Une fenêtre d'envoi de message
    public interface ISendMessageForm { }
}
