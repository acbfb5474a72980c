// Stand-ins for the maker's UI controls (VegaControl, AvForm, AvTextBox, AvControl, GraphStat, LienSGBDM.UIs):
// each derives from the matching Windows Forms control, with the extra members that the project's code uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RepGestionBase;

namespace VegaControl
{
    public enum PanelExStyle { Aucun, DoubleBuffered }
    public enum TypeTriEnum { Aucun, Intelligent }

    public class VLabel : Label
    {
        public bool ColorFix { get; set; }

        // Mono ne dessine pas une ligne de texte plus haute que l'étiquette : elle garde au moins la hauteur de sa police
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, Math.Max(height, Font.Height + 1), specified);
        }
    }
    public class VButton : Button { }
    public class VPanel : Panel { public PanelExStyle ExStyle { get; set; } }
    public class VGroupBox : GroupBox { }
    public class VRadioButton : RadioButton { }
    public class VCheckBox : CheckBox { }
    public class VNumericUpDown : NumericUpDown { }
    public class VTabControl : TabControl { }
    public class VTabPage : TabPage { }
    public class VSplitContainer : SplitContainer { }
    public class VToolStrip : ToolStrip { }
    public class VToolStripButton : ToolStripButton { }
    public class VPictureBox : PictureBox { public string ImageFromIconPack { get; set; } }
    public class VContextMenu : ContextMenu
    {
        public Color ColorBar { get; set; }
        public Image IconMenu { get; set; }
    }

    public class VMenuItem : MenuItem
    {
        public VMenuItem() { }
        public VMenuItem(string Text, EventHandler Click) : base(Text, Click) { }
        public Image Image { get; set; }
        public string ImageFromIconPack { get; set; }
        public bool ActiveChecked { get; set; }
    }

    public class VTextBox : TextBox
    {
        public bool ForceColor { get; set; }
        public bool SupportTransparency { get; set; }
        public string TextInterieur { get; set; }
    }

    public class VUserControl : UserControl
    {
        protected ToolTip vToolTip = new ToolTip();
    }

    // Trait horizontal
    public class VSeparator : Label
    {
        public VSeparator()
        {
            AutoSize = false;
            Height = 2;
            BorderStyle = BorderStyle.Fixed3D;
        }
    }

    // Bouton du titre d'un VRetractGroup2
    public class VRetractGroupBouton : Component
    {
        internal readonly Button Bouton = new Button { AutoSize = true, Dock = DockStyle.Right };
        public VRetractGroupBouton()
        {
            Bouton.Click += (s, e) => PerformClick();
        }
        public string Text { get { return Bouton.Text; } set { Bouton.Text = value; } }
        public bool Enabled { get { return Bouton.Enabled; } set { Bouton.Enabled = value; } }
        public string ImageFromIconPack { get; set; }
        public event EventHandler Click;
        public void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    // Groupe repliable : un titre (un clic le replie ou le déplie), ses boutons, et son contenu
    public class VRetractGroup2 : UserControl
    {
        readonly Panel _Titre = new Panel { Dock = DockStyle.Top, Height = 22 };
        readonly Label _Libelle = new Label { Dock = DockStyle.Fill, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        bool _IsCollapsed;

        public class Boutons : List<VRetractGroupBouton>
        {
            readonly VRetractGroup2 _Groupe;
            internal Boutons(VRetractGroup2 Groupe) { _Groupe = Groupe; }
            public new void AddRange(IEnumerable<VRetractGroupBouton> Liste)
            {
                foreach (var b in Liste)
                {
                    Add(b);
                    _Groupe._Titre.Controls.Add(b.Bouton);
                }
            }
        }

        public VRetractGroup2()
        {
            Buttons = new Boutons(this);
            vPanelContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // la taille du contenu à la conception : les ancrages de ses contrôles s'y rapportent
            vPanelContainer.Bounds = new Rectangle(18, 22, 778, 54);
            _Titre.Controls.Add(_Libelle);
            Controls.Add(vPanelContainer);
            Controls.Add(_Titre);
            _Libelle.Click += (s, e) => IsCollapsed = !IsCollapsed;
        }

        public Panel vPanelContainer { get; } = new Panel();
        public Boutons Buttons { get; }
        public bool NePasSauvegarder { get; set; }
        public string Title { get { return _Libelle.Text; } set { _Libelle.Text = value; } }
        public Size CollapseSize { get; set; } = new Size(100, 22);
        public Size ExpandSize { get; set; } = new Size(100, 100);
        public event EventHandler Collapsed;
        public event EventHandler Expanded;

        public bool IsCollapsed
        {
            get { return _IsCollapsed; }
            set
            {
                _IsCollapsed = value;
                Size = value ? CollapseSize : ExpandSize;
                (value ? Collapsed : Expanded)?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    // L'imprimante : un périphérique ; chaque document imprimé est écrit, en texte, dans son dossier
    public static class Imprimante
    {
        public static string Dossier { get { return RepCommon.Reglages.Get("Imprimante", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "norteRo-imprimante")); } }

        public static string Imprimer(string Titre, string Texte)
        {
            System.IO.Directory.CreateDirectory(Dossier);
            var fichier = System.IO.Path.Combine(Dossier, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt");
            System.IO.File.WriteAllText(fichier, Titre + Environment.NewLine + Texte);
            return fichier;
        }
    }

    // Stand-in d'un moteur de rendu HTML : garde DocumentText, en montre le texte et les liens ;
    // suivre un lien (Navigate) lève Navigating comme le contrôle réel
    public class VWebBrowser : Panel
    {
        readonly TextBox _Texte = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, BackColor = SystemColors.Window };
        readonly FlowLayoutPanel _Liens = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
        string _DocumentText = "";

        public VWebBrowser()
        {
            Controls.Add(_Texte);
            Controls.Add(_Liens);
        }

        public bool AllowNavigation { get; set; } = true;
        public bool AllowWebBrowserDrop { get; set; }
        public bool IsWebBrowserContextMenuEnabled { get; set; }
        public bool WebBrowserShortcutsEnabled { get; set; }
        public event WebBrowserNavigatingEventHandler Navigating;

        public string DocumentText
        {
            get { return _DocumentText; }
            set
            {
                _DocumentText = value ?? "";
                Afficher();
            }
        }

        // Le texte de la page, sans balises
        public string Texte { get { return _Texte.Text; } }

        void Afficher()
        {
            var html = System.Text.RegularExpressions.Regex.Replace(_DocumentText, @"<(style|script)[^>]*>.*?</\1>", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"\s+", " ");
            html = System.Text.RegularExpressions.Regex.Replace(html, @"\s*<\s*(br|/p|/div|/tr|/li|/h\d)\s*/?>\s*", "\r\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            html = System.Text.RegularExpressions.Regex.Replace(html, @"(\r\n){2,}", "\r\n");
            _Texte.Text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(html, "<[^>]*>", "")).Trim();
            _Liens.Controls.Clear();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(_DocumentText, "<a[^>]*href=[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline))
            {
                var lien = new LinkLabel { AutoSize = true, Text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(m.Groups[2].Value, "<[^>]*>", "")), Tag = System.Net.WebUtility.HtmlDecode(m.Groups[1].Value) };
                lien.LinkClicked += (s, e) => Navigate((string)((LinkLabel)s).Tag);
                _Liens.Controls.Add(lien);
            }
        }

        // Mono ne lit pas un mailto: qui nomme son destinataire : il passe sous sa forme ?to=
        public void Navigate(string Url)
        {
            if (!Uri.TryCreate(new Uri("about:blank"), Url, out var uri) && Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                uri = new Uri("mailto:?to=" + Uri.EscapeDataString(Url.Substring(7).Trim()));
            // Only Navigating is raised here. AllowNavigation is not checked, setting Cancel in a
            // handler changes nothing, and no page is loaded, so DocumentText stays as it was.
            Navigating?.Invoke(this, new WebBrowserNavigatingEventArgs(uri, ""));
        }

        /// <summary>
        /// The option is ignored. The text and links are rebuilt from the stored DocumentText, and
        /// nothing is fetched again.
        /// </summary>
        public void Refresh(WebBrowserRefreshOption Option) { Afficher(); }
        /// <summary>
        /// Nothing reaches a printer. The form title and the page's plain text go through
        /// Imprimante into a text file, whereas the Windows Forms WebBrowser.Print sends the
        /// document to the default printer.
        /// </summary>
        public void Print() { Imprimante.Imprimer(FindForm()?.Text ?? "", Texte); }
        /// <summary>
        /// No dialog opens, and this prints just as Print does, whereas the Windows Forms
        /// WebBrowser.ShowPrintDialog first shows the print dialog.
        /// </summary>
        public void ShowPrintDialog() { Print(); }
    }

    // Liste des descriptions d'une énumération ; SelectedItem rend la valeur
    public class AvComboBoxEnum : ComboBox
    {
        class Element
        {
            public object Valeur;
            public string Description;
            public override string ToString() { return Description; }
        }

        string _Enumeration;
        public AvComboBoxEnum()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            SelectedIndexChanged += (s, e) => DataChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler DataChanged;
        public TypeTriEnum SortMode { get; set; }
        // Le dessin des éléments reste celui du ComboBox
        public new DrawMode DrawMode { get; set; }
        public Color BackColor_ligne1 { get; set; }
        public Color BackColor_ligne2 { get; set; }
        public Color ForeColor_ligne1 { get; set; }
        public Color ForeColor_ligne2 { get; set; }

        public string Enumeration
        {
            get { return _Enumeration; }
            set
            {
                _Enumeration = value;
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(value)).First(t => t != null);
                Items.Clear();
                foreach (var champ in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                    Items.Add(new Element
                    {
                        Valeur = champ.GetValue(null),
                        Description = champ.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault()?.Description ?? champ.Name
                    });
            }
        }

        [Browsable(false)]
        public new object SelectedItem
        {
            get { return (base.SelectedItem as Element)?.Valeur; }
            set { base.SelectedItem = Items.Cast<Element>().FirstOrDefault(e => Equals(e.Valeur, value)); }
        }
    }
}

namespace VegaControl.Templates
{
    public enum VButtonTemplateType { Aucun, Validate, Cancel }

    public class VButtonTemplate : Button
    {
        public VButtonTemplateType ButtonTemplate { get; set; }
        public int IconSize { get; set; }
        public string ImageFromIconPack { get; set; }
        public bool MultiLineLabel { get; set; }
    }
}

namespace AvForm
{
    public class VForm : Form
    {
        protected ToolTip vToolTip = new ToolTip();
        public bool AuthorizePlugin { get; set; } = true;
        // L'entrée de plug-in qui a ouvert la fenêtre
        public PlugIns.PluginEntry PluginEntry { get; set; }
        public event EventHandler ApresParentReactive;

        public void ShowOwned(Form Owner)
        {
            FormClosed += (s, e) => ApresParentReactive?.Invoke(this, EventArgs.Empty);
            Show(Owner);
        }
    }

    public class AvDate : DateTimePicker
    {
        public AvDate()
        {
            Format = DateTimePickerFormat.Short;
            ValueChanged += (s, e) => DataChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler DataChanged;

        [Browsable(false)]
        public DateTime Date { get { return Value.Date; } set { Value = value.Date; } }
    }

    // Message d'erreur de la base
    public class BddMessageManager : Form
    {
        public BddMessageManager(Form Owner, string Titre, string Message)
        {
            Text = Titre;
            this.Owner = Owner;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Message });
            var ok = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}

namespace AvTextBox
{
    // Saisie d'une entité par son numéro, avec son libellé lu dans la table
    public class AvRecherche : TextBox
    {
        string _Valide = "";
        protected AvRecherche(string Table)
        {
            this.Table = Table;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Valider(); };
            Leave += (s, e) => Valider();
        }
        protected string Table { get; }
        public event EventHandler DataChanged;

        [Browsable(false)]
        public string ContenuText { get { return Text; } set { Text = _Valide = value; } }

        public string InfosLibelle
        {
            get
            {
                if (!long.TryParse(Text, out var no))
                    return "";
                return Convert.ToString(new ContexteMetier().SQLReader($"SELECT nom FROM {Table} WHERE no_{Table} = {no}"));
            }
        }

        void Valider()
        {
            if (Text == _Valide)
                return;
            _Valide = Text;
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AvMagasin : AvRecherche { public AvMagasin() : base("magasin") { } }
    public class AvVendeur : AvRecherche { public AvVendeur() : base("vendeur") { } }
    public class AvSelectDays : CheckedListBox { }

    public class AvRechFile : TextBox
    {
        public enum table { Magasin, Vendeur }
        public table TableToUse { get; set; }
    }

    // Contrôle de saisie d'un montant
    public class AvRControlMonetaire : Listes.IControlSaisie
    {
        public bool Controle(string Texte, out object Valeur)
        {
            var ok = decimal.TryParse(Texte.Replace(" ", ""), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out var d)
                || decimal.TryParse(Texte, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out d);
            Valeur = d;
            return ok;
        }
    }
}

namespace AvControl
{
    public class AvMultiMag : CheckedListBox { }
    public class AvMultiVendeurs : CheckedListBox { }
}

namespace GraphStat
{
    // Graphique : stand-in d'un moteur de rendu, un simple panneau
    public class Statistique : Panel { }
}

namespace LienSGBDM.UIs
{
    public class FileSchema : TextBox { }
    public class SchemaNumericUpDown : NumericUpDown { }
}
