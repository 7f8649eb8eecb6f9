/*
 * Static input checks for forms: e-mail shape, CPF check digits, dd/MM/yyyy dates and non-blank
 * strings, plus a date parser. Each validator returns false for null or blank input instead of
 * throwing.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MELROREX.Utils
{
    public static class Utilidades
    {
        public static bool EmailValido(string email)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrWhiteSpace(email))
            {
                return false;
            }
            // The pattern is unanchored, so any string with a non-@ character, then an @, then at
            // least one more character passes.
            return Regex.IsMatch(email, @"(?<user>[^@]+)@(?<host>.+)");
        }
        public static bool CPFValido(string cpf)
        {
            if (string.IsNullOrEmpty(cpf) || string.IsNullOrWhiteSpace(cpf))
            {
                return false;
            }
            // Only the bare 11 digits are accepted; a value formatted with dots and a dash fails
            // here.
            if (cpf.Length != 11)
            {
                return false;
            }
            
            int d1 = 0;
            int d2 = 0;
            int digito = 0;
            int[] dv = new int[11];

            for (int i = 0; i < 11; i++)
            {
                // Subtracting 48, the character code of '0', turns each digit character into its
                // value; a non-digit character yields a value outside 0 to 9.
                dv[i] = cpf[i] - 48;
            }

            for (int i = 0; i < 9; i++)
            {
                digito += (dv[i] * (10 - i));
            }

            // First check digit: the first nine digits are weighted 10 down to 2. A remainder
            // below 2 gives 0; otherwise the digit is 11 minus the remainder.
            digito = digito % 11;
            if (digito < 2)
            {
                d1 = 0;
            }
            else
            {
                d1 = 11 - digito;
            }

            digito = 0;

            // The second check digit uses weights 11 down to 2 over the first ten digits, so it
            // includes the first check digit.
            for (int i = 0; i < 10; i++)
            {
                digito += (dv[i] * (11 - i));
            }

            digito = digito % 11;
            if (digito < 2)
            {
                d2 = 0;
            }
            else
            {
                d2 = 11 - digito;
            }

            // Example 11144477735: the first sum is 162, 162 % 11 = 8, so d1 = 3. The second sum
            // is 204, 204 % 11 = 6, so d2 = 5. Both match the last two digits, so the result is
            // true.
            if ((d1 == dv[9]) && (d2 == dv[10])){
                    return true;
            }
            else{
                return false;
            }
        }
        public static bool DataValida(string data)
        {
            DateTime dt;
            if (!DateTime.TryParseExact(data, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                return false;
            }
            // Parsing runs first because TryParseExact returns false on null, which keeps
            // data.Length from throwing.
            if (data.Length != 10)
            {
                return false;
            }
            return true;
        }
        public static bool StringValida(string text)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            return true;
        }
        public static DateTime ConverterParaData(string data)
        {
            DateTime dt;
            // The parse result is ignored. On failure dt is DateTime.MinValue, so invalid input
            // comes back as that value; DataValida checks the same format.
            DateTime.TryParseExact(data, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);

            return dt;
        }
    }
}
