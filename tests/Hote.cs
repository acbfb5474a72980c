/*
 * Shared harness for the UI tests. It logs in as a profile, builds the host main window with the
 * requested plug-ins, walks its menu by caption, and reaches private fields and methods of any
 * object by reflection. Newly opened windows are taken as the last entry of Application.OpenForms,
 * so callers pump messages after each click. For the same reason, the "UI" collection forbids
 * parallel runs. Attendre pumps the message loop while it polls, for effects that land after the
 * triggering call returns.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using RepGestionBase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in this collection run one at a time, which keeps OpenForms and the connected profile
    /// to a single test.
    /// </summary>
    [CollectionDefinition("UI", DisableParallelization = true)]
    public class CollectionUI { }

    // L'hôte connecté comme un nouveau profil, avec ses droits ; les fenêtres s'ouvrent par son menu
    static class Hote
    {
        /// <summary>
        /// Inserts a profile holding only a login, "p" followed by a unique number, and returns
        /// that login for connecting or addressing.
        /// </summary>
        public static string NouveauProfil()
        {
            string profil = "p" + Base.Unique();
            new ContexteMetier().SQLReader($"INSERT INTO profil (utilisateur) VALUES ('{profil}')");
            return profil;
        }

        public static Host.FenetrePrincipale Demarrer(string droits, string plugins, string profil = null)
        {
            // Connects before the main window is built. A null profile gets a fresh one.
            SGBDM.Connexion(profil ?? NouveauProfil(), droits);
            return new Host.FenetrePrincipale(Host.Program.ChargerPlugins(plugins));
        }

        // Laisse les fenêtres traiter leurs messages jusqu'à ce que la condition soit vraie
        public static bool Attendre(Func<bool> condition, int millisecondes = 5000)
        {
            var fin = DateTime.Now.AddMilliseconds(millisecondes);
            // Pumps messages and sleeps 20 ms until the condition holds or the deadline passes
            // (5000 ms by default).
            while (!condition() && DateTime.Now < fin)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // Tested once more, so a condition that turns true right at the deadline still counts.
            return condition();
        }

        public static ToolStripMenuItem Entree(this Host.FenetrePrincipale hote, params string[] chemin)
        {
            ToolStripItemCollection items = hote.Menu.Items;
            ToolStripMenuItem item = null;
            foreach (var nom in chemin)
            {
                // Captions are compared with their '&' mnemonic markers removed. Single throws if
                // a level has no match or several. An empty path returns null.
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == nom);
                items = item.DropDownItems;
            }
            return item;
        }

        // Ouvre l'entrée du menu et rend la fenêtre ouverte
        public static Form Ouvrir(this Host.FenetrePrincipale hote, params string[] chemin)
        {
            hote.Entree(chemin).PerformClick();
            Application.DoEvents();
            // Relies on the clicked entry having opened its form synchronously, so that it is the
            // last one open.
            return Application.OpenForms.Cast<Form>().Last();
        }

        public static T Champ<T>(this object o, string nom)
        {
            // Walks up the base types, because GetField does not return private fields declared by
            // a base class. If the name is never found, it throws MissingFieldException, and a
            // field of another type fails the cast.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(nom, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(nom);
        }

        public static Form Derniere() { return Application.OpenForms.Cast<Form>().Last(); }

        public static void Appeler(this object o, string methode, params object[] args)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                // DeclaredOnly makes each level look only at its own methods, so the most derived
                // declaration wins. Overloads with the same name make GetMethod throw
                // AmbiguousMatchException.
                var m = t.GetMethod(methode, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null)
                {
                    m.Invoke(o, args);
                    return;
                }
            }
            throw new MissingMethodException(methode);
        }
    }
}
