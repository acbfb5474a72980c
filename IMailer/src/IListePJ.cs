namespace IMailer
{
    /// <summary>
    /// Liste de pièces jointes qui range les icônes de leurs types dans son ImageList
    /// </summary>
    public interface IListePJ
    {
        /// <summary>
        /// Expected to return an index usable with the list's ImageList.
        /// </summary>
        int _LookOrCreateIndexFor(string id);
    }
}
