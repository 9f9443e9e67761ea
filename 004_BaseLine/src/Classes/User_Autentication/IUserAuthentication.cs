namespace BaseLine.Classes.User_Autentication
{
    /// <summary>
    /// What the program does when an operator logs in or off; the program registers its own in globalShare.UserAuthentication.
    /// </summary>
    public interface IUserAuthentication
    {
        bool LogIn(User user, bool leaveCurrentScreen = true);

        void LogOff(bool leaveCurentScreen = true);
    }
}
