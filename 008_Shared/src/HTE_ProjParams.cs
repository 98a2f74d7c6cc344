/*
 * Groups five scalar float fields with sixteen float tables of 31 entries each, starting with
 * MachNo. All the tables have the same length, so a single index can address matching entries in
 * every one of them. The class has no methods and sets no values beyond the array allocations, so
 * every entry starts at 0.
 */
using Melvalio.Shared;

public class HTE_ProjParams
{
	public float RefDiameter;
	public float TransInertia;
	public float AxialInertia;
	public float CGPosition;
	public float GyroStableMinTwist;
	/// <summary>
	/// MachNo has the same 31-entry length as each table below; keeping the lengths equal is what
	/// lets one index pair a MachNo entry with the entry at that index in each other table.
	/// </summary>
	public float[] MachNo /*MachNo[31]*/ = new float[31];
	public float[] CX0 /*CX0[31]*/ = new float[31];
	public float[] CX2 /*CX2[31]*/ = new float[31];
	public float[] CNa /*CNa[31]*/ = new float[31];
	public float[] CYpa /*CYpa[31]*/ = new float[31];
	public float[] Cma /*Cma[31]*/ = new float[31];
	public float[] Cmq /*Cmq[31]*/ = new float[31];
	public float[] Clp /*Clp[31]*/ = new float[31];
	public float[] Cnp00 /*Cnp00[31]*/ = new float[31];
	public float[] Cnp01 /*Cnp01[31]*/ = new float[31];
	public float[] Cnp02 /*Cnp02[31]*/ = new float[31];
	public float[] Cnp03 /*Cnp03[31]*/ = new float[31];
	public float[] Cnp04 /*Cnp04[31]*/ = new float[31];
	public float[] Cnp05 /*Cnp05[31]*/ = new float[31];
	public float[] Cnp75 /*Cnp75[31]*/ = new float[31];
	public float[] Cnp10 /*Cnp10[31]*/ = new float[31];
};
