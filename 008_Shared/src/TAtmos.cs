/*
 * Holds an int NAT and three equal-length float arrays of 100 entries, ZAT, TMPK and PBAR, which
 * one index can address together.
 */
using Melvalio.Shared;

public class TAtmos
{
	public int NAT;
	public float[] ZAT = new float[100];
	public float[] TMPK = new float[100];
	public float[] PBAR = new float[100];
};
