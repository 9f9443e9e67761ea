using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BaseLine.Classes
{
    public enum TipUser
    {
        User,
        Administrator,
        Manager,
        Supervisor,
        Service,
        SUPER_ADMIN
    }

    /// <summary>The rights an operator may be given, one row each in ospatari_drepturi.</summary>
    public enum EActionRights
    {
        Acces_ecran_vanzare,
        Accesare_Plata, AnulareArticol, AnulareBon, AnularePrintmentIncompleta, Anulare_Bon_CU_Protectie, Anulare_Bon_Fara_Protectie,
        Anulare_Incasare, AnuleazaArticol, BonQueue_PrintFisaLegitimatie, BonQueue_RePrintFisaLegitimatie, CELE_Depasire_Plafon, Discount,
        DiscountRights, Filtrare_vanzari_dupa_ospatar, INCASARE, IncasareDepasirePlafon, InregistreazaStornari, PROD_VID_ECRAN_CASA_DECUPLARI,
        PretManual, RightAppClose, RightViewThisUserSalesFilter, START_ECRAN_ADMIN, SchimbaPretArticolSelf, TIPARIRE_BON_FISCAL,
        TIPARIRE_BON_FISCAL_RE_TIPARIRE, UtilizareReduceri, incasare_bon, tiparire_nota_interna
    }

    /// <summary>The rights of one operator: a right not given reads false.</summary>
    public class ActionRightsList
    {
        readonly HashSet<EActionRights> _drepturi = new HashSet<EActionRights>();

        public bool this[EActionRights drept]
        {
            get => _drepturi.Contains(drept);
            set { if (value) _drepturi.Add(drept); else _drepturi.Remove(drept); }
        }
    }

    /// <summary>
    /// An operator (table ospatari) with his rights.
    /// </summary>
    public class User
    {
        public User(TipUser tip)
        {
            Tip = tip;
        }

        public string Cod { get; set; } = "";
        public string Denumire { get; set; } = "";
        public string Username { get; set; } = "";
        public TipUser Tip { get; set; }
        public ActionRightsList ActionRights { get; } = new ActionRightsList();

        /// <summary>
        /// The operator with this user name and password (the case of both is ignored), with his rights;
        /// null and the reason when there is none.
        /// </summary>
        public static User LogIn(string username, string parola, out string mesaj)
        {
            using (var connection = globalShare.GetDataConnectionServer())
            {
                var cmd = new FbCommand("SELECT cod,nume,username,parola,tip FROM ospatari WHERE LOWER(username)=@username", connection);
                cmd.Parameters.Add("@username", FbDbType.VarChar).Value = (username ?? "").Trim().ToLower();
                User user;
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        mesaj = "Utilizatorul " + username + " nu exista.";
                        return null;
                    }
                    if (reader["parola"].ToString().ToLower() != (parola ?? "").ToLower())
                    {
                        mesaj = "Parola este gresita.";
                        return null;
                    }
                    Enum.TryParse(reader["tip"].ToString().Trim(), true, out TipUser tip);
                    user = new User(tip) { Cod = reader["cod"].ToString(), Denumire = reader["nume"].ToString().Trim(), Username = reader["username"].ToString().Trim() };
                }

                cmd = new FbCommand("SELECT drept FROM ospatari_drepturi WHERE cod_ospatar=@cod_ospatar", connection);
                cmd.Parameters.Add("@cod_ospatar", FbDbType.Integer).Value = int.Parse(user.Cod);
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        if (Enum.TryParse(reader.GetString(0).Trim(), out EActionRights drept))
                            user.ActionRights[drept] = true;
                mesaj = "";
                return user;
            }
        }

        /// <summary>The identity card and personal number printed on the invoices as the one who hands the goods over.</summary>
        public string Buletin { get; set; } = "";
        public string CNP { get; set; } = "";

        /// <summary>The operator's name as the cash register prints it.</summary>
        public string GetNume()
        {
            return Denumire.Trim() != "" ? Denumire.Trim() : Username;
        }

        /// <summary>
        /// True when the operator has the right, or when an operator who has it logs in to allow the operation (motiv says which).
        /// </summary>
        public bool RequestRight(EActionRights drept, string motiv)
        {
            if (ActionRights[drept])
                return true;
            using (var form = new Forms.Form_Autentificare(false, motiv))
            {
                if (form.ShowDialog(globalShare.MainForm) != DialogResult.OK)
                    return false;
                if (form.SelectedUser.ActionRights[drept])
                    return true;
            }
            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.stop);
            return false;
        }

        /// <summary>
        /// Cancels the payment of a receipt: its payments are deleted and it is open again ('D'). Needs the right Anulare_Incasare
        /// unless faraVerificareDrept, and the operator's confirmation unless faraConfirmare.
        /// </summary>
        public bool AnuleazaIncasare(int idComanda, int nrComanda, DateTime dataComanda, decimal total, bool faraConfirmare, bool faraVerificareDrept)
        {
            string operatie = "Anulare incasare bon nr. " + nrComanda + " din " + dataComanda.ToString("dd.MM.yyyy") + " (" + total.ToString("N2") + ")";
            if (!faraVerificareDrept && !RequestRight(EActionRights.Anulare_Incasare, operatie))
                return false;
            if (!faraConfirmare && Form_MessageBox.Show(operatie + "?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Question) != DialogResult.Yes)
                return false;
            using (var connection = globalShare.GetDataConnectionServer())
            using (var transaction = connection.BeginTransaction())
            {
                var cmd = new FbCommand("DELETE FROM comenzi_incasari WHERE id_comanda=@id", connection, transaction);
                cmd.Parameters.Add("@id", FbDbType.Integer).Value = idComanda;
                cmd.ExecuteNonQuery();
                cmd.CommandText = "UPDATE comenzi SET stare_comanda=@stare_comanda WHERE id=@id";
                cmd.Parameters.AddWithValue("@stare_comanda", StareComanda.Deschisa.Litera());
                cmd.ExecuteNonQuery();
                transaction.Commit();
            }
            return true;
        }

        public void ExitApplication()
        {
            Application.Exit();
        }
    }
}
