/*
 * Models a recipe as a list of machine ingredients, each carrying an amount, an integer Band and
 * its own sensor formula.
 */
using System.Collections.Generic;

namespace Valnezo.Keygen
{
    public class MaschinenRezept
    {
        /// <summary>
        /// Unlike Zutat, each entry also holds a Band and a SensorFormula; the constructor sets all
        /// four properties.
        /// </summary>
        public class MaschinenZutat
        {
            public string Name { get; set; }
            public decimal Menge { get; set; }
            public int Band { get; set; }
            public SensorFormula Sensor { get; set; }

            public MaschinenZutat(string name, decimal menge, int band, SensorFormula sensor)
            {
                Name = name;
                Menge = menge;
                Band = band;
                Sensor = sensor;
            }
        }
        public List<MaschinenZutat> Zutaten { get; set; }

        /// <summary>
        /// Callers can add entries at once, without a null check.
        /// </summary>
        public MaschinenRezept()
        {
            Zutaten = new List<MaschinenZutat>();
        }
    }
}
