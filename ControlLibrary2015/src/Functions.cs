using System;
using System.Linq;
using System.Text;

namespace ControlLibrary2015
{
    public static partial class Functions
    {
        /// <summary>
        /// Checks a Romanian fiscal code (CUI/CIF), with or without the "RO" prefix, by its control digit.
        /// </summary>
        public static bool IsCFValid(string cf)
        {
            if (string.IsNullOrWhiteSpace(cf))
                return false;
            var cod = cf.Trim().ToUpperInvariant();
            if (cod.StartsWith("RO"))
                cod = cod.Substring(2).Trim();
            if (cod.Length < 2 || cod.Length > 10 || !cod.All(char.IsDigit))
                return false;
            const string cheie = "753217532";
            var corp = cod.Substring(0, cod.Length - 1).PadLeft(9, '0');
            var suma = 0;
            for (var i = 0; i < 9; i++)
                suma += (corp[i] - '0') * (cheie[i] - '0');
            var control = suma * 10 % 11;
            if (control == 10)
                control = 0;
            return control == cod[cod.Length - 1] - '0';
        }

        /// <summary>
        /// The message of the exception and, when asked, of every inner exception.
        /// </summary>
        public static string GetFullErrorMessage(Exception ex, bool includeInner = true)
        {
            if (ex == null)
                return "";
            var mesaj = new StringBuilder(ex.Message);
            for (var inner = ex.InnerException; includeInner && inner != null; inner = inner.InnerException)
                mesaj.Append(Environment.NewLine).Append(inner.Message);
            return mesaj.ToString();
        }

        public static bool IsNullOrEmpty(string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>A stored value that is null, DBNull or empty text.</summary>
        public static bool IsNullOrEmpty(object o)
        {
            return o.IsNullOrEmpty();
        }

        /// <summary>
        /// Reads a stored flag: bool, number (non-zero is true) or text ("true", "1", "da", "yes", "t", "y").
        /// </summary>
        public static bool ParseBoolObject(this object o)
        {
            if (o == null || o is DBNull)
                return false;
            if (o is bool b)
                return b;
            if (o is IConvertible && !(o is string))
                return Convert.ToDecimal(o) != 0;
            var text = o.ToString().Trim().ToLowerInvariant();
            if (decimal.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var numar))
                return numar != 0;
            return text == "true" || text == "da" || text == "yes" || text == "t" || text == "y";
        }
    }
}
