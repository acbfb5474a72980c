// Stand-in for the maker's logger: ULog keeps the entries of a job, ULogInfo is what is handed back.
using System;
using System.Collections.Generic;
using RepGestionBase;

namespace logger
{
    public class ULog
    {
        // Le journal de l'application
        public static ULog AppLog { get; } = new ULog();

        public string Nom { get; private set; } = "";
        public List<string> Entrees { get; } = new List<string>();

        public void Info(string Message)
        {
            Entrees.Add($"[{Nom}] Info : {Message}");
        }

        public void Error(Exception Ex, string Message = null)
        {
            Entrees.Add($"[{Nom}] Erreur : {Message}{(Message == null ? "" : " : ")}{Ex.Message}");
        }

        internal IDisposable Use(string Nom)
        {
            var ancien = this.Nom;
            this.Nom = Nom;
            return new Fin(() => this.Nom = ancien);
        }

        class Fin : IDisposable
        {
            readonly Action _Action;
            public Fin(Action Action) { _Action = Action; }
            public void Dispose() { _Action(); }
        }
    }
}

namespace RepGestionBase
{
    public class ULogInfo
    {
        public ULogInfo(IEnumerable<string> Entrees)
        {
            this.Entrees = new List<string>(Entrees);
        }
        public List<string> Entrees { get; }
    }

    // Progression d'un traitement
    public class ProgressTraitment
    {
        public TemplateObjet.ProgressStats Stats { get; } = new TemplateObjet.ProgressStats();
        public bool Canceled { get; set; }

        public void CancelCheck()
        {
            if (Canceled)
                throw new TemplateObjet.CancelException();
        }
    }
}

namespace TemplateObjet
{
    public class ProgressStats
    {
        public List<ProgressStep> Steps { get; } = new List<ProgressStep>();
        public int CurrentStep { get; private set; }
        public int Maximum { get; private set; }
        public int CurrentNbMade { get; set; }

        public void ClearSteps() { Steps.Clear(); }
        public void AddStep(ProgressStep Step) { Steps.Add(Step); }
        public void ChangeToStep(int Step, int Maximum)
        {
            CurrentStep = Step;
            this.Maximum = Maximum;
        }
    }

    public class ProgressStep
    {
        public ProgressStep(string Titre, string Description, bool Visible)
        {
            this.Titre = Titre;
            this.Description = Description;
        }
        public string Titre { get; }
        public string Description { get; }
    }

    public class CancelException : Exception
    {
        public CancelException() : base("Traitement annulé") { }
    }
}

namespace RepGestionBase
{
    public static class SUlogInfo
    {
        public static ULogInfo GetUlogInfo(logger.ULog ULog)
        {
            return new ULogInfo(ULog.Entrees);
        }
    }
}
