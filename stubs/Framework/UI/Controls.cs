// Stand-ins for the maker's UI controls (VegaControl, AvForm, AvTextBox, AvControl, GraphStat, LienSGBDM.UIs):
// each derives from the matching Windows Forms control, with the extra members that the project's code uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RepGestionBase;

namespace VegaControl
{
    public class VLabel : Label { }
    public class VButton : Button { }
    public class VPanel : Panel { }
    public class VGroupBox : GroupBox { }
    public class VRadioButton : RadioButton { }
    public class VCheckBox : CheckBox { }
    public class VNumericUpDown : NumericUpDown { }
    public class VTabControl : TabControl { }
    public class VTabPage : TabPage { }
    public class VSplitContainer : SplitContainer { }
    public class VTextBox : TextBox { }
    public class VUserControl : UserControl { }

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

    // Groupe repliable : un clic sur son titre le replie ou le déplie
    public class VRetractGroup2 : GroupBox
    {
        bool _IsCollapsed;
        public VRetractGroup2()
        {
            Click += (s, e) => IsCollapsed = !IsCollapsed;
        }
        public Size CollapseSize { get; set; } = new Size(100, 20);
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
}

namespace VegaControl.Templates
{
    public class VButtonTemplate : Button { }
}

namespace AvForm
{
    public class VForm : Form
    {
        public bool AuthorizePlugin { get; set; } = true;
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

        public string GetWhere(string Colonne)
        {
            return $"{Colonne} = '{Text.Replace("'", "''")}'";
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
