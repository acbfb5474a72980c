// Stand-in for the maker's business context (RepGestionBase): runs its SQL on PostgreSQL through Npgsql.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using logger;
using Npgsql;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace RepGestionBase
{
    public class UserParams
    {
        public long No_Profil { get; set; }
    }

    public class ContexteMetier
    {
        // The one connection setting: NORTERO_DB in the environment, else the "norteRo" connection string of the .config
        public static string ConnectionString
        {
            get
            {
                return Environment.GetEnvironmentVariable("NORTERO_DB")
                    ?? ConfigurationManager.ConnectionStrings["norteRo"]?.ConnectionString
                    ?? throw new ConfigurationErrorsException("Chaîne de connexion 'norteRo' absente");
            }
        }

        NpgsqlConnection _Connexion;
        NpgsqlTransaction _Transaction;
        int _NiveauTransaction;

        public ContexteMetier(ProgressTraitment ProgressTraitment = null)
        {
            this.ProgressTraitment = ProgressTraitment ?? new ProgressTraitment();
        }

        public UserParams UserParams { get; } = new UserParams();
        public ProgressTraitment ProgressTraitment { get; }
        public ULog Logs { get; } = new ULog();

        public IDisposable UseLog(string Nom)
        {
            return Logs.Use(Nom);
        }

        // Hors transaction, chaque commande prend sa connexion (du pool) et la rend quand elle est libérée
        internal NpgsqlCommand Command(string sql)
        {
            if (_Transaction != null)
                return new NpgsqlCommand(sql, _Connexion, _Transaction);
            var connexion = new NpgsqlConnection(ConnectionString);
            connexion.Open();
            var cmd = new NpgsqlCommand(sql, connexion);
            cmd.Disposed += (s, e) => connexion.Dispose();
            return cmd;
        }

        T Executer<T>(Func<NpgsqlConnection, NpgsqlTransaction, T> Action)
        {
            if (_Transaction != null)
                return Action(_Connexion, _Transaction);
            using (var connexion = new NpgsqlConnection(ConnectionString))
            {
                connexion.Open();
                return Action(connexion, null);
            }
        }

        public object SQLReader(string sql)
        {
            using (var cmd = Command(sql))
            {
                var o = cmd.ExecuteScalar();
                return o is DBNull ? null : o;
            }
        }

        public void SQLReader(string sql, Action<SQLReaderResult> Ligne)
        {
            using (var cmd = Command(sql))
            using (var reader = cmd.ExecuteReader())
            {
                var result = new SQLReaderResult(reader);
                while (reader.Read())
                    Ligne(result);
            }
        }

        public List<long> SqlQueryListInt64(string sql)
        {
            var l = new List<long>();
            SQLReader(sql, data => l.Add(Convert.ToInt64(data.DataReader.GetValue(0))));
            return l;
        }

        public void Transaction(bool Active)
        {
            if (Active && _NiveauTransaction++ == 0)
            {
                _Connexion = new NpgsqlConnection(ConnectionString);
                _Connexion.Open();
                _Transaction = _Connexion.BeginTransaction();
            }
        }

        public void Commit()
        {
            if (_NiveauTransaction > 0 && --_NiveauTransaction == 0)
            {
                _Transaction.Commit();
                Fermer();
            }
        }

        public void RollBack()
        {
            if (_Transaction != null)
                _Transaction.Rollback();
            Fermer();
        }

        void Fermer()
        {
            _Transaction = null;
            _NiveauTransaction = 0;
            _Connexion?.Dispose();
            _Connexion = null;
        }

        // Insère une ligne et rend sa clé
        internal long Inserer(InstructionInsert Instruction)
        {
            return Executer((c, t) => Instruction.Execute(c, t).Value);
        }

        public void SendToReplicateur(int Priorite, Instructions Instructions, RepCommon.Constantes.RepPriorities RepPriorities, RepCommon.Constantes.JobTypes JobTypes)
        {
            Executer((c, t) => { Instructions.Execute(c, t); return 0; });
        }
    }
}

namespace RepGestionSQL
{
    public class SQLReaderResult
    {
        public SQLReaderResult(IDataReader DataReader)
        {
            this.DataReader = DataReader;
        }
        public IDataReader DataReader { get; }
    }
}
