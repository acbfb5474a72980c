/*
 * Wraps a UMessageAttachment as a ListView item. It stores the image index and keeps the name in
 * Txt, not in the item text; Pourcentage starts at 0 and ChosenPath as an empty string.
 */
using System.Windows.Forms;
using RepGestionBase.Utilitaire.IMessage;

namespace IMailer
{
    class AttachmentUItem : ListViewItem
    {
        public UMessageAttachment Attachment;

        public int Pourcentage;
        
        private const int ImgSize = 60;
        public string Txt;
        public string ChosenPath = "";
        
        public AttachmentUItem(string Name, int ImgIndex, UMessageAttachment Attachment)
        {
            this.Attachment = Attachment;
            ImageIndex = ImgIndex;
            Txt = Name;
        }
    }
}
