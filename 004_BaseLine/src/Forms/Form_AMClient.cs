/*
 * Builds one labelled field for each client column, fills the fields from the current row when
 * editing, and on Salveaza writes the client to the clienti table. It then writes the same values
 * into the bound row, so the list shows them without being read again. A new client gets its code
 * from CodClientNou, and its row is created by AdaugaInLista before it is filled.
 */
using BaseLine.Classes;
using BaseLine.DATABASES;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>Adds a client, or modifies the current client of the list, in the clients table and in the list.</summary>
    public class Form_AMClient : Form_DialogVanzare
    {
        /// <summary>
        /// campuri and controale are parallel by index: field i is edited by control i. judet
        /// (index 4) is a ComboBox, and discount is the last entry, so the loops that copy text
        /// stop one short of it.
        /// </summary>
        static readonly string[] campuri = { "denumire", "cod_fiscal", "reg_com", "adresa", "judet", "telefon", "email", "discount" };
        readonly Control[] controale = { new TextBox(), new TextBox(), new TextBox(), new TextBox(), new ComboBox(), new TextBox(), new TextBox(), new TextBox() };

        public Form_AMClient(BindingSource bs_Clienti, bool adaugare, string codFiscal = "") : base(adaugare ? "Client nou" : "Modificare client")
        {
            DataRowView client = adaugare ? null : (DataRowView)bs_Clienti.Current;
            string[] etichete = { "Denumire", "Cod fiscal", "Reg. com.", "Adresa", "Judet", "Telefon", "Email", "Discount (%)" };
            for (int i = 0; i < campuri.Length; i++)
                Camp(etichete[i], controale[i]).Text = client == null ? "" : client[campuri[i]].ToString().Trim();
            if (adaugare)
            {
                // A new client starts with the fiscal code the caller passed in and a discount of
                // 0.
                controale[1].Text = codFiscal;
                controale[7].Text = "0";
            }
            // The county box offers the names from the judete table, so a county can be picked or
            // typed.
            foreach (DataRow judet in FREETAB.GetJudete().Rows)
                ((ComboBox)controale[4]).Items.Add(judet["denumire"].ToString().Trim());
            Buton("Renunt", DialogResult.Cancel);
            AcceptButton = Buton("Salveaza", DialogResult.OK, (sender, e) =>
            {
                // The save is refused, and the dialog stays open, when the name is blank or the
                // discount cannot be read as an amount.
                if (controale[0].Text.Trim() == "" || !CitesteSuma(controale[7], out decimal discount))
                {
                    MessageBoxEx.Show("Introduceti denumirea clientului si discount-ul.", SystemIcons.Warning);
                    return;
                }
                using (FbConnection connection = globalShare.GetDataConnectionServer())
                using (FbCommand cmd = new FbCommand(adaugare
                    ? "INSERT INTO clienti(cod,denumire,cod_fiscal,reg_com,adresa,judet,telefon,email,discount) VALUES(@cod,@denumire,@cod_fiscal,@reg_com,@adresa,@judet,@telefon,@email,@discount)"
                    : "UPDATE clienti SET denumire=@denumire,cod_fiscal=@cod_fiscal,reg_com=@reg_com,adresa=@adresa,judet=@judet,telefon=@telefon,email=@email,discount=@discount WHERE cod=@cod", connection))
                {
                    // For a new client the code is taken on the same connection, just before the
                    // INSERT.
                    string cod = adaugare ? CodClientNou(connection) : client["cod"].ToString().Trim();
                    cmd.Parameters.AddWithValue("@cod", cod);
                    // i runs from 0 to 6, binding @denumire through @email from the text of
                    // controls 0 to 6. The discount is bound as a decimal on its own.
                    for (int i = 0; i < campuri.Length - 1; i++)
                        cmd.Parameters.AddWithValue("@" + campuri[i], controale[i].Text.Trim());
                    cmd.Parameters.AddWithValue("@discount", discount);
                    cmd.ExecuteNonQuery();
                    // After an INSERT a new row is added to the list. After an UPDATE the current
                    // row is changed in place.
                    if (client == null)
                        client = AdaugaInLista(bs_Clienti, cod);
                    for (int i = 0; i < campuri.Length - 1; i++)
                        client[campuri[i]] = controale[i].Text.Trim();
                    client["discount"] = discount;
                    // EndEdit commits the row, and Find then moves the list to the saved client by
                    // its code.
                    client.EndEdit();
                    bs_Clienti.Position = bs_Clienti.Find("cod", cod);
                }
                DialogResult = DialogResult.OK;
            });
        }

        /// <summary>The code of a new client: one more than the largest numeric code.</summary>
        internal static string CodClientNou(FbConnection connection)
        {
            // Only codes made entirely of digits are counted. For example, with codes 7, 12 and A3
            // the new code is 13, and with no numeric codes it is 1.
            using (FbCommand cmd = new FbCommand("SELECT COALESCE(MAX(CAST(cod AS BIGINT)),0)+1 FROM clienti WHERE cod SIMILAR TO '[0-9]+'", connection))
                return cmd.ExecuteScalar().ToString();
        }

        /// <summary>A new row of the list, its columns filled with blanks, for the client just saved.</summary>
        internal static DataRowView AdaugaInLista(BindingSource lista, string cod)
        {
            // AddNew appends an uncommitted row to the list's source.
            DataRowView rand = (DataRowView)lista.AddNew();
            // String columns get empty text, and non-nullable value columns get their default (0,
            // false), so the row can be committed. Nullable non-string columns stay DBNull.
            foreach (DataColumn coloana in rand.Row.Table.Columns)
                if (coloana.DataType == typeof(string))
                    rand[coloana.ColumnName] = "";
                else if (!coloana.AllowDBNull && coloana.DataType.IsValueType)
                    rand[coloana.ColumnName] = Activator.CreateInstance(coloana.DataType);
            rand["cod"] = cod;
            return rand;
        }
    }
}
