// Stand-in for the maker's internal mail back end (RepGestionBase.Utilitaire.IMessage, piu_Systeme.IMail):
// messages in imessage, one copy per profile and folder in imessageprofil, attachments in piece_jointe with their
// content in blocks in piece_jointe_data; sending notifies NEWMSG to the open mailboxes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using LienSGBDM;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace RepGestionBase.Utilitaire.IMessage
{
    public enum IMailPriorities
    {
        [Description("Basse")] Basse = 90,
        [Description("Normale")] Normale = 50,
        [Description("Haute")] Haute = 10,
    }

    // Une pièce jointe enregistrée
    public class MetierMsgAttachement
    {
        internal MetierMsgAttachement(long NoAttachment, string Name, long Size)
        {
            this.NoAttachment = NoAttachment.ToString();
            this.Name = Name;
            this.Size = Size;
        }
        public string NoAttachment { get; }
        public string Name { get; }
        public long Size { get; }
        public object AttachmentDataSource { get { return null; } }
        public string AttachmentDataSourceFilename { get { return ""; } }
    }

    // Une pièce jointe à envoyer, prise dans un fichier
    public class UMessageAttachment
    {
        UMessageAttachment() { }
        public string Name { get; private set; }
        public string FileName { get; private set; }
        public long Size { get { return new FileInfo(FileName).Length; } }
        internal bool AutoDelete { get; private set; }

        public static UMessageAttachment CreateFromFile(string FileName, string AttachName, object Source, bool AutoDelete)
        {
            return new UMessageAttachment { FileName = FileName, Name = AttachName, AutoDelete = AutoDelete };
        }
    }

    public class UMessageSanitizer
    {
        public UMessageSanitizer(string DefaultDestinataire, object Filtre1, object Filtre2, object Filtre3, bool Strict) { }
    }

    // Les destinataires proposés d'un message
    public class UMessageModele
    {
        internal readonly List<string> Recipients = new List<string>();

        public void AddRecipients(string Recipients)
        {
            this.Recipients.AddRange(UMessage.Noms(Recipients).Where(n => !this.Recipients.Contains(n, StringComparer.OrdinalIgnoreCase)));
        }
    }

    // Un message à envoyer : une copie non lue dans la boîte de réception de chaque destinataire,
    // une copie dans les éléments envoyés de l'expéditeur
    public class UMessage
    {
        internal const int TailleBlock = 65536;
        readonly List<string> _Recipients = new List<string>();
        readonly List<UMessageAttachment> _Attachments = new List<UMessageAttachment>();

        public string Subject { get; set; } = "";
        public IMailPriorities Priority { get; set; } = IMailPriorities.Normale;
        public string SmallBody { get; set; } = "";
        public string BigBody { get; set; } = "";

        internal static IEnumerable<string> Noms(string Liste)
        {
            return (Liste ?? "").Split(';').Select(n => n.Trim()).Where(n => n != "");
        }

        public static string ConvertHtmlMsg(string Texte)
        {
            return System.Net.WebUtility.HtmlEncode(Texte);
        }

        public void AddRecipients(string Recipients) { _Recipients.AddRange(Noms(Recipients)); }
        public void AddAttachment(UMessageAttachment Attachment) { _Attachments.Add(Attachment); }

        static object Profil(ContexteMetier ctx, string Nom)
        {
            return ctx.SQLReader($"SELECT no_profil FROM profil WHERE lower(utilisateur) = lower('{Nom.Replace("'", "''")}')");
        }

        // Les membres de la liste de diffusion du nom : celle de l'expéditeur ou, pour répondre à un message de la liste,
        // celle d'un autre destinataire (Personnes) dont il est membre
        static List<long> Membres(ContexteMetier ctx, string Nom, long Expediteur, List<long> Personnes)
        {
            var membres = ctx.SqlQueryListInt64($@"SELECT no_profil FROM groupe_profil_composition WHERE actif AND no_groupe_profil = (
SELECT g.no_groupe_profil FROM groupe_profil g WHERE g.type = 'LISTE' AND lower(g.nom) = lower('{Nom.Replace("'", "''")}') AND (g.no_profil = {Expediteur}
OR g.no_profil IN ({string.Join(", ", Personnes.DefaultIfEmpty(Expediteur))}) AND EXISTS (SELECT 1 FROM groupe_profil_composition c
WHERE c.no_groupe_profil = g.no_groupe_profil AND c.no_profil = {Expediteur} AND c.actif))
ORDER BY g.no_profil = {Expediteur} DESC LIMIT 1)");
            if (membres.Count == 0)
                throw new InvalidOperationException("Destinataire inconnu : " + Nom);
            return membres;
        }

        public void Send(ContexteMetier ctx)
        {
            long expediteur = ctx.UserParams.No_Profil;
            // Un nom est celui d'un profil, sinon d'une liste de diffusion
            var profils = _Recipients.Select(n => new { Nom = n, Profil = Profil(ctx, n) }).ToList();
            var personnes = profils.Select(p => p.Profil).OfType<long>().ToList();
            var destinataires = profils.SelectMany(p => p.Profil != null ? new List<long> { (long)p.Profil } : Membres(ctx, p.Nom, expediteur, personnes)).Distinct().ToList();
            if (destinataires.Count == 0)
                throw new InvalidOperationException("Aucun destinataire");

            ctx.Transaction(true);
            try
            {
                long no = ctx.Inserer(new InstructionInsert("imessage",
                    new Field("subject", Subject), new Field("fromname", (string)ctx.SQLReader($"SELECT utilisateur FROM profil WHERE no_profil = {expediteur}")),
                    new Field("message", BigBody), new Field("smallbody", SmallBody), new Field("tonames", string.Join(";", _Recipients)),
                    new Field("priority", (int)Priority), new Field("dateposted", DateTime.Now), new Field("havepj", _Attachments.Count > 0 ? 1 : 0)));
                foreach (var d in destinataires)
                    Copie(ctx, no, d, piu_Systeme.IMail.MetierMsg.DirectoryINBOX, 0);
                Copie(ctx, no, expediteur, piu_Systeme.IMail.MetierMsg.DirectorySENT, 1);

                foreach (var pj in _Attachments)
                {
                    var contenu = File.ReadAllBytes(pj.FileName);
                    int blocks = Math.Max(1, (contenu.Length + TailleBlock - 1) / TailleBlock);
                    long noPj = ctx.Inserer(new InstructionInsert("piece_jointe", new Field("no_imessage", no), new Field("nom", pj.Name),
                        new Field("taille", (long)contenu.Length), new Field("total_block", blocks)));
                    for (int i = 0; i < blocks; i++)
                        ctx.Inserer(new InstructionInsert("piece_jointe_data", new Field("no_piece_jointe", noPj), new Field("ordre", i),
                            new Field("data", contenu.Skip(i * TailleBlock).Take(TailleBlock).ToArray())));
                }
                ctx.SQLReader($"NOTIFY newmsg, '{string.Join(";", destinataires)}'");
                ctx.Commit();
            }
            catch
            {
                ctx.RollBack();
                throw;
            }
            foreach (var pj in _Attachments.Where(a => a.AutoDelete))
                File.Delete(pj.FileName);
        }

        static void Copie(ContexteMetier ctx, long NoMessage, long NoProfil, string Dossier, int Lu)
        {
            ctx.Inserer(new InstructionInsert("imessageprofil", new Field("no_imessage", NoMessage), new Field("no_profil", NoProfil),
                new Field("directory", Dossier), new Field("shown", Lu), new Field("date_modified", DateTime.Now)));
        }
    }
}

namespace piu_Systeme.IMail
{
    using RepGestionBase.Utilitaire.IMessage;

    // Un message et ses copies, chargé pour l'utilisateur connecté
    public class MetierMsg : CMetier
    {
        public const string DirectoryINBOX = "INBOX";
        public const string DirectoryANNOUNCE = "ANNOUNCE";
        public const string DirectorySENT = "SENT";
        public const string DirectoryTRASH = "TRASH";

        public enum DefaultBoxes
        {
            [Description(DirectoryINBOX), Category("Boîte de réception")] INBOX,
            [Description(DirectoryANNOUNCE), Category("Annonces")] ANNOUNCE,
            [Description(DirectorySENT), Category("Eléments envoyés")] SENT,
            [Description(DirectoryTRASH), Category("Corbeille")] TRASH,
        }

        TClassTable _Message;

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Message = new TClassTable(Parent, new Ref_Table("imessage", "imessageprofil", "piece_jointe"), ContexteCMetier);
            return new[] { _Message };
        }

        class Ref_Table : TRefTable
        {
            public Ref_Table(string Table, params string[] Enfants)
                : base(Table)
            {
                EvConstruction += (sender, e) =>
                {
                    foreach (var enfant in Enfants)
                        new TClassTables(e.Parent, new Ref_Table(enfant));
                };
            }
        }

        static string Utilisateur { get { return SGBDM.Replicateur.CurrentUser.No_Profil; } }

        IEnumerable<TClassTable> Copies(string NoProfil)
        {
            return _Message.GetTables("imessageprofil").Where(c => c["no_profil"].ToString() == NoProfil);
        }

        public void Load(ContexteMetier ContexteMetier, string NoMail)
        {
            Load(ContexteMetier, new ChampWhere("imessage", $"imessage.no_imessage = {long.Parse(NoMail)}", "", ""));
        }

        public string Subject { get { return (string)_Message["subject"]; } }
        public string SenderName { get { return (string)_Message["fromname"]; } }
        public DateTime DateSent { get { return (DateTime)_Message["dateposted"]; } }
        public string HTMLMessageBody { get { return "<html><body>" + _Message["message"] + "</body></html>"; } }
        public bool HavePJ { get { return Attachments.Count > 0; } }

        public List<MetierMsgAttachement> Attachments
        {
            get { return _Message.GetTables("piece_jointe").Select(p => new MetierMsgAttachement((long)p["no_piece_jointe"], (string)p["nom"], (long)p["taille"])).ToList(); }
        }

        public string GetOriginalToName() { return (string)_Message["tonames"]; }
        public IEnumerable<string> GetDestinataires() { return UMessage.Noms(GetOriginalToName()); }

        // Le dossier de la copie du profil (sa copie reçue plutôt qu'envoyée)
        public string GetCurrentDirectory(string NoProfil)
        {
            return Copies(NoProfil).Select(c => (string)c["directory"]).OrderBy(d => d == DirectorySENT).FirstOrDefault();
        }

        // Marque lues les copies de l'utilisateur ; vrai si l'une ne l'était pas
        public bool MarkReaded(ContexteMetier ContexteMetier)
        {
            var nonLues = Copies(Utilisateur).Where(c => (int)c["shown"] == 0).ToList();
            foreach (var c in nonLues)
                c["shown"] = 1;
            if (nonLues.Count > 0)
                Sauvegarde(ContexteMetier);
            return nonLues.Count > 0;
        }

        public void SetDirectory(string Directory, string CurrentDirectory, string NoProfil)
        {
            foreach (var c in Copies(NoProfil).Where(c => (string)c["directory"] == CurrentDirectory).Take(1))
            {
                c["directory"] = Directory;
                c["date_modified"] = DateTime.Now;
            }
        }

        public void MoveTo(ContexteMetier ContexteMetier, string Directory, string CurrentDirectory)
        {
            SetDirectory(Directory, CurrentDirectory, Utilisateur);
            Sauvegarde(ContexteMetier);
        }

        public void AllCopiesToTrash()
        {
            foreach (var c in Copies(Utilisateur))
                SetDirectory(DirectoryTRASH, (string)c["directory"], Utilisateur);
        }

        public static void MultiMove(ContexteMetier ContexteMetier, string From, string To, IEnumerable<string> NoMails)
        {
            ContexteMetier.SQLReader($@"UPDATE imessageprofil SET directory = '{To.Replace("'", "''")}', date_modified = now()
WHERE no_profil = {long.Parse(Utilisateur)} AND directory = '{From.Replace("'", "''")}' AND no_imessage IN ({RepCommon.StringSQL.GenerationIN(NoMails.Select(long.Parse))})");
        }

        public static void EmptyTrash(ContexteMetier ContexteMetier, string NoProfil)
        {
            Supprimer(ContexteMetier, $"no_profil = {long.Parse(NoProfil)} AND directory = '{DirectoryTRASH}'");
        }

        public static void DeleteFromTrash(ContexteMetier ContexteMetier, string NoProfil, List<string> NoIMessageProfils)
        {
            Supprimer(ContexteMetier, $"no_profil = {long.Parse(NoProfil)} AND directory = '{DirectoryTRASH}' AND no_imessageprofil IN ({RepCommon.StringSQL.GenerationIN(NoIMessageProfils.Select(long.Parse))})");
        }

        // Supprime des copies, puis les messages qui n'en ont plus
        static void Supprimer(ContexteMetier ContexteMetier, string Where)
        {
            ContexteMetier.Transaction(true);
            try
            {
                ContexteMetier.SQLReader("DELETE FROM imessageprofil WHERE " + Where);
                ContexteMetier.SQLReader("DELETE FROM imessage m WHERE NOT EXISTS (SELECT 1 FROM imessageprofil mp WHERE mp.no_imessage = m.no_imessage)");
                ContexteMetier.Commit();
            }
            catch
            {
                ContexteMetier.RollBack();
                throw;
            }
        }

        // Écrit le contenu de la pièce jointe, bloc après bloc, dans le fichier
        public static void DownloadAttachment(ContexteMetier ContexteMetier, MetierMsgAttachement Attachment, string FileName)
        {
            using (var fichier = File.Create(FileName))
                ContexteMetier.SQLReader($"SELECT data FROM piece_jointe_data WHERE no_piece_jointe = {long.Parse(Attachment.NoAttachment)} ORDER BY ordre", data =>
                {
                    var block = (byte[])data.DataReader.GetValue(0);
                    fichier.Write(block, 0, block.Length);
                });
        }

        // L'icône du profil (base 64), "-1" sans icône
        public static string LoadProfilIcon(ContexteMetier ContexteMetier, string Name)
        {
            return (string)ContexteMetier.SQLReader($"SELECT icone FROM profil WHERE utilisateur = '{(Name ?? "").Replace("'", "''")}'") ?? "-1";
        }
    }
}

namespace RepGestionSQL
{
    // Lecture directe : DatasTraitment reçoit le lecteur de la requête
    public class SQLDirectReader
    {
        public delegate void DataTraitmentEventHandler(SQLDirectReader Reader, SQLReaderResult SqlDataResult);

        readonly string _Sql;
        public SQLDirectReader(ISqlConnectionsPool Pool, string Sql)
        {
            _Sql = Sql;
        }

        public event DataTraitmentEventHandler DatasTraitment;

        public void Execute(ProgressTraitment Source) { Executer(); }
        public void Execute(System.Windows.Forms.IWin32Window Owner) { Executer(); }

        void Executer()
        {
            using (var cmd = new ContexteMetier().Command(_Sql))
            using (var reader = cmd.ExecuteReader())
                DatasTraitment?.Invoke(this, new SQLReaderResult(reader));
        }
    }
}
