// Stand-in for the maker's plug-in, licence and progress libraries (PlugIns, IOLicence, DesignProgress).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IOLicence;
using AvForm;
using RepGestionBase;
using TemplateObjet;

namespace IOLicence
{
    public enum CSTRights { Aucun, rfSaisieVte, SaisieObjectif, rfMessagerie }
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

        public class MsgActionEndCallbackArgs : EventArgs
        {
            public bool Success { get; set; }
        }
        public delegate void MsgActionEndCallback(MsgActionEndCallbackArgs Result);

        // Action demandée par un message ; un plug-in qui n'en traite aucune répond par un échec
        public virtual void MsgActionProcess(Form Owner, string[] Args, MsgActionEndCallback Callback)
        {
            Callback(new MsgActionEndCallbackArgs { Success = false });
        }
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

        public class CustomInfosEventArgs : EventArgs
        {
            public string TextInfos { get; set; }
        }

        // Informations que l'entrée montre à côté de son nom (par exemple un nombre de messages)
        public event EventHandler<CustomInfosEventArgs> CustomInfos;

        public void PostCustomInfos(CustomInfosEventArgs Args)
        {
            CustomInfos?.Invoke(this, Args);
        }
    }

    public class PluginManager : IEnumerable<Plugin>
    {
        readonly List<Plugin> _Plugins = new List<Plugin>();
        public static PluginManager DefaultManager { get; } = new PluginManager();

        // Un plug-in de même nom remplace le précédent
        public void Add(Plugin Plugin)
        {
            _Plugins.RemoveAll(p => p.Name == Plugin.Name);
            _Plugins.Add(Plugin);
            _Plugins.Sort((a, b) => a.Priority.CompareTo(b.Priority));
        }

        public Dictionary<string, Plugin> GetPluginsRefList()
        {
            return _Plugins.ToDictionary(p => p.Name);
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
        public override void Launch()
        {
            var form = (Form)Activator.CreateInstance(_Form);
            if (form is VForm vform)
                vform.PluginEntry = this;
            form.Show();
        }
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
        public Traitment(string Title) { this.Title = Title; }
        public string Title { get; set; }
        public object ContextData { get; set; }
        public object ContextReturnData { get; set; }

        public event TraitmentEventHandler TraitmentProc;
        public event TraitmentCompleteEventHandler TraitmentComplete;

        public Traitment OnDo(TraitmentEventHandler Proc)
        {
            TraitmentProc += Proc;
            return this;
        }

        public Traitment OnEnd(TraitmentCompleteEventHandler Complete)
        {
            TraitmentComplete += Complete;
            return this;
        }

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
            try
            {
                TraitmentComplete?.Invoke(this, erreur, ref traitee);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            if (erreur != null && !traitee)
                Console.Error.WriteLine(erreur);
        }
    }
}
