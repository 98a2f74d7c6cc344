namespace Melvalio.Android
{
	/// <summary>
	/// Request codes of the screens EditInputActivity starts for a result.
	/// </summary>
	public enum RequestCode
	{
		InputUnits = 1,
		OutputUnits = 2,
		Bullet = 3,
		BoreDiameter = 4,
		ResultsIn = 5,
		DragFunction = 6,
		ZeroAngle = 7,
		EditUnitsResult = 8
	}
}
