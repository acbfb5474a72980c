using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Objectif
{
    // Gestion des objectifs d'une entité, jour par jour
    //
    // Pattern: Composite (Noeud de l'arbre)
    public class ManageObjectifsGroup
    {
        public ManageObjectifs ObjectifsGlobaux { get { return _Parent; } }

        public string NoEntite { get { return _NoEntite; } }

        // La ligne de la source dont le groupe vient, s'il en vient
        public DataRow Row { get; set; }

        // Le groupe quand il a des objectifs ; [DateTime.MaxValue] en donne le total
        public ManageObjectifsGroup Objectiver { get { return Details.Any() ? this : null; } }

        public ManageObjectifsDetail this[ DateTime date ]
        {
            get
            {
                // DateTime.MaxValue returns the cached total of all days: 100 and 250 give 350. It
                // is rebuilt after InvalidateCaches or AddObjectif.
                if( date == DateTime.MaxValue )
                    return _Total ?? ( _Total = new ManageObjectifsDetail( this, "", date, _Details.Values.Sum( d => d.ObjectifToDo ) ) );

                ManageObjectifsDetail detail;
                // Days are keyed by date only, so the time of day is ignored. A missing day is
                // stored at 0 without marking the group modified.
                if( !_Details.TryGetValue( date.Date, out detail ) )
                    _Details.Add( date.Date, detail = new ManageObjectifsDetail( this, "", date.Date, 0 ) );
                return detail;
            }
        }

        public ManageObjectifsGroup( ManageObjectifs parent, string noEntite )
        {
            _Parent = parent;
            _NoEntite = noEntite;
        }

        public void InvalidateCaches()
        {
            _Total = null;
            Modifie = true;
            // A parentless group, as for "tous", is never registered.
            if( _Parent != null )
                _Parent.Ajouter( this );
        }

        internal bool Modifie { get; set; }

        // Les jours que le groupe tient : lus ou saisis (un jour ramené à 0 compris)
        internal IEnumerable<ManageObjectifsDetail> Details { get { return _Details.Values.Where( d => d.HasBeenModified || _Lus.Contains( d.Date ) ); } }

        internal DateTime DerniereDate
        {
            // Days at 0 are skipped. Days at 0 and 80 on the 5th give the 5th. With none, the
            // result is DateTime.MinValue.
            get { return _Details.Values.Where( d => d.ObjectifToDo != 0 ).Select( d => d.Date ).DefaultIfEmpty( DateTime.MinValue ).Max(); }
        }

        internal void AddObjectif( DateTime jour, decimal objectifToDo, decimal objectifDone, bool ecriturePossible )
        {
            ManageObjectifsDetail detail = new ManageObjectifsDetail( this, "", jour.Date, objectifToDo );
            detail.ModifierObjectifDone( objectifDone );
            // Replaces any detail already held for that day. _Lus keeps the day among those
            // rewritten on save.
            _Details[ jour.Date ] = detail;
            _Lus.Add( jour.Date );
            _Total = null;
        }

        private readonly ManageObjectifs _Parent;
        private readonly string _NoEntite;
        private readonly SortedDictionary<DateTime, ManageObjectifsDetail> _Details = new SortedDictionary<DateTime, ManageObjectifsDetail>();
        private readonly HashSet<DateTime> _Lus = new HashSet<DateTime>();
        private ManageObjectifsDetail _Total;
    }
}
