/*
 * Holds one component with name, Art, its own sensor formula and a Dichte value; either
 * constructor leaves every property set.
 */
namespace Valnezo.Keygen
{
    public class Komponente
    {
        public string Name { get; set; }
        public string Art { get; set; }
        public SensorFormula Sensor { get; set; }
        public decimal Dichte { get; set; }


        public Komponente(string name, string art, SensorFormula sensor, decimal dichte)
        {
            Name = name;
            Art = art;
            Sensor = sensor;
            Dichte = dichte;
        }

        /// <summary>
        /// Defaults avoid nulls: an empty name, Art "Bindemittel", an all-zero formula and Dichte
        /// 1000.
        /// </summary>
        public Komponente()
        {
            Name = string.Empty;
            Art = "Bindemittel";
            Sensor = new SensorFormula();
            Dichte = 1000;
        }
    }
}
