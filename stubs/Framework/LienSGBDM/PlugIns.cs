// Stand-in for the maker's plug-in, licence and progress libraries (PlugIns, IOLicence, DesignProgress).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IOLicence;
using RepGestionBase;
using TemplateObjet;

namespace IOLicence
{
    public enum CSTRights { Aucun, rfSaisieVte, SaisieObjectif }
    public enum TokenKind { Administrateur, Marchand }

    // Droits de l'utilisateur : les noms des CSTRights accordés, séparés par des virgules
    public class Rights
    {
        readonly HashSet<string> _Droits;
        public Rights(string Droits)
        {
            _Droits = new HashSet<string>((Droits ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }
        public bool this[CSTRights Droit] { get { return Droit == CSTRights.Aucun || _Droits.Contains(Droit.ToString()); } }
    }

    // Aucune licence n'est installée : tout contrôle de licence refuse
    public class Licence
    {
        public bool ControlLicence(PlugIns.PluginEntry Entry) { return false; }
    }
}

namespace PlugIns
{
    public abstract class Plugin
    {
        PluginEntry[] _Entries;
        protected abstract string GetName();
        protected abstract int GetPriority();
        protected abstract PluginEntry[] GetEntries();

        public string Name { get { return GetName(); } }
        public int Priority { get { return GetPriority(); } }
        public PluginEntry[] PluginEntries { get { return _Entries ?? (_Entries = GetEntries()); } }
    }

    public class PluginEntry
    {
        public PluginEntry(string Description, string Name, string Image, CSTRights Right)
        {
            this.Name = Name;
            this.Right = Right;
        }
        public string Name { get; }
        public CSTRights Right { get; }

        public virtual bool IsDirectLaunchable() { return false; }
        public bool ControlLicence(Licence Licence) { return Licence.ControlLicence(this); }
        public bool ControlRights(Rights Rights) { return Rights[Right]; }
        public virtual void Launch() { }
    }

    public class PluginManager : IEnumerable<Plugin>
    {
        readonly List<Plugin> _Plugins = new List<Plugin>();
        public static PluginManager DefaultManager { get; } = new PluginManager();

        public void Add(Plugin Plugin)
        {
            _Plugins.Add(Plugin);
            _Plugins.Sort((a, b) => a.Priority.CompareTo(b.Priority));
        }

        public IEnumerator<Plugin> GetEnumerator() { return _Plugins.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace AvForm
{
    // Entrée de menu qui ouvre une fenêtre
    public class VFormPluginEntry : PlugIns.PluginEntry
    {
        readonly Type _Form;
        public VFormPluginEntry(string Description, string Name, string Image, Type Form, CSTRights Right) : base(Description, Name, Image, Right)
        {
            _Form = Form;
        }
        public override bool IsDirectLaunchable() { return true; }
        public override void Launch() { ((Form)Activator.CreateInstance(_Form)).Show(); }
    }

    // Séparateur dans le menu dont le chemin se termine par '|'
    public class PluginMenuSeparator : PlugIns.PluginEntry
    {
        public PluginMenuSeparator(string Menu, CSTRights Right) : base("", Menu, "", Right) { }
    }
}

namespace DesignProgress
{
    // Exécute sa procédure puis sa fin, en passant l'exception éventuelle à la fin
    public class Traitment : ProgressTraitment
    {
        public delegate void TraitmentEventHandler(Traitment Source, ProgressStats Stats);
        public delegate void TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled);

        public Traitment() { }
        public Traitment(string Titre) { this.Titre = Titre; }
        public string Titre { get; }

        public event TraitmentEventHandler TraitmentProc;
        public event TraitmentCompleteEventHandler TraitmentComplete;

        public void BeginExecute(IWin32Window Owner)
        {
            Exception erreur = null;
            try
            {
                TraitmentProc?.Invoke(this, Stats);
            }
            catch (Exception ex)
            {
                erreur = ex;
            }
            bool traitee = false;
            TraitmentComplete?.Invoke(this, erreur, ref traitee);
            if (erreur != null && !traitee)
                Console.Error.WriteLine(erreur);
        }
    }
}
