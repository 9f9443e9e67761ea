/*
 * Stores the user as the shared current user, then opens the sale form or the admin module
 * depending on that user's restaurant start flag.
 */
using BaseLine.Classes;
using BaseLine.Classes.User_Autentication;
using MarketLine.Forms;

namespace MarketLine.Classes
{
    public class UserAutentication : IUserAutentication
    {
        public bool LogIn(User user)
        {
            globalShare.currentUser = user; //setarea userului global
            if (globalShare.currentUser.StartRestaurant)
            {   //daca are drepturi de start in submodulul master.restaurant
                @global.StartModVanzare<Form_MarketSell>();
            }
            else
            {
                globalShare.StartAdmin();
            }
            // Login reports success in every case.
            return true;
        }

        public void LogOff()
        {
        }
    }   
}
