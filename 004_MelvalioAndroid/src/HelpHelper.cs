/*
 * Keeps the app's fixed help text in static collections. Titles and Descriptions map the same
 * input names to a popup's upper-case title and to its body, and HelpItems lists the entries of
 * the help and support list in display order. A popup looks up both dictionaries by one name, so a
 * name present in only one of them leaves the other lookup without a match. Position in HelpItems
 * matters, since the second entry is the one given a button title. As static fields they are
 * created once and shared by every screen for the life of the process.
 */
using System.Collections.Generic;

namespace Melvalio.Shared
{
	/// <summary>
	/// Titles and texts of the input help popups (BaseActivity.ShowHelp), by input name.
	/// </summary>
	public static class HelpHelper
	{
		/// <summary>
		/// Sixteen names, each mapped to its title. The default comparer is case-sensitive, so a
		/// lookup must use the exact spelling, such as MVelocity rather than mvelocity or
		/// MuzzleVelocity. Indexing with an absent name throws KeyNotFoundException, while
		/// TryGetValue returns false.
		/// </summary>
		public static Dictionary<string, string> Titles = new Dictionary<string, string>
		{
			{ "BoreDiameter", "BORE DIAMETER" },
			{ "AxialFormFactor", "AXIAL FORM FACTOR" },
			{ "Input", "INPUT UNITS" },
			{ "Output", "OUTPUT UNITS" },
			{ "BaselineTemperature", "BASELINE TEMPERATURE" },
			{ "MVelocity", "MUZZLE VELOCITY" },
			{ "ZeroRange", "ZERO RANGE" },
			{ "AtmosphericZero", "ATMOSPHERIC ZERO" },
			{ "SightHeight", "SIGHT HEIGHT" },
			{ "BarrelTwist", "BARREL TWIST" },
			{ "Altitude", "ALTITUDE" },
			{ "Pressure", "PRESSURE" },
			{ "Temperature", "TEMPERATURE" },
			{ "Humidity", "HUMIDITY" },
			{ "ImpactHeight", "IMPACT HEIGHT" },
			{ "ImpactWindage", "IMPACT WINDAGE" }
		};

		/// <summary>
		/// Holds the same sixteen names as Titles, each with the sentences shown under that title.
		/// Input and Output describe the two unit systems, English and Metric, in parallel wording,
		/// so a change to the units named in one usually needs the matching change in the other.
		/// </summary>
		public static Dictionary<string, string> Descriptions = new Dictionary<string, string>
		{
			{ "BoreDiameter", "The land-to-land diameter of your rifle's bore. The 4DOF® calculator uses it with the barrel twist rate to compute the bullet's spin." },
			{ "AxialFormFactor", "Scales the bullet's measured drag; 1.00 uses the drag as measured. Adjust it to calibrate the come up to the impacts you see at long range." },
			{ "Input", "The units you enter values in: English (yards, inches, fps, °F) or Metric (meters, centimeters, m/s, °C)." },
			{ "Output", "The units the results are shown in: English (inches, yards) or Metric (centimeters, meters)." },
			{ "BaselineTemperature", "The temperature at which the muzzle velocity was measured. With a sensitivity factor, the muzzle velocity is corrected for the difference between the current temperature and this one." },
			{ "MVelocity", "The speed of the bullet as it leaves the muzzle, best measured with a chronograph from your rifle with your load." },
			{ "ZeroRange", "The distance at which the point of impact meets the point of aim; come ups are given from this zero. Turn on the zero angle to enter the angle between the bore and the line of sight instead." },
			{ "AtmosphericZero", "The distance at which the rifle was zeroed. With ATMOSPHERIC ZERO, enter the conditions you zeroed in and where the group hit, so the zero is corrected for the conditions you shoot in." },
			{ "SightHeight", "The height of the center of the scope above the center of the bore." },
			{ "BarrelTwist", "The distance the rifling takes to turn the bullet once (1 turn in so many inches or centimeters). With the bore diameter it sets the bullet's spin, which causes spin drift." },
			{ "Altitude", "The height above sea level where you shoot. Changing it sets the pressure that goes with it." },
			{ "Pressure", "The barometric pressure where you shoot (station pressure, not corrected to sea level). With the temperature and humidity it sets the air density, and so the drag." },
			{ "Temperature", "The air temperature where you shoot. Warmer air is thinner and slows the bullet less; with a sensitivity factor the muzzle velocity is corrected for it too." },
			{ "Humidity", "The relative humidity of the air. Moist air is slightly thinner than dry air; its effect on the trajectory is small." },
			{ "ImpactHeight", "How far above or below the point of aim the center of your group hit at the zero target distance. The zero angle is found from it." },
			{ "ImpactWindage", "How far left or right of the point of aim the center of your group hits at the zero distance. The windage of the solution is offset by it." }
		};

		/// <summary>
		/// The Help and Support list (HelpFragment); the item at position 1 links to the tutorial video.
		/// </summary>
		public static List<HelpItem> HelpItems = new List<HelpItem>
		{
			new HelpItem("What is the 4DOF® calculator?", "A four degrees of freedom trajectory model that uses the bullet's measured drag instead of a ballistic coefficient."),
			new HelpItem("Getting started.", "Choose a calculator on the home screen, pick a bullet and enter your rifle and environment; the HUD shows the come up and windage for the distance you dial.") { ButtonTitle = "WATCH VIDEO" },
			new HelpItem("Favorites.", "Save a rifle, bullet and load as a favorite to calculate with it later, or share it with a QR code."),
			new HelpItem("Units.", "Input and output units, the units of the results and the environmental units are set in Settings and on the edit screens."),
			new HelpItem("Weather meter.", "Pair a Bluetooth weather meter on the HUD to fill in the wind, temperature, pressure, humidity and altitude.")
		};
	}
}
