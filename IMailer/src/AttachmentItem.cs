/*
 * Wraps a MetierMsgAttachement as a ListView item. It stores the image index and keeps the name in
 * Txt, not in the item text; ChosenPath starts as an empty string.
 */
using System.Windows.Forms;
using RepGestionBase.Utilitaire.IMessage;

namespace IMailer
{
    class AttachmentItem : ListViewItem
    {
        public MetierMsgAttachement Attachment;
        private const int ImgSize = 60;
        public string Txt;
        public string ChosenPath = "";
        
        public AttachmentItem(string Name, int ImgIndex, MetierMsgAttachement Attachment)
        {
            this.Attachment = Attachment;
            ImageIndex = ImgIndex;
            Txt = Name;
        }
    }
}
