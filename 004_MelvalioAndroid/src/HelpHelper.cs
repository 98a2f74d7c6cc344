using System.Collections.Generic;

namespace Melvalio.Shared
{
	/// <summary>
	/// Titles and texts of the input help popups (BaseActivity.ShowHelp), by input name.
	/// </summary>
	public static class HelpHelper
	{
		public static Dictionary<string, string> Titles = new Dictionary<string, string>
		{
			{ "BoreDiameter", "BORE DIAMETER" },
			{ "AxialFormFactor", "AXIAL FORM FACTOR" },
			{ "Input", "INPUT UNITS" },
			{ "Output", "OUTPUT UNITS" },
			{ "BaselineTemperature", "BASELINE TEMPERATURE" }
		};

		public static Dictionary<string, string> Descriptions = new Dictionary<string, string>
		{
			{ "BoreDiameter", "The land-to-land diameter of your rifle's bore. The 4DOF® calculator uses it with the barrel twist rate to compute the bullet's spin." },
			{ "AxialFormFactor", "Scales the bullet's measured drag; 1.00 uses the drag as measured. Adjust it to calibrate the come up to the impacts you see at long range." },
			{ "Input", "The units you enter values in: English (yards, inches, fps, °F) or Metric (meters, centimeters, m/s, °C)." },
			{ "Output", "The units the results are shown in: English (inches, yards) or Metric (centimeters, meters)." },
			{ "BaselineTemperature", "The temperature at which the muzzle velocity was measured. With a sensitivity factor, the muzzle velocity is corrected for the difference between the current temperature and this one." }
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
