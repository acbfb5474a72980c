// Stand-ins for small pieces of the maker's libraries used by the plug-ins: date helpers and store information.
using System;

namespace TemplateObjet
{
    public enum JourBase { Aucun6, Lundi, Mardi, Mercredi, Jeudi, Vendredi, Samedi, Dimanche }
}

namespace TemplateObjet.API
{
    public static class FormatDate
    {
        // Le même jour de la semaine, 52 semaines plus tôt
        public static DateTime MemeJourAnn_1(this DateTime Date)
        {
            return Date.AddDays(-364);
        }
    }
}

namespace InfosReaders
{
    public class InfosMagasin
    {
        public string Surcom { get; set; } = "";
    }
}
