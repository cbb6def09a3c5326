using System.Linq;
using System.Text.RegularExpressions;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// Form checks shared by the login, register and password screens.
    /// </summary>
    public static class FormValidations
    {
        public static bool IsEmail(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// 8 to 24 characters with at least one letter and one number.
        /// </summary>
        public static bool IsValidPassword(string text)
        {
            return !string.IsNullOrEmpty(text) && text.Length >= 8 && text.Length <= 24
                && text.Any(char.IsLetter) && text.Any(char.IsDigit);
        }
    }
}
