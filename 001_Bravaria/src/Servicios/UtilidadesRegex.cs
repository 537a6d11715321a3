using System.Text.RegularExpressions;

namespace Bravaria.Servicios
{
    public static class UtilidadesRegex
    {
        /// <summary>
        /// True for a well-formed address such as "nombre@dominio.es"; false for null or empty.
        /// </summary>
        public static bool EsDireccionCorreoValida(string correo)
        {
            return !string.IsNullOrEmpty(correo)
                && Regex.IsMatch(correo, @"^[\w.+-]+@[\w-]+(\.[\w-]+)*\.[A-Za-z]{2,}$");
        }
    }
}
