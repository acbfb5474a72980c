/*
 * Provides a resizable tool window that holds one search control. The control looks up people and
 * addresses in the membre, profil, fournisseur and contactfournisseur tables, and writes each
 * matching row as an HTML block. It overrides four hooks of its search base: GetSqlQueries,
 * GetSqlSearchFields, GetCSS and FormatAnswer. All four queries return eighteen columns in the
 * same order, with empty literals filling any gaps. Because of this, FormatAnswer can read every
 * row by position, whichever table it came from.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using LienSGBDM;
using AvForm;
using AvControl;
using LienSGBDM.UIs;
using RepGestionSQL;
using RepGestionSQL.SQLType;
using LoadResources;

namespace IMailer
{
    /// <summary>
    /// Summary description for Annuaire.
    /// </summary>
    public class Annuaire : VForm
    {
        /// <summary>
        /// Designer container. Nothing in InitializeComponent below assigns it, so it stays null
        /// and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The only child control. It is anchored on all four sides, so it keeps its margins as the
        /// window is resized, and it is set up with a cap of 2000 answers.
        /// </summary>
        private IMailer.AnnuaireCtrl annuaireCtrl1;
        
        /// <summary>
        /// Builds the child control and the form layout; no other setup happens here.
        /// </summary>
        public Annuaire()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer container only on explicit disposal, then defers to the base
        /// class.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.annuaireCtrl1 = new IMailer.AnnuaireCtrl();
            this.SuspendLayout();
            // 
            // annuaireCtrl1
            // 
            this.annuaireCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.annuaireCtrl1.BackColor = System.Drawing.SystemColors.Control;
            this.annuaireCtrl1.Location = new System.Drawing.Point(4, 8);
            this.annuaireCtrl1.Name = "annuaireCtrl1";
            this.annuaireCtrl1.NbMaxAnswer = 2000;
            this.annuaireCtrl1.Size = new System.Drawing.Size(289, 354);
            this.annuaireCtrl1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.annuaireCtrl1, "");
            // 
            // Annuaire
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(299, 368);
            this.Controls.Add(this.annuaireCtrl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(307, 394);
            this.Name = "Annuaire";
            this.Text = "Annuaire";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }
        #endregion
    }

    public class AnnuaireCtrl : SqlSearcher
    {
        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public AnnuaireCtrl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Shared column layout: 0 name, 1 first name, 2 ident, 3 email, 4 and 5 phones, 6 fax, 7
        /// and 8 further emails, 9 company or store name, 10 to 12 address lines, 13 postal code,
        /// 14 city, 15 province, 16 country, 17 row key. FormatAnswer reads by these positions, so
        /// adding or reordering a field in one query breaks the display for that source.
        /// </summary>
        protected override SQLSelectQuery[] GetSqlQueries()
        {
            // Members get their address through familleclient. The LEFT JOINs keep members that
            // have no address, in which case columns 9 to 16 come back NULL.
            SQLSelectQuery ClientQ = new SQLSelectQuery(TableType.CLIENT);
            ClientQ.AddSelectField("m.nom");
            ClientQ.AddSelectField("m.prenom");
            ClientQ.AddSelectField("m.ident");
            ClientQ.AddSelectField("m.mail");
            ClientQ.AddSelectField("m.tel1");
            ClientQ.AddSelectField("m.tel2");
            // This source has nothing for columns 6 to 8, so empty literals hold their places.
            ClientQ.AddSelectField("''");
            ClientQ.AddSelectField("''");
            ClientQ.AddSelectField("''");
            ClientQ.AddSelectField("a.raisonsociale");
            ClientQ.AddSelectField("a.adresse1");
            ClientQ.AddSelectField("a.adresse2");
            ClientQ.AddSelectField("a.adresse3");
            ClientQ.AddSelectField("a.code_postal");
            ClientQ.AddSelectField("a.ville");
            ClientQ.AddSelectField("pa.province");
            // The country is upper-cased in SQL so every source shows it the same way.
            ClientQ.AddSelectField("UPPER(pa.pays)");
            // Column 17 is the row key. It lies past the first nine columns, so it is neither
            // searched nor displayed.
            ClientQ.AddSelectField("m.no_membre");
            ClientQ.FromClause = "membre AS m LEFT JOIN familleclient AS fc ON (fc.no_familleclient = m.no_familleclient) LEFT JOIN adresses AS a ON (a.no_adresses = fc.no_adresses) LEFT JOIN pays AS pa ON (pa.no_pays = a.no_pays)";

            // Profiles take their address and name columns from the linked magasin row, and
            // p.poste fills the second phone column.
            SQLSelectQuery MagasinQ = new SQLSelectQuery(TableType.PROFIL);
            MagasinQ.AddSelectField("p.utilisateur");
            MagasinQ.AddSelectField("''");
            MagasinQ.AddSelectField("''");
            MagasinQ.AddSelectField("p.email");
            MagasinQ.AddSelectField("p.tel");
            MagasinQ.AddSelectField("p.poste");
            MagasinQ.AddSelectField("''");
            MagasinQ.AddSelectField("''");
            MagasinQ.AddSelectField("''");
            MagasinQ.AddSelectField("m.nom");
            MagasinQ.AddSelectField("m.adresse1");
            MagasinQ.AddSelectField("m.adresse2");
            MagasinQ.AddSelectField("m.adresse3");
            MagasinQ.AddSelectField("m.code_postal");
            MagasinQ.AddSelectField("m.ville");
            MagasinQ.AddSelectField("pa.province");
            MagasinQ.AddSelectField("UPPER(pa.pays)");
            MagasinQ.AddSelectField("no_profil");
            MagasinQ.FromClause = "profil AS p LEFT JOIN magasin AS m ON (m.no_magasin = p.no_magasin) LEFT JOIN pays AS pa ON (pa.no_pays = m.no_pays)";

            // First supplier source, the fournisseur row itself. Its three mail columns fill
            // positions 3, 7 and 8, and there is no company-name column.
            SQLSelectQuery F1Q = new SQLSelectQuery(TableType.FOURNISSEUR);
            F1Q.AddSelectField("f.nom");
            F1Q.AddSelectField("''");
            F1Q.AddSelectField("''");
            F1Q.AddSelectField("f.mail_sc");
            F1Q.AddSelectField("f.tel1");
            F1Q.AddSelectField("f.tel2");
            F1Q.AddSelectField("f.fax");
            F1Q.AddSelectField("f.mail_sl");
            F1Q.AddSelectField("f.mail_su");
            F1Q.AddSelectField("''");
            F1Q.AddSelectField("f.adresse1");
            F1Q.AddSelectField("f.adresse2");
            F1Q.AddSelectField("f.adresse3");
            F1Q.AddSelectField("f.code_postal");
            F1Q.AddSelectField("f.ville");
            F1Q.AddSelectField("pa.province");
            F1Q.AddSelectField("UPPER(pa.pays)");
            F1Q.AddSelectField("no_fournisseur");
            F1Q.FromClause = "fournisseur AS f LEFT JOIN pays AS pa ON (pa.no_pays = f.no_pays)";

            // Second source also tagged FOURNISSEUR: contactfournisseur rows, which have a first
            // name and two emails.
            SQLSelectQuery F2Q = new SQLSelectQuery(TableType.FOURNISSEUR);
            F2Q.AddSelectField("cf.nom");
            F2Q.AddSelectField("cf.prenom");
            F2Q.AddSelectField("''");
            F2Q.AddSelectField("cf.mail1");
            F2Q.AddSelectField("cf.tel1");
            F2Q.AddSelectField("cf.tel2");
            F2Q.AddSelectField("cf.fax");
            F2Q.AddSelectField("cf.mail2");
            F2Q.AddSelectField("''");
            F2Q.AddSelectField("''");
            F2Q.AddSelectField("cf.adresse1");
            F2Q.AddSelectField("cf.adresse2");
            F2Q.AddSelectField("cf.adresse3");
            F2Q.AddSelectField("cf.code_postal");
            F2Q.AddSelectField("cf.ville");
            F2Q.AddSelectField("pa.province");
            F2Q.AddSelectField("UPPER(pa.pays)");
            F2Q.AddSelectField("no_contactfournisseur");
            F2Q.FromClause = "contactfournisseur AS cf LEFT JOIN pays AS pa ON (pa.no_pays = cf.no_pays)";

            SQLSelectQuery[] Result = {
                ClientQ,
                MagasinQ,
                F1Q,
                F2Q
            };

            return Result;
        }


        /// <summary>
        /// Picks the columns to match against. Only the first nine select fields are looked at, and
        /// empty literals and names starting with no_ are dropped. For the membre query this gives
        /// m.nom, m.prenom, m.ident, m.mail, m.tel1 and m.tel2, so address columns are never
        /// searched.
        /// </summary>
        protected override string[] GetSqlSearchFields(SQLSelectQuery Query)
        {
            List<string> List = new List<string>();
            // Count of fields still to look at. It reaches 0 after the ninth field, which triggers
            // the break.
            int NumField = 9;
            foreach (string Field in Query.GetSelectFieldsCopy())
            {
                // The prefix test is on the raw text, so a qualified key such as m.no_membre
                // passes it and is kept out only by the nine-field limit.
                if (!Field.StartsWith("no_") && Field != "''")
                    List.Add(Field);

                NumField--;

                if (NumField <= 0)
                    break;
            }

            return List.ToArray();
        }


        /// <summary>
        /// Appends the base styles first, then rules for the result table and for the .re header
        /// block that FormatAnswer writes.
        /// </summary>
        protected override void GetCSS(StringBuilder HTMLOut)
        {
            base.GetCSS(HTMLOut);

            HTMLOut.AppendLine("tr { vertical-align: top; }");
            HTMLOut.AppendLine("li { padding: 1ex 0; margin: 0; }");
            HTMLOut.AppendLine("td { padding: 0 0.5em; margin: 0 }");
            HTMLOut.AppendLine(".re { padding: 0 0.5em; margin: 0 }");
        }


        /// <summary>
        /// Writes one row as a highlighted header followed by a two-cell table. Contact columns 3
        /// to 8 go on the left and address columns 9 to 16 on the right.
        /// </summary>
        protected override void FormatAnswer(StringBuilder HTMLOut, Dictionary<string,bool> SearchedWords, System.Data.IDataReader Result)
        {
            HTMLOut.AppendLine("<div class=\"ipt\">");

            HTMLOut.AppendLine("<div class=\"re\">");
            
            // The header is ident upper-cased, name upper-cased and first name lower-cased, joined
            // by spaces. With ident empty, name "ab" and first name "Cd", it is " AB cd". The same
            // text is the display name in each mailto link.
            string Res = Result.GetString(2).ToUpper() + " " + Result.GetString(0).ToUpper() + " " + Result.GetString(1).ToLower();

            HTMLOut.AppendLine(HighLight(SearchedWords, Res));

            HTMLOut.AppendLine("</div>");

            HTMLOut.AppendLine("</div>");

            HTMLOut.AppendLine("<table width=\"100%\"><tr><td width=\"50%\">");

            // Contact columns are shown only when not empty. The screen order is phone, phone 2,
            // fax, then the three emails, which differs from the column order.
            string Field = Result.GetString(4);
            if (Field != "")
            {
                // Each label is passed through LoadPack.Translate before output.
                HTMLOut.Append(LoadPack.Translate("Téléphone :"));
                HTMLOut.Append(" ");
                HTMLOut.Append(HighLight(SearchedWords, Field));
                HTMLOut.Append("<br/>");
            }

            Field = Result.GetString(5);
            if (Field != "")
            {
                HTMLOut.Append(LoadPack.Translate("Téléphone 2 :"));
                HTMLOut.Append(" ");
                HTMLOut.Append(HighLight(SearchedWords, Field));
                HTMLOut.Append("<br/>");
            }

            Field = Result.GetString(6);
            if (Field != "")
            {
                HTMLOut.Append(LoadPack.Translate("Fax :"));
                HTMLOut.Append(" ");
                HTMLOut.Append(HighLight(SearchedWords, Field));
                HTMLOut.Append("<br/>");
            }

            Field = Result.GetString(3);
            if (Field != "")
            {
                HTMLOut.Append(LoadPack.Translate("Email :"));
                HTMLOut.Append(" ");
                // The whole mailto target, including the display name and angle brackets, is
                // HTML-encoded so it fits inside the href attribute. The visible text is the
                // highlighted address.
                HTMLOut.Append("<a href=\"" + System.Net.WebUtility.HtmlEncode("mailto: " + Res + " <" + Field + ">") + "\" title=\"" + System.Net.WebUtility.HtmlEncode(LoadPack.Translate("Lui envoyer un mail")) + "\">");
                HTMLOut.Append(HighLight(SearchedWords, Field));
                HTMLOut.AppendLine("</a>");
                HTMLOut.Append("<br/>");
            }

            Field = Result.GetString(7);
            if (Field != "")
            {
                HTMLOut.Append(LoadPack.Translate("Email 2 :"));
                HTMLOut.Append(" ");
                HTMLOut.Append("<a href=\"" + System.Net.WebUtility.HtmlEncode("mailto: " + Res + " <" + Field + ">") + "\" title=\"" + System.Net.WebUtility.HtmlEncode(LoadPack.Translate("Lui envoyer un mail")) + "\">");
                HTMLOut.Append(HighLight(SearchedWords, Field));
                HTMLOut.AppendLine("</a>");
                HTMLOut.Append("<br/>");
            }

            Field = Result.GetString(8);
            if (Field != "")
            {
                HTMLOut.Append(LoadPack.Translate("Email 3 :"));
                HTMLOut.Append(" ");
                // Column 8 is filled only by the fournisseur query; the other three sources put an
                // empty literal there.
                HTMLOut.Append("<a href=\"" + System.Net.WebUtility.HtmlEncode("mailto: " + Res + " <" + Field + ">") + "\" title=\"" + System.Net.WebUtility.HtmlEncode(LoadPack.Translate("Lui envoyer un mail")) + "\">");
                HTMLOut.Append(HighLight(SearchedWords, Field));
                HTMLOut.AppendLine("</a>");
                HTMLOut.Append("<br/>");
            }

            HTMLOut.AppendLine("</td><td>");

            // The upper bound of 17 stops before the row key.
            for (int i = 9; i < 17; i++)
            {
                // These columns can be NULL when a LEFT JOIN finds no row, so IsDBNull is checked
                // first. Values are HTML-encoded rather than highlighted, since these columns are
                // never searched.
                Field = Result.IsDBNull(i) ? null : Result.GetString(i);
                if (Field != null && Field.Length > 0)
                {
                    HTMLOut.Append(System.Net.WebUtility.HtmlEncode(Field));
                    HTMLOut.AppendLine("<br/>");
                }
            }

            HTMLOut.AppendLine("</td></tr></table>");
        }

        /// <summary>
        /// Releases the container created in InitializeComponent on explicit disposal, then defers
        /// to the base class.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
