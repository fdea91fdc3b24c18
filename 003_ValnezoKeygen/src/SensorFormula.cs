/*
 * Stores Steigung and Offset and prints them as formula text; the parameterless constructor gives
 * zero for both.
 */
namespace Valnezo.Keygen
{
    /// <summary>
    /// Einfache Formel für die lineare Umrechnung.
    /// </summary>
    public class SensorFormula
    {
        public decimal Offset { get; set; }
        public decimal Steigung { get; set; }

        public SensorFormula(decimal offset, decimal steigung)
        {
            Offset = offset;
            Steigung = steigung;
        }

        public SensorFormula()
        {
            Offset = decimal.Zero;
            Steigung = decimal.Zero;
        }

        public override string ToString()
        {
            // Steigung comes first as the x factor, each rounded to one decimal: 2.26 and -1 print
            // "2.3x+-1.0".
            return string.Format("{0:N1}x+{1:N1}", Steigung, Offset);
        }
    }
}
