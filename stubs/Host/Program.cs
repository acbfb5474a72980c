// Stand-in for the host program that loads the plug-ins: it signs in as the profile of its settings, loads the
// plug-in assemblies, builds its main window's menu from their entries and launches an entry when it is clicked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using PlugIns;
using RepCommon;

namespace Host
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Comme Windows Forms par défaut : l'exception d'un événement d'une fenêtre est montrée, l'hôte continue
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message, "norteRo");
            try
            {
                SGBDM.Connexion(Reglages.Get("Profil"), Reglages.Get("Droits"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "norteRo");
                return;
            }
            Application.Run(new FenetrePrincipale(ChargerPlugins(Reglages.Get("PlugIns", ""))));
        }

        // Les plug-ins des assemblages nommés (séparés par des virgules), pris dans le dossier de l'hôte
        public static List<Plugin> ChargerPlugins(string Assemblages)
        {
            string dossier = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            return Assemblages.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(nom => Assembly.LoadFrom(Path.Combine(dossier, nom.Trim())))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(Plugin).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (Plugin)Activator.CreateInstance(t))
                .ToList();
        }
    }

    public class FenetrePrincipale : Form
    {
        public FenetrePrincipale(IEnumerable<Plugin> Plugins)
        {
            Text = "norteRo - " + SGBDM.Replicateur.CurrentUser.Name;
            Width = 900;
            Height = 600;
            Menu = new MenuStrip();
            MainMenuStrip = Menu;
            Controls.Add(Menu);
            foreach (var plugin in Plugins)
            {
                PluginManager.DefaultManager.Add(plugin);
                foreach (var entree in plugin.PluginEntries)
                    Ajouter(entree);
            }
        }

        public new MenuStrip Menu { get; }

        // "A|B|C" : C dans le sous-menu B du menu A ; un chemin terminé par '|' est un séparateur
        void Ajouter(PluginEntry Entree)
        {
            var parties = Entree.Name.Split('|');
            ToolStripItemCollection items = Menu.Items;
            foreach (var partie in parties.Take(parties.Length - 1))
            {
                var menu = items.OfType<ToolStripMenuItem>().FirstOrDefault(m => m.Text == partie);
                if (menu == null)
                    items.Add(menu = new ToolStripMenuItem(partie));
                items = menu.DropDownItems;
            }
            if (parties.Last() == "")
            {
                items.Add(new ToolStripSeparator());
                return;
            }
            var item = new ToolStripMenuItem(parties.Last()) { Tag = Entree, Enabled = Entree.ControlRights(SGBDM.Replicateur.CurrentRights) };
            item.Click += (s, e) => Entree.Launch();
            Entree.CustomInfos += (s, e) => item.Text = parties.Last() + (string.IsNullOrEmpty(e.TextInfos) ? "" : " (" + e.TextInfos + ")");
            items.Add(item);
        }
    }
}
