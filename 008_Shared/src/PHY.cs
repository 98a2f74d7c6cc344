/// <summary>
/// Every field is a float starting at zero; nothing here fills them in.
/// </summary>
public class PHY
{
	public float D;
	public float AREA; //AREA;
	public float WGTIN;
	public float AIXIN; //AIXIN;
	public float AIYIN; //AIYIN;
	public float CGIN;
	public float WGTBO;
	public float AIXBO; //AIXBO;
	public float AIYBO; //AIYBO;
	public float CGBO;
	public float WGT;
	public float AIX; //AIX;
	public float AIY; //AIY;
	public float CGNOW; //CGNOW;
	public float CGOFF;
	public float TILTR; //TILTR;
	public float PHICG;
	public float PHITILT;
};
