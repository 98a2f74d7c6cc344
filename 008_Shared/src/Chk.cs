/// <summary>
/// Plain holder for three float values, ZMGUN, PRGUN and TGUN, with no methods.
/// </summary>
public class Chk
{
	public float ZMGUN;
	public float PRGUN;
	public float TGUN;
};
