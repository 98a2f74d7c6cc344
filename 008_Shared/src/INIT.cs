/// <summary>
/// Holds nineteen float fields, TI through VMUZ, with no initializers or methods, so each starts at
/// 0 until assigned.
/// </summary>
public class INIT
{
	public float TI;
	public float XI;
	public float YI;
	public float ZI;
	public float GAMI;
	public float DLTI; //DLTI;
	public float THETMI;
	public float PSIMI;
	public float QI;
	public float RI;
	public float THETI;
	public float PSII;
	public float PI;
	public float VEI;
	public float PHII;
	public float SLANTI;
	public float AMACHI;
	public float ABARI;
	public float VMUZ;
};
