/// <summary>
/// Plain holder for ten float fields, XAC through GUNAZD, with no methods.
/// </summary>
public class THEAC
{
	public float XAC;
	public float VAC;
	public float ZAC;
	public float DIVED;
	public float HEADD;
	public float BANKD;
	public float ALPD;
	public float BETD;
	public float GUNELD;
	public float GUNAZD;
};
