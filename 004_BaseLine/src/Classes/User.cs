using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BaseLine.Classes
{
    public enum TipUser
    {
        User,
        Administrator
    }

    /// <summary>The rights an operator may be given, one row each in ospatari_drepturi.</summary>
    public enum EActionRights
    {
        Acces_ecran_vanzare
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

        public void ExitApplication()
        {
            Application.Exit();
        }
    }
}
