/*
 * Holds thirty float fields whose names all end in 4, from TIM4 to ZDNOW4, with no methods or
 * initializers. XDNOW4, YDNOW4 and ZDNOW4 repeat names found in OLDNOW4, with a 4 added.
 */
using Melvalio.Shared;

public class OUT4D
{
	public float TIM4;
	public float XNOW4;
	public float YNOW4;
	public float ZNOW4;
	public float SLANT4;
	public float TFP4;
	public float GAMA4;
	public float TW4;
	public float DRP4;
	public float SGY4;
	public float XWF4;
	public float XKF4;
	public float VRAD4;
	public float DLTT4;
	public float SPIN4;
	public float AMACH4;
	public float ABAR4;
	public float VE4;
	public float PFP4;
	public float DELA4;
	public float PW4;
	public float DRF4;
	public float POV4;
	public float XWS4;
	public float XKS4;
	public float DVDX4;
	public float AKE4;
	public float XDNOW4;
	public float YDNOW4;
	public float ZDNOW4;
};
