/*
 * Holds float fields in two groups, named with an OLD suffix and a NOW suffix. The OLD group also
 * has XDDOLD, YDDOLD and ZDDOLD, which have no NOW counterpart.
 */
using Melvalio.Shared;

public class OLDNOW4
{
	public float TOLD;
	public float XOLD;
	public float YOLD;
	public float ZOLD;
	public float XDOLD;
	public float YDOLD;
	public float ZDOLD;
	public float POLD;
	public float AKSOLD;
	public float AKFOLD;
	public float XDDOLD;
	public float YDDOLD;
	public float ZDDOLD;
	public float PDOLD;
	public float TNOW;
	public float XNOW;
	public float YNOW;
	public float ZNOW;
	public float XDNOW;
	public float YDNOW;
	public float ZDNOW;
	public float PDNOW;
	public float PNOW;
	public float AKSNOW;
	public float AKFNOW;
};
