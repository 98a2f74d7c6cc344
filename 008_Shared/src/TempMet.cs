/*
 * FTMet is a 100-by-6 float table kept with an int MET_CT; its shape matches the six 100-entry
 * arrays in ATMOS.
 */
using Melvalio.Shared;

public class TempMet
{
	public int MET_CT;
	public float[,] FTMet = new float[100, 6];
};
