/*
 * Keeps one group of daily objectives per entity number, for one objective type (store or seller),
 * and writes modified groups back to the database. Groups live in a dictionary keyed by entity
 * number. AddObjectif creates a group the first time an entity appears, while the indexers and
 * CalculateObjectifGrp fall back to a new group built on this root. ExecuteSaveRequest handles all
 * modified groups in one transaction and clears the Modifie flags only after the commit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LienSGBDM;
using RepGestionBase;
using RepGestionBase.Replication;

namespace Objectif
{
    // Gestion des objectifs de toutes les entités (magasins ou vendeurs)
    //
    // Pattern: Composite (Racine de l'arbre)
    public class ManageObjectifs : IEnumerable<ManageObjectifsGroup>
    {
        public enum TypesObjectif { Magasin, Vendeur }

        public TypesObjectif TypeObjectif { get { return _TypeObjectif; } }

        public IEnumerable<string> ObjectiveKeys { get { return _Groups.Keys; } }

        /// <summary>
        /// True as soon as any one group is flagged modified, and false when there are no groups.
        /// </summary>
        public bool NeedSave { get { return _Groups.Values.Any( g => g.Modifie ); } }

        public ManageObjectifsGroup this[ string noEntite ]
        {
            get
            {
                ManageObjectifsGroup group;
                // An unknown entity gives null rather than an exception, which callers pair with
                // ?? to fall back to a new group.
                return _Groups.TryGetValue( noEntite, out group ) ? group : null;
            }
        }

        // Le jour d'une entité ; une entité sans objectif n'a un groupe qu'à sa première saisie
        public ManageObjectifsDetail this[ string noEntite, DateTime date ]
        {
            get { return ( this[ noEntite ] ?? new ManageObjectifsGroup( this, noEntite ) )[ date ]; }
        }

        // typeObjectif : celui de la fenêtre, Magasin ou Vendeur
        public ManageObjectifs( TypesObjectif typeObjectif )
        {
            _TypeObjectif = typeObjectif;
        }

        // nomObjectif : le type des objectifs lus (Magasin ou Vendeur), celui de la fenêtre
        public void AddObjectif( string noEntite, DateTime jour, decimal objectifToDo, decimal objectifDone, bool ecriturePossible, string nomObjectif )
        {
            // The entity's group is created on its first row, so rows for several days of one
            // entity end up in the same group.
            Group( noEntite ).AddObjectif( jour, objectifToDo, objectifDone, ecriturePossible );
        }

        // Dernier jour ayant un objectif, DateTime.MinValue sans objectif
        public DateTime GetLastObj( string noEntite )
        {
            ManageObjectifsGroup group = this[ noEntite ];
            return group == null ? DateTime.MinValue : group.DerniereDate;
        }

        // Réécrit les jours que tient chaque entité modifiée, dans une transaction
        public void ExecuteSaveRequest( ConnectionParameters connectionParameters )
        {
            DesignProgress.Traitment traitment = new DesignProgress.Traitment();
            ContexteMetier contexte = new ContexteFrontEnd( traitment );
            // All deletes and replication sends share this transaction, so a failure on any group
            // also undoes the groups written before it.
            contexte.Transaction( true );
            try
            {
                foreach( ManageObjectifsGroup group in this.Where( g => g.Modifie ) )
                {
                    // For example, a group holding two days gives "d1,d2", which is wrapped below
                    // in a '{...}' array literal, so one delete covers every day the group holds.
                    string jours = string.Join( ",", group.Details.Select( d => RepCommon.StringSQL.FormatSQLDate( d.Date ) ) );
                    // Single quotes in the entity number are doubled so it stays inside the quoted
                    // literal, for example O'B becomes O''B.
                    contexte.SQLReader( "delete from Objectifs where NoEntite = '" + group.NoEntite.Replace( "'", "''" ) + "' and Jour = any( '{" + jours + "}' )" );
                    Instructions instructions = new Instructions();
                    foreach( ManageObjectifsDetail detail in group.Details )
                        instructions.AddRange( detail.Sauvegarde( traitment, SGBDM.ListeConnexions ) );
                    // The instructions are sent once per group, after all of its days have added
                    // theirs.
                    contexte.SendToReplicateur( 100, instructions, RepCommon.Constantes.RepPriorities.LocalSynchrone, RepCommon.Constantes.JobTypes.LocalSynchrone );
                }
                contexte.Commit();
            }
            catch
            {
                // After the rollback the exception is rethrown and the Modifie flags stay set, so
                // NeedSave stays true.
                contexte.RollBack();
                throw;
            }

            // Reached only after a successful commit, so the flags are cleared only once the data
            // is written.
            foreach( ManageObjectifsGroup group in this )
                group.Modifie = false;
        }

        // Le groupe affiché : celui de l'entité (il rejoint les autres à sa première saisie), aucun pour "tous"
        public static ManageObjectifsGroup CalculateObjectifGrp( string noEntite, ManageObjectifs current, ManageObjectifs an1 )
        {
            // "tous" gets a group with no root that is never stored, so nothing entered there can
            // join the groups that get saved.
            if( noEntite == "tous" )
                return new ManageObjectifsGroup( null, noEntite );
            return current[ noEntite ] ?? new ManageObjectifsGroup( current, noEntite );
        }

        internal void Ajouter( ManageObjectifsGroup group )
        {
            // A duplicate entity number is ignored and the first group is kept, whereas
            // Dictionary.Add would throw.
            if( this[ group.NoEntite ] == null )
                _Groups.Add( group.NoEntite, group );
        }

        public IEnumerator<ManageObjectifsGroup> GetEnumerator()
        {
            // Enumerates a copy of the groups, so a group added during a loop does not invalidate
            // the enumerator.
            return _Groups.Values.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ManageObjectifsGroup Group( string noEntite )
        {
            ManageObjectifsGroup group = this[ noEntite ];
            if( group == null )
                _Groups.Add( noEntite, group = new ManageObjectifsGroup( this, noEntite ) );
            return group;
        }

        private readonly TypesObjectif _TypeObjectif;
        private readonly Dictionary<string, ManageObjectifsGroup> _Groups = new Dictionary<string, ManageObjectifsGroup>();
    }
}
