// Stand-in for the maker's RepCommon library: constants, SQL string helpers, progress steps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RepCommon.Constantes
{
    public enum RepPriorities { LocalSynchrone, LocalAsync }
    public enum JobTypes { LocalSynchrone, GlobalSynchrone }
}

namespace RepCommon
{
    public enum TypeRW { Read, ReadWrite }

    public static class StringSQL
    {
        public static string GenerationIN(IEnumerable<long> Liste)
        {
            return Liste.Any() ? string.Join(",", Liste) : "NULL";
        }

        public static string FormatSQLDate(DateTime Date)
        {
            return Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static DateTime FromSQLDateTime(string Date)
        {
            return DateTime.Parse(Date, System.Globalization.CultureInfo.InvariantCulture);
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
}
