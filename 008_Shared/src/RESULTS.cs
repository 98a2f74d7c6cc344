/*
 * Stores a fixed 3600-by-22 float table together with an int count ICT_TrajResData.
 */
using Melvalio.Shared;

public class RESULTS
{
	public int ICT_TrajResData;
	/// <summary>
	/// This allocates 3600 × 22 = 79,200 floats, which is 316,800 bytes, for every new instance.
	/// </summary>
	public float[,] TrajResData = new float[3600, 22];
};
