using System;
using System.Linq;
using Listes;
using AvControl;
using LoadResources;
using System.ComponentModel;

namespace Objectif.Object
{
    // La liste des objectifs
    public class NewListeObjectif : BrowseMem<DateTime>
    {
        private IContainer components;

        private ManageObjectifsGroup _Objectif;
        private DateTime _Date = DateTime.Today;

        // Les objectifs affichés
        public ManageObjectifsGroup Objectif
        {
            get { return _Objectif; }
            // Each assignment rebuilds the rows.
            set { _Objectif = value; Recharger(); }
        }

        // Un jour du mois affiché
        public DateTime Date
        {
            get { return _Date; }
            // Any day of the month gives the same rows.
            set { _Date = value; Recharger(); }
        }

        // Une ligne par jour du mois
        private void Recharger()
        {
            // With no group set, the list keeps its current rows.
            if( _Objectif == null )
                return;
            // One row per day from the 1st: a leap-year February gives 29 rows.
            DateTime debut = new DateTime( _Date.Year, _Date.Month, 1 );
            Remplir( Enumerable.Range( 0, DateTime.DaysInMonth( _Date.Year, _Date.Month ) ).Select( i => debut.AddDays( i ) ).ToList() );
        }

        // La saisie d'un objectif du jour
        protected override void Modifier( DateTime date, BColumnHeader colonne, object valeur )
        {
            // The value must be a boxed decimal, or the cast throws. A day not yet held is created
            // first.
            _Objectif[ date ].ModifierObjectif( (decimal)valeur );
        }

        public NewListeObjectif( )
        {
            InitializeComponent();
        }

        /// <summary>
        /// Libérer les ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
        }
    }
}
