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

        public static string AddSlash(string Texte)
        {
            return (Texte ?? "").Replace("'", "''");
        }

        public static System.Drawing.Image ImgFromBase64(string Base64, ref System.Drawing.SizeF Taille)
        {
            using (var flux = new System.IO.MemoryStream(Convert.FromBase64String(Base64)))
            {
                var image = System.Drawing.Image.FromStream(flux);
                Taille = image.Size;
                return new System.Drawing.Bitmap(image);
            }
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
}

namespace RepCommon
{
    // Description et catégorie des membres d'une énumération
    public static class EnumDescription
    {
        public static string ReturnDescription(object Valeur)
        {
            return Attribut<System.ComponentModel.DescriptionAttribute>(Valeur)?.Description ?? Valeur.ToString();
        }

        public static string ReturnCategory(object Valeur)
        {
            return Attribut<System.ComponentModel.CategoryAttribute>(Valeur)?.Category ?? Valeur.ToString();
        }

        static T Attribut<T>(object Valeur) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(Valeur.GetType().GetField(Valeur.ToString()), typeof(T));
        }
    }
}
