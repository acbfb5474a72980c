// Stand-in for the maker's resource packs: no translation table ships, so a text translates to itself.
namespace LoadResources
{
    public static class LoadPack
    {
        public static string Translate(string Texte)
        {
            return Texte;
        }
    }
}
