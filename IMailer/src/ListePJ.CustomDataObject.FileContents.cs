using DesignProgress;
using LienSGBDM;
using System.IO;

namespace IMailer
{
    public partial class ListePJ
    {
        private partial class CustomDataObject
        {
            #region private methods
            /// <summary>
            /// Le contenu de la pièce jointe d'indice Index, lu dans la base
            /// </summary>
            private MemoryStream GetFileContents(Traitment Source, SelectedItem[] SelectedItems, int Index)
            {
                // A null list or an out-of-range index yields null, which GetData then stores as
                // FileContents.
                if (SelectedItems == null || Index < 0 || Index >= SelectedItems.Length)
                    return null;

                // The download goes through a temp file that is deleted in finally, even on
                // failure; the whole content is buffered in memory.
                string fichier = Path.GetTempFileName();
                try
                {
                    piu_Systeme.IMail.MetierMsg.DownloadAttachment(new ContexteFrontEnd(Source), SelectedItems[Index].Attachment, fichier);
                    return new MemoryStream(File.ReadAllBytes(fichier));
                }
                finally
                {
                    File.Delete(fichier);
                }
            }
            #endregion
        }
    }
}
