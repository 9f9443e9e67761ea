using System;

namespace ControlLibrary2015
{
    /// <summary>
    /// The extension forms of the helpers in <see cref="Functions"/> and <see cref="VFP"/>.
    /// </summary>
    public static class Extensions
    {
        public static string LEFT(this string s, int n)
        {
            return VFP.LEFT(s, n);
        }

        public static string GetFullErrorMessage(this Exception ex, bool includeInner)
        {
            return Functions.GetFullErrorMessage(ex, includeInner);
        }

        public static bool IsNullOrEmpty(this object o)
        {
            return o == null || o is DBNull || o.ToString().Length == 0;
        }

        public static bool IsNullOrDBNull(this object o)
        {
            return o == null || o is DBNull;
        }

        /// <summary>The fiscal code without its "RO" (VAT payer) prefix.</summary>
        public static string GetCFWithoutRO(this string cf)
        {
            var cod = (cf ?? "").Trim();
            return cod.StartsWith("RO", StringComparison.OrdinalIgnoreCase) ? cod.Substring(2).Trim() : cod;
        }

        public static bool IsCFValid(this string cf)
        {
            return Functions.IsCFValid(cf);
        }
    }
}
