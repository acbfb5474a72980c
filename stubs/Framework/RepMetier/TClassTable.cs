// Stand-in for the maker's rows of business objects (RepMetier): a TClassTable is one row of the table its
// TRefTable names, with its child rows (TClassTables) linked by no_<parent table>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using RepCommon;
using RepGestionBase.Replication;

namespace RepMetier
{
    public class ConstructionEventArgs : EventArgs
    {
        public ConstructionEventArgs(TClassTable Parent)
        {
            this.Parent = Parent;
        }
        public TClassTable Parent { get; }
    }

    public abstract class TRefTable
    {
        protected TRefTable(string Table)
        {
            this.Table = Table;
        }
        public string Table { get; }

        public event EventHandler<ConstructionEventArgs> EvConstruction;

        internal void Construction(TClassTable Row)
        {
            EvConstruction?.Invoke(this, new ConstructionEventArgs(Row));
        }
    }

    public class Comportement
    {
        internal readonly Dictionary<string, TypeRW> Modes = new Dictionary<string, TypeRW>();

        public void Force(TypeRW Mode, string[] Champs)
        {
            foreach (var c in Champs)
                Modes[c] = Mode;
        }
    }

    public class TClassTable
    {
        readonly Dictionary<string, object> _Values = new Dictionary<string, object>();
        readonly HashSet<string> _Modifies = new HashSet<string>();
        readonly Dictionary<string, MagicField> _Magics = new Dictionary<string, MagicField>();
        internal readonly Dictionary<string, TClassTables> Enfants = new Dictionary<string, TClassTables>();
        bool _Supprime;

        public TClassTable(TClassTable Parent, TRefTable Ref, ContexteCMetier ContexteCMetier)
        {
            this.Parent = Parent;
            this.Ref = Ref;
            this.ContexteCMetier = ContexteCMetier;
            Ref.Construction(this);
        }

        public TClassTable Parent { get; }
        public TRefTable Ref { get; }
        public ContexteCMetier ContexteCMetier { get; }
        public string Table { get { return Ref.Table; } }
        public Comportement Comportement { get; } = new Comportement();
        // La clé de cette ligne, connue une fois la ligne enregistrée
        public MagicField MagicField { get; private set; } = new MagicField();
        string Cle { get { return "no_" + Table; } }
        public long? Key { get { return (long?)this[Cle]; } }

        public object this[string Champ]
        {
            get { return _Values.TryGetValue(Champ, out var v) ? v : null; }
            set
            {
                _Values[Champ] = value;
                _Modifies.Add(Champ);
            }
        }

        public TClassTables GetTables(string Table)
        {
            return Enfants[Table];
        }

        public void SetMagicField(string Champ, MagicField MagicField)
        {
            _Magics[Champ] = MagicField;
        }

        public void Delete()
        {
            if (_Values.ContainsKey("quarantaine"))
                this["quarantaine"] = (short)1;
            else
                _Supprime = true;
        }

        public void Restore()
        {
            _Supprime = false;
            if (_Values.ContainsKey("quarantaine"))
                this["quarantaine"] = (short)0;
        }

        internal void Load(Func<string, NpgsqlCommand> Command, string sql)
        {
            using (var cmd = Command(sql))
            using (var reader = cmd.ExecuteReader())
            {
                if (!reader.Read())
                    return;
                Lire(reader);
            }
            foreach (var enfants in Enfants.Values)
                enfants.Load(Command, Key.Value);
        }

        internal void Lire(NpgsqlDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
                _Values[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            _Modifies.Clear();
            MagicField.Value = Key;
        }

        internal void Sauvegarde(Func<string, NpgsqlCommand> Command)
        {
            if (Parent != null && !Equals(this["no_" + Parent.Table], Parent.Key))
                this["no_" + Parent.Table] = Parent.Key;
            foreach (var m in _Magics.Where(m => m.Value.Value.HasValue && !Equals(this[m.Key], m.Value.Value)))
                this[m.Key] = m.Value.Value;

            if (_Supprime)
            {
                if (Key.HasValue)
                    using (var cmd = Command($"DELETE FROM {Table} WHERE {Cle} = {Key}"))
                        cmd.ExecuteNonQuery();
                return;
            }

            var champs = _Modifies.Where(c => c != Cle && !(Comportement.Modes.TryGetValue(c, out var m) && m == TypeRW.Read)).ToList();
            if (!Key.HasValue)
            {
                var sql = champs.Count == 0 ? $"INSERT INTO {Table} DEFAULT VALUES RETURNING *"
                    : $"INSERT INTO {Table} ({string.Join(", ", champs)}) VALUES ({string.Join(", ", champs.Select((c, i) => "@p" + i))}) RETURNING *";
                Executer(Command, sql, champs, true);
            }
            else if (champs.Count > 0)
                Executer(Command, $"UPDATE {Table} SET {string.Join(", ", champs.Select((c, i) => c + " = @p" + i))} WHERE {Cle} = {Key}", champs, false);

            foreach (var enfants in Enfants.Values)
                enfants.Sauvegarde(Command);
        }

        void Executer(Func<string, NpgsqlCommand> Command, string sql, List<string> champs, bool Relire)
        {
            using (var cmd = Command(sql))
            {
                for (int i = 0; i < champs.Count; i++)
                    cmd.Parameters.AddWithValue("p" + i, this[champs[i]] ?? DBNull.Value);
                if (Relire)
                    using (var reader = cmd.ExecuteReader())
                    {
                        reader.Read();
                        Lire(reader);
                    }
                else
                {
                    cmd.ExecuteNonQuery();
                    _Modifies.Clear();
                }
            }
        }

        internal void CloneNew()
        {
            _Values.Remove(Cle);
            if (Parent != null)
                _Values.Remove("no_" + Parent.Table);
            foreach (var c in _Values.Keys)
                _Modifies.Add(c);
            MagicField = new MagicField();
            foreach (var enfants in Enfants.Values)
                foreach (var t in enfants)
                    t.CloneNew();
        }
    }

    public class TClassTables : IEnumerable<TClassTable>
    {
        readonly List<TClassTable> _Lignes = new List<TClassTable>();
        readonly TClassTable _Parent;
        readonly TRefTable _Ref;

        public TClassTables(TClassTable Parent, TRefTable Ref)
        {
            _Parent = Parent;
            _Ref = Ref;
            Parent.Enfants[Ref.Table] = this;
        }

        public TClassTable AddNewClassTable()
        {
            var t = new TClassTable(_Parent, _Ref, _Parent.ContexteCMetier);
            _Lignes.Add(t);
            return t;
        }

        internal void Load(Func<string, NpgsqlCommand> Command, long NoParent)
        {
            _Lignes.Clear();
            var cles = new List<long>();
            using (var cmd = Command($"SELECT no_{_Ref.Table} FROM {_Ref.Table} WHERE no_{_Parent.Table} = {NoParent} ORDER BY no_{_Ref.Table}"))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                    cles.Add(reader.GetInt64(0));
            foreach (var cle in cles)
                AddNewClassTable().Load(Command, $"SELECT * FROM {_Ref.Table} WHERE no_{_Ref.Table} = {cle}");
        }

        internal void Sauvegarde(Func<string, NpgsqlCommand> Command)
        {
            foreach (var t in _Lignes)
                t.Sauvegarde(Command);
        }

        public IEnumerator<TClassTable> GetEnumerator() { return _Lignes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
