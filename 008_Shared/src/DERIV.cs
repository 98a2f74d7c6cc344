/// <summary>
/// Holds a 5-by-16 float table FF plus float and int scalar fields, with no methods.
/// </summary>
public class DERIV
{
	public float[,] FF = new float[5, 16];
	public float T;
	public float TTT;
	public float DLTT;
	public float DTSTEPS;
	public int NV;
	public int NDEG;
	public int IRK;
};
