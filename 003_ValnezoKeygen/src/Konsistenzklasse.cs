/*
 * Stores a Wassergehalt with its Abweichung and formats both as one text.
 */
namespace Valnezo.Keygen
{
    public class Konsistenzklasse
    {
        public decimal Wassergehalt = 0;
        public decimal Abweichung = 0;

        public Konsistenzklasse(decimal wassergehalt, decimal abweichung)
        {
            this.Wassergehalt = wassergehalt;
            this.Abweichung = abweichung;
        }

        public override string ToString()
        {
            // N0 rounds to whole numbers, so 12.6 and 2.4 give "13 +/- 2".
            return string.Format("{0:N0} +/- {1:N0}", Wassergehalt, Abweichung);
        }
    }
}
