// Stand-in for the maker's replication instructions: each one is really run on PostgreSQL.
using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace RepGestionBase.Replication
{
    // Clé d'une ligne qui n'est connue qu'une fois cette ligne enregistrée
    public class MagicField
    {
        public long? Value { get; internal set; }
    }

    public class Field
    {
        public Field(string Name, object Value)
        {
            this.Name = Name;
            this.Value = Value;
        }
        public string Name { get; }
        public object Value { get; }

        internal NpgsqlParameter Parameter(string nom)
        {
            var v = Value is MagicField m ? m.Value : Value;
            var p = new NpgsqlParameter(nom, v ?? DBNull.Value);
            if (v is string)
                p.NpgsqlDbType = NpgsqlDbType.Unknown; // PostgreSQL convertit selon la colonne (dates saisies en texte)
            return p;
        }
    }

    public abstract class Instruction
    {
        protected Instruction(string Table, Field[] Fields)
        {
            this.Table = Table;
            this.Fields = Fields;
        }
        public string Table { get; }
        public Field[] Fields { get; }
        protected string Cle { get { return "no_" + Table; } }

        internal abstract string Sql();

        internal virtual IEnumerable<NpgsqlParameter> Parameters()
        {
            return Fields.Select((f, i) => f.Parameter("p" + i));
        }

        internal long? Execute(NpgsqlConnection Connexion, NpgsqlTransaction Transaction)
        {
            using (var cmd = new NpgsqlCommand(Sql(), Connexion, Transaction))
            {
                cmd.Parameters.AddRange(Parameters().ToArray());
                var r = cmd.ExecuteScalar();
                return r == null || r is DBNull ? (long?)null : Convert.ToInt64(r);
            }
        }
    }

    public class InstructionInsert : Instruction
    {
        public InstructionInsert(string Table, params Field[] Fields) : base(Table, Fields) { }

        internal override string Sql()
        {
            return $"INSERT INTO {Table} ({string.Join(", ", Fields.Select(f => f.Name))}) VALUES ({string.Join(", ", Fields.Select((f, i) => "@p" + i))}) RETURNING {Cle}";
        }
    }

    public class InstructionUpdate : Instruction
    {
        readonly object _Key;
        public InstructionUpdate(string Table, Field[] Fields, object Key) : base(Table, Fields)
        {
            _Key = Key;
        }

        internal override string Sql()
        {
            return $"UPDATE {Table} SET {string.Join(", ", Fields.Select((f, i) => f.Name + " = @p" + i))} WHERE {Cle} = @cle";
        }

        internal override IEnumerable<NpgsqlParameter> Parameters()
        {
            return base.Parameters().Concat(new[] { new NpgsqlParameter("cle", Convert.ToInt64(_Key)) });
        }
    }

    // Mise à jour de la ligne de clé donnée
    public class InsUpdateMagic : InstructionUpdate
    {
        public InsUpdateMagic(string Table, Field[] Fields, long Key) : base(Table, Fields, Key) { }
    }

    public class InstructionDelete : InstructionUpdate
    {
        public InstructionDelete(string Table, string Key) : base(Table, new Field[0], Key) { }

        internal override string Sql()
        {
            return $"DELETE FROM {Table} WHERE {Cle} = @cle";
        }
    }

    public class Instructions : List<Instruction>
    {
        internal void Execute(NpgsqlConnection Connexion, NpgsqlTransaction Transaction)
        {
            foreach (var i in this)
                i.Execute(Connexion, Transaction);
        }
    }
}
