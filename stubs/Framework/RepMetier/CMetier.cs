// Stand-in for the maker's business-object framework (RepMetier): a CMetier is a tree of rows (TClassTable)
// described by TRefTable; Load reads them from PostgreSQL, Sauvegarde inserts or updates them in one transaction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Npgsql;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ErreurAttribut : Attribute
    {
        public ErreurAttribut(string Description)
        {
            this.Description = Description;
        }
        public string Description { get; }
    }

    public class ChampWhere
    {
        public ChampWhere(string Table, string Where, string Jointure, string OrderBy)
        {
            this.Table = Table;
            this.Where = Where;
            this.Jointure = Jointure;
            this.OrderBy = OrderBy;
        }
        public string Table { get; }
        public string Where { get; }
        public string Jointure { get; }
        public string OrderBy { get; }

        internal string Sql()
        {
            return $"SELECT {Table}.* FROM {Table} {Jointure} WHERE {Where}" + (OrderBy == "" ? "" : " ORDER BY " + OrderBy);
        }
    }

    // Transaction propre à un objet métier, sur sa propre connexion
    public class InterContexteTransaction
    {
        readonly NpgsqlConnection _Connexion;
        readonly NpgsqlTransaction _Transaction;

        internal InterContexteTransaction()
        {
            _Connexion = new NpgsqlConnection(ContexteMetier.ConnectionString);
            _Connexion.Open();
            _Transaction = _Connexion.BeginTransaction();
        }

        public event EventHandler EvCloture;

        internal NpgsqlCommand Command(string sql)
        {
            return new NpgsqlCommand(sql, _Connexion, _Transaction);
        }

        internal void Cloture()
        {
            EvCloture?.Invoke(this, EventArgs.Empty);
            _Transaction.Commit();
            _Connexion.Dispose();
        }

        internal void Annule()
        {
            _Transaction.Rollback();
            _Connexion.Dispose();
        }
    }

    public class ContexteCMetier
    {
        public InterContexteTransaction InterContexteTransaction { get; internal set; }
    }

    public class MetierException : Exception
    {
        public MetierException(string Message, List<int> Erreurs) : base(Message)
        {
            this.Erreurs = Erreurs;
        }
        public List<int> Erreurs { get; }
    }

    public abstract class CMetier
    {
        readonly ContexteCMetier _Contexte = new ContexteCMetier();
        readonly TClassTable[] _Tables;

        protected CMetier()
        {
            _Tables = NewClass(null, _Contexte);
        }

        public bool TransactionClient { get; set; }
        public RepCommon.Constantes.RepPriorities RepPriorities { get; set; }
        public RepCommon.Constantes.JobTypes JobTypes { get; set; }

        public event EventHandler EvApresSauvegardeAvantCommit;

        protected abstract TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier);

        public virtual List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            return new List<int>();
        }

        public void Load(ContexteMetier ContexteMetier, ChampWhere Where)
        {
            foreach (var t in _Tables.Where(t => t.Table == Where.Table))
                t.Load(ContexteMetier.Command, Where.Sql());
        }

        public void Sauvegarde(ContexteMetier ContexteMetier, bool ControleData = true)
        {
            if (ControleData)
                Controle(ContexteMetier);

            ContexteMetier.Transaction(true);
            try
            {
                foreach (var t in _Tables)
                    t.Sauvegarde(ContexteMetier.Command);
                EvApresSauvegardeAvantCommit?.Invoke(this, EventArgs.Empty);
                ContexteMetier.Commit();
            }
            catch
            {
                ContexteMetier.RollBack();
                throw;
            }
        }

        protected void Controle(ContexteMetier ContexteMetier)
        {
            var erreurs = ListCheckData(ContexteMetier);
            if (erreurs.Count > 0)
            {
                var attr = GetType().GetMethod(nameof(ListCheckData)).GetCustomAttribute<ErreurAttribut>();
                throw new MetierException($"{GetType().Name} : erreurs {string.Join(", ", erreurs)}\n{attr?.Description}", erreurs);
            }
        }

        // Oublie les clés : la prochaine sauvegarde crée une copie
        public void CloneNew()
        {
            foreach (var t in _Tables)
                t.CloneNew();
        }

        public ContexteCMetier BeginTransation(ContexteMetier ContexteMetier, bool InterContexte, bool ParBlock)
        {
            _Contexte.InterContexteTransaction = new InterContexteTransaction();
            return _Contexte;
        }

        // Enregistre l'état courant dans la transaction ouverte par BeginTransation
        protected void SauvegardeTransaction()
        {
            foreach (var t in _Tables)
                t.Sauvegarde(_Contexte.InterContexteTransaction.Command);
        }

        NpgsqlCommand CommandTransaction(string sql)
        {
            return _Contexte.InterContexteTransaction.Command(sql);
        }

        protected void ExecuteTransaction(Instructions Instructions)
        {
            foreach (var i in Instructions)
                using (var cmd = CommandTransaction(i.Sql()))
                {
                    cmd.Parameters.AddRange(i.Parameters().ToArray());
                    cmd.ExecuteNonQuery();
                }
        }

        public void Commit()
        {
            _Contexte.InterContexteTransaction?.Cloture();
            _Contexte.InterContexteTransaction = null;
        }

        public void RollBack()
        {
            var t = _Contexte.InterContexteTransaction;
            _Contexte.InterContexteTransaction = null;
            t?.Annule();
        }
    }
}
