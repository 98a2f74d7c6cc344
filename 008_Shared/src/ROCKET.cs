/*
 * Holds scalar float and int fields plus five float tables of 31 entries each (SUMIMP, THEFRAC,
 * TIMRCK, THRRCK and DLCX), the same length as the tables in HTE_ProjParams.
 */
using Melvalio.Shared;

public class ROCKET
{
	public float BON;
	public float BOFF;
	public float THRFF;
	public float DLCXFF;
	public float TRAD;
	public float SCANT; //SCANT;
	public float CCANT; //CCANT;
	public float CGTHR;
	public float PHITH;
	public float TON;
	public float TOFF;
	public float TT;
	public float THEIMP;
	public int IFORE;
	public int ITHR;
	public int ITAB;
	public float[] SUMIMP = new float[31];
	public float[] THEFRAC = new float[31];
	public float[] TIMRCK = new float[31];
	public float[] THRRCK = new float[31];
	public float[] DLCX = new float[31];
};
