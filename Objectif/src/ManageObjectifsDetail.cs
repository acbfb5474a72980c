/*
 * Holds one day's objective for an entity group: the target amount, the achieved amount and the
 * row id, if one exists. The target read at load time is kept as a baseline, and Sauvegarde
 * compares against it to decide whether to write. Loading or changing the target makes the parent
 * group invalidate its caches. Sauvegarde picks the table and entity column from the root's
 * objective type and emits an insert when there is no row id, or an update otherwise.
 */
using System;
using System.Data;

using RepCommon;

using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;

using TemplateObjet;

namespace Objectif
{
    // Gestion des objectifs pour un date
    //
    // Pattern: Leaf (Feuille de l'arbre)
    public class ManageObjectifsDetail
    {
        public ManageObjectifsGroup Objectifs { get { return _Parent; } }

        public DateTime Date { get { return _Date; } }

        public decimal ObjectifToDo { get { return _ObjectifToDo; } }

        public decimal ObjectifDone { get { return _ObjectifDone; } }

        /// <summary>
        /// The baseline stays 0 until LoadFromDataReader runs. So a day constructed with 500 counts
        /// as modified, while one constructed with 0 does not.
        /// </summary>
        public bool HasBeenModified { get { return _OriginalObjectifToDo != _ObjectifToDo; } }

        public ManageObjectifsDetail( ManageObjectifsGroup group, string noObjectif, DateTime date, decimal objectifToDo )
        {
            _Parent = group;
            _NoObjectif = noObjectif;
            _Date = date;
            _ObjectifToDo = objectifToDo;
        }

        public void LoadFromDataReader( IDataReader sqlData )
        {
            _NoObjectif = sqlData.GetString( sqlData.GetOrdinal( "o_id" ) );
            _Date = RepCommon.StringSQL.FromSQLDateTime( sqlData.GetString( sqlData.GetOrdinal( "o_date_vte" ) ) );
            _ObjectifToDo = sqlData.GetDecimal( sqlData.GetOrdinal( "o_ca_prev" ) );
            // Making the loaded value the baseline leaves a freshly read day unmodified, so
            // Sauvegarde emits nothing for it.
            _OriginalObjectifToDo = _ObjectifToDo;

            // Values the group derives from its days must be recomputed after this day's data
            // changes.
            _Parent.InvalidateCaches();
        }

        public void ModifierObjectif( decimal objectif )
        {
            _ObjectifToDo = objectif;
            _Parent.InvalidateCaches();
        }

        public void ModifierObjectifDone( decimal ca )
        {
            // The achieved amount changes neither the group caches nor the modified state, and
            // Sauvegarde never writes it.
            _ObjectifDone = ca;
        }

        public Instructions Sauvegarde( ProgressTraitment traitment, ISqlConnectionsPool sqlPool )
        {
            Instructions result = new Instructions();

            // This is the same comparison as HasBeenModified; an unchanged day returns an empty
            // Instructions.
            if( _ObjectifToDo != _OriginalObjectifToDo ) // Modifié ?
            {
                string tableName, fieldEntity;
                switch( _Parent.ObjectifsGlobaux.TypeObjectif )
                {
                    case ManageObjectifs.TypesObjectif.Magasin:
                        tableName = "objectif";
                        fieldEntity = "no_magasin";
                        break;

                    case ManageObjectifs.TypesObjectif.Vendeur:
                        tableName = "objectifs_vendeur";
                        fieldEntity = "no_vendeur";
                        break;

                    default:
                        // Only reachable with a value outside the enum's two members.
                        throw new NotSupportedException();
                }

                // An empty id means the day has no stored row, so it is inserted with date, entity
                // and amount. Otherwise the row is updated by id on date and amount only.
                if( _NoObjectif == "" )
                {
                    result.Add( new InstructionInsert( tableName,
                                new Field( "date_vte", StringSQL.FormatSQLDate( _Date ) ),
                                new Field( fieldEntity, _Parent.NoEntite ),
                                new Field( "ca_prev", _ObjectifToDo )
                            ) );
                }
                else
                {
                    result.Add( new InstructionUpdate( tableName,
                                new Field[]{ new Field( "date_vte", StringSQL.FormatSQLDate( _Date ) ),
                                             new Field( "ca_prev", _ObjectifToDo ) },
                                _NoObjectif ) );
                }
            }

            return result;
        }

        private string _NoObjectif = "";
        private readonly ManageObjectifsGroup _Parent;
        private DateTime _Date = DateTime.MinValue;
        private decimal _ObjectifToDo;
        private decimal _OriginalObjectifToDo;
        private decimal _ObjectifDone;
    }
}
