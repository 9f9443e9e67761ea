/*
 * Lists every warehouse in gestiuni_setari, with no per-operator filter, preselects the given code
 * and returns the code and name of the chosen row. Either a double-click or OK accepts the choice.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>Chooses the warehouse an article is sold from.</summary>
    public class Form_AlegeGestiune : Form_DialogVanzare
    {
        readonly ListBox lst_Gestiuni = new ListBox { Height = 260, DisplayMember = "denumire_gestiune", ValueMember = "cod_gestiune" };

        public Form_AlegeGestiune(string denumireArticol, string codGestiune) : base("Alegeti gestiunea: " + denumireArticol)
        {
            DataTable gestiuni = new DataTable();
            using (FbConnection connection = globalShare.GetDataConnectionServer())
                new FbDataAdapter("SELECT cod_gestiune,denumire_gestiune FROM gestiuni_setari ORDER BY denumire_gestiune", connection).Fill(gestiuni);
            Camp("Gestiune", lst_Gestiuni).DataSource = gestiuni;
            // The preselection is applied on Load, once the bound list holds its rows. A code that
            // matches no row leaves the default selection.
            Load += (sender, e) => lst_Gestiuni.SelectedValue = codGestiune;
            lst_Gestiuni.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
            Buton("Renunt", DialogResult.Cancel);
            AcceptButton = Buton("OK", DialogResult.OK);
        }

        /// <summary>
        /// Both properties give an empty string when no row is selected.
        /// </summary>
        public string CodGestiune => (lst_Gestiuni.SelectedItem as DataRowView)?["cod_gestiune"].ToString() ?? "";
        public string DenumireGestiune => (lst_Gestiuni.SelectedItem as DataRowView)?["denumire_gestiune"].ToString() ?? "";
    }
}
