using System;
using RepCommon;
using TemplateObjet.ParamsControl;

namespace Objectif
{
    //nécessaire pour formatter la date de la journée de vente comme elle est dans les vues sql
    //spécifité propre à Objectif du fait que le détail des objectifs est liée à la FO_DOC et non au sd_tra
    //(la manière de calculer la date de la journée de vente ayant une histoire différente)
    public static class ProcedureFormatageJournee
    {
        public static string PJourneeDeVente( IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader )
        {
            string Result;
            try
            {
                // Day-of-week text, a space, then the day number. Reader[0] must be a DateTime.
                // Any exception yields an empty string.
                Result = RepCommon.ProcedureFormatage.PJourSemaine(UserParams, IDonneeTransform, Reader) + " " + ((DateTime)Reader[0]).Day;
            }
            catch
            {
                Result = "";
            }

            return Result;
        }
    }
}
