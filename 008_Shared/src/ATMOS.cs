/*
 * Holds an int IMET and six float arrays of 100 entries each; because the arrays have equal
 * length, one index can pick matching entries across all six.
 */
using Melvalio.Shared;

public class ATMOS
{
	public int IMET; //IMET;
	public float[] ZALT /*ZALT[100]*/ = new float[100];
	public float[] VWX /*VWX[100]*/ = new float[100];
	public float[] VWY /*VWY[100]*/ = new float[100];
	public float[] TEMPK /*TEMPK[100]*/ = new float[100];
	public float[] PMBAR /*PMBAR[100]*/ = new float[100];
	public float[] RHUM /*RHUM[100]*/ = new float[100];
};
