/*
 * A plain ingredient entry with a name and an amount only.
 */
namespace Valnezo.Keygen
{
    public class Zutat
    {
        public string Name;
        public decimal Menge = 0;

        public Zutat(string name, decimal menge)
        {
            Name = name;
            Menge = menge;
        }
    }
}
