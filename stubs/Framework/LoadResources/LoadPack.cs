// Stand-in for the maker's resource packs: no translation table ships, so a text translates to itself,
// and no image ships, so every image is a blank placeholder.
using System.Drawing;

namespace LoadResources
{
    public static class LoadPack
    {
        public static string Translate(string Texte)
        {
            return Texte;
        }

        public static string Translate(this string Texte, params object[] Rien)
        {
            return Texte;
        }

        public static string StringFormat(string Format, params object[] Valeurs)
        {
            return string.Format(Format, Valeurs);
        }

        public static Image Images(string Nom, int Taille = 16)
        {
            return new Bitmap(Taille, Taille);
        }

        public static Image GetImage(string Nom)
        {
            return new Bitmap(48, 52);
        }
    }
}
