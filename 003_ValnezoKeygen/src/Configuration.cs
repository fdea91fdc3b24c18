using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Valnezo.Keygen.Configuration
{
	/// <summary>
	/// Einstellungen des Keygens, in der Registry unter der Komponente "Keygen".
	/// Vorgaben sind die Startwerte der Felder im Formular.
	/// </summary>
	public class Configuration : global::Valnezo.Configuration
	{
		private static readonly Configuration settings = new Configuration();

		private Configuration() : base("Keygen") { }

		#region Header
		public static byte[] KeyFile { get { return settings.GetBinary("KeyFile", new byte[0]); } set { settings.Set("KeyFile", value); } }
		public static decimal StandortNummer { get { return settings.GetDecimal("StandortNummer", 1); } set { settings.Set("StandortNummer", value); } }
		public static decimal QuittungsNummer { get { return settings.GetDecimal("QuittungsNummer", 1); } set { settings.Set("QuittungsNummer", value); } }
		public static System.DateTime CreateDate { get { return settings.GetDateTime("CreateDate", System.DateTime.Today); } set { settings.Set("CreateDate", value); } }
		public static bool IsUnixTimestamp { get { return settings.GetBool("IsUnixTimestamp"); } set { settings.Set("IsUnixTimestamp", value); } }
		public static decimal Portionszahl { get { return settings.GetDecimal("Portionszahl", 1); } set { settings.Set("Portionszahl", value); } }
		public static decimal Portionsgroesse { get { return settings.GetDecimal("Portionsgroesse", 0.5M); } set { settings.Set("Portionsgroesse", value); } }
		public static string Kundennummer { get { return settings.GetString("Kundennummer", "K2022-01-01"); } set { settings.Set("Kundennummer", value); } }
		public static string Lieferscheinnummer { get { return settings.GetString("Lieferscheinnummer", "L2022-01-01"); } set { settings.Set("Lieferscheinnummer", value); } }
		public static bool MixAtOnce { get { return settings.GetBool("MixAtOnce"); } set { settings.Set("MixAtOnce", value); } }
		public static bool VariableAmount { get { return settings.GetBool("VariableAmount"); } set { settings.Set("VariableAmount", value); } }
		public static bool ValidTimeEnabled { get { return settings.GetBool("ValidTimeEnabled"); } set { settings.Set("ValidTimeEnabled", value); } }
		public static decimal ValidTime { get { return settings.GetDecimal("ValidTime", 48); } set { settings.Set("ValidTime", value); } }
		#endregion

		#region Komponenten
		/// <summary>
		/// Als XML-Text: ein Element je Komponente mit Name, Art, Sensor-Offset/-Steigung und Dichte.
		/// </summary>
		public static List<Komponente> Komponenten
		{
			get
			{
				return XElement.Parse(settings.GetString("Komponenten", "<Komponenten />")).Elements()
					.Select(k => new Komponente((string)k.Attribute("Name"), (string)k.Attribute("Art"),
						new SensorFormula((decimal)k.Attribute("Offset"), (decimal)k.Attribute("Steigung")), (decimal)k.Attribute("Dichte")))
					.ToList();
			}
			set
			{
				settings.Set("Komponenten", new XElement("Komponenten", value.Select(k => new XElement("Komponente",
					new XAttribute("Name", k.Name), new XAttribute("Art", k.Art),
					new XAttribute("Offset", k.Sensor.Offset), new XAttribute("Steigung", k.Sensor.Steigung), new XAttribute("Dichte", k.Dichte)))).ToString());
			}
		}
		#endregion

		#region Anlagen-Einstellungen
		public static decimal AdditivAnzahl { get { return settings.GetDecimal("AdditivAnzahl", 1); } set { settings.Set("AdditivAnzahl", value); } }
		public static decimal BunkerAnzahl { get { return settings.GetDecimal("BunkerAnzahl", 1); } set { settings.Set("BunkerAnzahl", value); } }
		public static decimal SiloAnzahl { get { return settings.GetDecimal("SiloAnzahl", 1); } set { settings.Set("SiloAnzahl", value); } }
		public static int Silo1 { get { return settings.GetInt("Silo1"); } set { settings.Set("Silo1", value); } }
		public static int Silo2 { get { return settings.GetInt("Silo2"); } set { settings.Set("Silo2", value); } }
		public static int Silo3 { get { return settings.GetInt("Silo3"); } set { settings.Set("Silo3", value); } }
		public static int Silo4 { get { return settings.GetInt("Silo4"); } set { settings.Set("Silo4", value); } }
		public static int Bunker1 { get { return settings.GetInt("Bunker1"); } set { settings.Set("Bunker1", value); } }
		public static int Bunker2 { get { return settings.GetInt("Bunker2"); } set { settings.Set("Bunker2", value); } }
		public static int Bunker3 { get { return settings.GetInt("Bunker3"); } set { settings.Set("Bunker3", value); } }
		public static int Bunker4 { get { return settings.GetInt("Bunker4"); } set { settings.Set("Bunker4", value); } }
		public static int Bunker5 { get { return settings.GetInt("Bunker5"); } set { settings.Set("Bunker5", value); } }
		public static int Bunker6 { get { return settings.GetInt("Bunker6"); } set { settings.Set("Bunker6", value); } }
		public static int Additiv1 { get { return settings.GetInt("Additiv1"); } set { settings.Set("Additiv1", value); } }
		public static int Additiv2 { get { return settings.GetInt("Additiv2"); } set { settings.Set("Additiv2", value); } }
		public static int Additiv3 { get { return settings.GetInt("Additiv3"); } set { settings.Set("Additiv3", value); } }
		public static int Additiv4 { get { return settings.GetInt("Additiv4"); } set { settings.Set("Additiv4", value); } }
		public static int Additiv5 { get { return settings.GetInt("Additiv5"); } set { settings.Set("Additiv5", value); } }
		#endregion

		#region Rezept
		public static decimal WasserZement { get { return settings.GetDecimal("WasserZement", 0.3M); } set { settings.Set("WasserZement", value); } }
		public static int Sieblinie { get { return settings.GetInt("Sieblinie"); } set { settings.Set("Sieblinie", value); } }
		public static int Konsistenzklasse { get { return settings.GetInt("Konsistenzklasse"); } set { settings.Set("Konsistenzklasse", value); } }
		public static int Wasseranspruch { get { return settings.GetInt("Wasseranspruch"); } set { settings.Set("Wasseranspruch", value); } }

		/// <summary>
		/// Als XML-Text: ein Element je Zutat mit Name und Menge.
		/// </summary>
		public static List<Zutat> Zutaten
		{
			get
			{
				return XElement.Parse(settings.GetString("Zutaten", "<Zutaten />")).Elements()
					.Select(z => new Zutat((string)z.Attribute("Name"), (decimal)z.Attribute("Menge")))
					.ToList();
			}
			set
			{
				settings.Set("Zutaten", new XElement("Zutaten", value.Select(z => new XElement("Zutat",
					new XAttribute("Name", z.Name), new XAttribute("Menge", z.Menge)))).ToString());
			}
		}

		public static string RezeptName { get { return settings.GetString("RezeptName", "Schnellbeton"); } set { settings.Set("RezeptName", value); } }
		public static decimal Mischzeit { get { return settings.GetDecimal("Mischzeit", 120); } set { settings.Set("Mischzeit", value); } }
		public static bool Endianess { get { return settings.GetBool("Endianess"); } set { settings.Set("Endianess", value); } }
		#endregion
	}
}
