// Stand-in for the maker's database link (LienSGBDM): the signed-in user, rights and licence, SQL on PostgreSQL,
// the user's parameters (stores, virtual stores, coherent groups) read from the database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using IOLicence;
using RepCommon;
using RepGestionBase;
using RepGestionSQL;

namespace LienSGBDM
{
    public class CurrentUserInfo
    {
        public string No_Profil { get; internal set; }
        public string Name { get; internal set; }
        public TokenKind ProfilToken { get; internal set; }
    }

    public class Replicateur
    {
        public CurrentUserInfo CurrentUser { get; internal set; }
        public Rights CurrentRights { get; internal set; } = new Rights("");
        public Licence CurrentLicence { get; } = new Licence();

        public delegate bool NoticeHandler(NetworkLayer.Comm.VNWClient Client, string NoticeHead, string NoticeMsg);

        readonly Dictionary<string, List<NoticeHandler>> _Interceptions = new Dictionary<string, List<NoticeHandler>>();
        readonly HashSet<string> _Canaux = new HashSet<string>();
        Npgsql.NpgsqlConnection _Ecoute;
        SynchronizationContext _Fenetres;

        // Les notices (NOTIFY de PostgreSQL) sont passées, dans le fil des fenêtres, aux fonctions qui les interceptent
        public void InterceptNotice(string Notice, NoticeHandler Handler)
        {
            lock (_Interceptions)
            {
                if (!_Interceptions.TryGetValue(Notice, out var liste))
                    _Interceptions[Notice] = liste = new List<NoticeHandler>();
                liste.Add(Handler);
                _Fenetres = SynchronizationContext.Current ?? _Fenetres ?? new System.Windows.Forms.WindowsFormsSynchronizationContext();
                if (!_Canaux.Add(Notice.ToLower()))
                    return;
                // Une connexion qui écoute chaque notice interceptée
                _Ecoute?.Close();
                _Ecoute = new Npgsql.NpgsqlConnection(ContexteMetier.ConnectionString);
                _Ecoute.Open();
                _Ecoute.Notification += (s, e) => Recevoir(e.Channel, e.Payload);
                foreach (var canal in _Canaux)
                    using (var cmd = new Npgsql.NpgsqlCommand("LISTEN " + canal, _Ecoute))
                        cmd.ExecuteNonQuery();
                var connexion = _Ecoute;
                new Thread(() => Ecouter(connexion)) { IsBackground = true }.Start();
            }
        }

        public void StopInterceptNotice(string Notice, NoticeHandler Handler)
        {
            lock (_Interceptions)
                if (_Interceptions.TryGetValue(Notice, out var liste))
                    liste.Remove(Handler);
        }

        void Ecouter(Npgsql.NpgsqlConnection Connexion)
        {
            try
            {
                while (true)
                    Connexion.Wait();
            }
            catch (Exception)
            {
                // connexion fermée : une autre l'a remplacée
            }
        }

        void Recevoir(string Canal, string Message)
        {
            List<NoticeHandler> handlers;
            lock (_Interceptions)
                handlers = _Interceptions.Where(i => i.Key.ToLower() == Canal).SelectMany(i => i.Value).ToList();
            foreach (var h in handlers)
                _Fenetres.Post(o => h(new NetworkLayer.Comm.VNWClient(), Canal.ToUpper(), Message), null);
        }
    }

    public class ConnexionsPool : ISqlConnectionsPool { }

    public static class SGBDM
    {
        public static Replicateur Replicateur { get; } = new Replicateur();
        public static ISqlConnectionsPool ListeConnexions { get; } = new ConnexionsPool();

        // Connexion du profil nommé, avec les droits donnés
        public static void Connexion(string NomProfil, string Droits)
        {
            var ctx = new ContexteMetier();
            var no = ctx.SQLReader($"SELECT no_profil FROM profil WHERE utilisateur = '{NomProfil.Replace("'", "''")}'")
                ?? throw new InvalidOperationException($"Profil inconnu : {NomProfil}");
            Replicateur.CurrentUser = new CurrentUserInfo { No_Profil = no.ToString(), Name = NomProfil };
            Replicateur.CurrentRights = new Rights(Droits);
            Parametre.CurrentUser = new ParametreUtilisateur();
        }

        public static void ManageException(Exception Ex, CatalogueParameters Catalogue)
        {
            Console.Error.WriteLine(Ex);
        }
    }

    public class CatalogueParameters
    {
        public CatalogueParameters(string CodePays, string CodeLangue) { }
    }

    public class ConnectionParameters
    {
        public ConnectionParameters(ParametreUtilisateur Utilisateur) { }
        public int SqlCompatibility { get; set; }
    }

    public class Magasin
    {
        public string NoEntite { get; internal set; }
    }

    public class VirtualMagasins : Magasin
    {
        public List<Magasin> ListMagasins { get; } = new List<Magasin>();
    }

    // Groupe cohérent de magasins
    public class MGCoherent
    {
        internal readonly HashSet<string> Entites = new HashSet<string>();

        // Vrai si le code est celui d'un magasin du groupe ou d'un de leurs vendeurs
        public bool ObjentileCode(string Code, string CodeEntite)
        {
            return Entites.Contains(Code) || Entites.Contains(CodeEntite);
        }
    }

    public class LocalComportement
    {
        public int JourDebutSemaine { get; } = 1;
        public Theme Theme { get; } = new Theme();
    }

    public class Theme
    {
        public System.Drawing.Font ParamsFontLigne { get; } = System.Drawing.SystemFonts.DefaultFont;
    }

    public class ParametresUtilisateur
    {
        public List<VirtualMagasins> VirtualMagasins { get; } = new List<VirtualMagasins>();
        public List<MGCoherent> MGCoherents { get; } = new List<MGCoherent>();
        public LocalComportement LocalComportement { get; } = new LocalComportement();
    }

    public class ParametreUtilisateur
    {
        public string CodePays { get; } = "FR";
        public string CodeLangue { get; } = "fr";
        public ParametresUtilisateur Params { get; } = new ParametresUtilisateur();

        internal ParametreUtilisateur()
        {
            var ctx = new ContexteMetier();
            var virtuels = new Dictionary<long, VirtualMagasins>();
            var groupes = new Dictionary<long, MGCoherent>();
            ctx.SQLReader("SELECT no_magasin FROM magasin WHERE virtuel ORDER BY no_magasin", data =>
                virtuels[data.DataReader.GetInt64(0)] = new VirtualMagasins { NoEntite = data.DataReader.GetInt64(0).ToString() });
            ctx.SQLReader(@"SELECT m.no_magasin, m.no_magasin_virtuel, m.no_groupe_coherent, v.no_vendeur FROM magasin m
LEFT JOIN vendeur v USING(no_magasin) WHERE NOT m.virtuel ORDER BY 1", data =>
            {
                var r = data.DataReader;
                var magasin = new Magasin { NoEntite = r.GetInt64(0).ToString() };
                if (!r.IsDBNull(1) && virtuels.TryGetValue(r.GetInt64(1), out var virtuel) && !virtuel.ListMagasins.Any(m => m.NoEntite == magasin.NoEntite))
                    virtuel.ListMagasins.Add(magasin);
                if (!r.IsDBNull(2))
                {
                    if (!groupes.TryGetValue(r.GetInt64(2), out var groupe))
                        groupes[r.GetInt64(2)] = groupe = new MGCoherent();
                    groupe.Entites.Add(magasin.NoEntite);
                    if (!r.IsDBNull(3))
                        groupe.Entites.Add(r.GetInt64(3).ToString());
                }
            });
            Params.VirtualMagasins.AddRange(virtuels.Values);
            Params.MGCoherents.AddRange(groupes.Values);
        }
    }

    public static class Parametre
    {
        public static ParametreUtilisateur CurrentUser { get; internal set; }
        public static ParametresGeneraux Params { get; } = new ParametresGeneraux();
    }

    public class ParametresGeneraux
    {
        public ParametreSet Set { get; } = new ParametreSet();
    }

    public class ParametreSet
    {
        // Les filtres du profil
        public Filters.UserFilterComponent FiltreSet() { return new Filters.UserFilterComponent(); }
    }

    public class ContexteFrontEnd : ContexteMetier
    {
        public ContexteFrontEnd(ProgressTraitment Source) : base(Source)
        {
            if (SGBDM.Replicateur.CurrentUser != null)
                UserParams.No_Profil = Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil);
        }

        public Filters.UserFilterComponent CreateFilterProfil()
        {
            return new Filters.UserFilterComponent();
        }
    }

    // Lit une source (table ou vue) colonne par colonne, filtrée et triée
    public class BrowseReader : IDisposable
    {
        readonly string _Source;
        readonly Design.Filter _Filtre;
        readonly string[] _Colonnes;
        readonly List<string> _Tris = new List<string>();

        public BrowseReader(Replicateur Replicateur, string Source, Design.Filter Filtre, string NomBrowse, string[] Colonnes)
        {
            _Source = Source;
            _Filtre = Filtre;
            _Colonnes = Colonnes;
        }

        public bool MinimalReader { get; set; }
        public DataTable Result { get; } = new DataTable();

        public void OrderBy(string Colonne, string Sens)
        {
            _Tris.Add(Colonne + (Sens == "Descending" ? " DESC" : " ASC"));
        }

        public void Fill()
        {
            var ctx = new ContexteMetier();
            string where = _Filtre?.Where() ?? "";
            string sql = $"SELECT {string.Join(", ", _Colonnes)} FROM {_Source}" + (where == "" ? "" : " WHERE " + where)
                + (_Tris.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _Tris));
            using (var cmd = ctx.Command(sql))
            using (var reader = cmd.ExecuteReader())
                Result.Load(reader);
        }

        public void Dispose() { Result.Dispose(); }
    }
}

namespace Design
{
    // Filtre d'une lecture : la fenêtre le (re)construit quand il est invalidé
    public class Filter
    {
        public delegate void InvalidateHandler(Filter Filtre);

        readonly InvalidateHandler _Invalidate;
        readonly List<string> _Conditions = new List<string>();

        public Filter(InvalidateHandler Invalidate)
        {
            _Invalidate = Invalidate;
        }

        public void Add(string Colonne, object Valeur)
        {
            _Conditions.Add($"{Colonne} = '{Convert.ToString(Valeur).Replace("'", "''")}'");
        }

        internal string Where()
        {
            _Conditions.Clear();
            _Invalidate?.Invoke(this);
            return string.Join(" AND ", _Conditions);
        }
    }
}

namespace RepGestionSQL
{
    public interface ISqlConnectionsPool { }
}

namespace Filters
{
    // Le filtre de dates du profil : Filtre.<catégorie> = "début;fin;Begins|Ends" dans les réglages
    public class UserFilterComponent
    {
        public Extractor.DateFilter GetRawDateFilter(string Categorie)
        {
            var reglage = Reglages.Get("Filtre." + Categorie);
            if (string.IsNullOrEmpty(reglage))
                return null;
            var p = reglage.Split(';');
            return new Extractor.DateFilter(new Extractor.DateFilterData(DateTime.Parse(p[0]), DateTime.Parse(p[1]),
                (Extractor.Filter.FilterMode)Enum.Parse(typeof(Extractor.Filter.FilterMode), p[2])));
        }
    }
}

namespace Filters.Extractor
{
    public enum FilterDateData { None, Periode }

    public class Filter
    {
        public enum FilterMode { Begins, Ends }
    }

    public class DateFilterData
    {
        readonly DateTime _Debut, _Fin;
        internal DateFilterData(DateTime Debut, DateTime Fin, Filter.FilterMode Mode)
        {
            _Debut = Debut;
            _Fin = Fin;
            ModeInterpretation = Mode;
        }
        public FilterDateData Mode { get { return FilterDateData.Periode; } }
        public Filter.FilterMode ModeInterpretation { get; }
        public DateTime CalculDateDebut() { return _Debut; }
        public DateTime CalculDateFin() { return _Fin; }
    }

    public class DateFilter
    {
        internal DateFilter(DateFilterData Date) { this.Date = Date; }
        public DateFilterData Date { get; }
    }
}

namespace NetworkLayer.Comm
{
    // Le client réseau qui a reçu une notice
    public class VNWClient { }
}
