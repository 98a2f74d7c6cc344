/*
 * NonStd holds an int NATM, several 100-entry float arrays and a 6-by-100 table TSTD, whose first
 * dimension of 6 matches the six entries of TC.
 */
using Melvalio.Shared;

public class NonStd
{
	public int NATM;
	public float[] ZSTD = new float[100];
	public float[] PSTD = new float[100];
	public float[,] TSTD = new float[6, 100];
	public float[] TC = new float[6];
	public float[] ZAGL = new float[100];
	public float[] ZMSL = new float[100];
	public float[] PRESS = new float[100];
	public float[] TEMP_C = new float[100];
};
