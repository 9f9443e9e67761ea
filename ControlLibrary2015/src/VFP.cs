namespace ControlLibrary2015
{
    /// <summary>
    /// String functions with Visual FoxPro's meaning: cut or pad a text to a given length; null counts as empty.
    /// </summary>
    public static class VFP
    {
        public static string LEFT(string s, int n)
        {
            s = s ?? "";
            if (n <= 0)
                return "";
            return s.Length > n ? s.Substring(0, n) : s;
        }

        public static string RIGHT(string s, int n)
        {
            s = s ?? "";
            if (n <= 0)
                return "";
            return s.Length > n ? s.Substring(s.Length - n) : s;
        }

        public static string PADR(string s, int n, char c)
        {
            s = s ?? "";
            if (n <= 0)
                return "";
            return s.Length >= n ? s.Substring(0, n) : s.PadRight(n, c);
        }

        public static string PADL(string s, int n, char c)
        {
            s = s ?? "";
            if (n <= 0)
                return "";
            return s.Length >= n ? s.Substring(0, n) : s.PadLeft(n, c);
        }
    }
}
