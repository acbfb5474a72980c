using System;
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
