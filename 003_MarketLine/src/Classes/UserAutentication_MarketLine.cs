/*
 * Stores the given user as the shared current user and, when asked to leave the current screen,
 * opens the sale screen or the admin area. LogIn always reports success, and LogOff does nothing.
 */
using BaseLine.Classes;
using BaseLine.Classes.User_Autentication;
using MarketLine.Forms;

namespace MarketLine.Classes
{
    public class UserAutentication_MarketLine : IUserAuthentication
    {
        public bool LogIn(User user, bool leaveCurrentScreen = true)
        {
            globalShare.currentUser = user;

            if (leaveCurrentScreen)
            {
                // Users with the sale-screen right go straight to full-screen selling. Everyone
                // else gets the admin interface.
                if (globalShare.currentUser.ActionRights[EActionRights.Acces_ecran_vanzare])
                {
                    global.StartModVanzare<Form_MarketSell>();
                }
                else
                {
                    globalShare.StartAdmin();
                }
            }

            return true;
        }

        public void LogOff(bool leaveCurentScreen = true)
        {
        }
    }
}
