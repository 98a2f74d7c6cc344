/*
 * Stores output values row by row: HTE_OutputParams is one row of float fields, and HTE_OutputRows
 * owns a preallocated array of such rows next to an int count field.
 */
using System;
using Melvalio.Shared;

public class HTE_OutputParams
{
	public float Range;
	public float Velocity;
	public float Energy;
	public float Trajectory;
	public float ComeUpMOA;
	public float ComeUpMrads;
	public float SpinDrift;
	public float SpinDriftMOA;
	public float SpinDriftMrads;
	public float WindDrift;
	public float WindDriftMOA;
	public float WindDriftMrads;
	public float TimeOfFlight;
	public float Gyro;
	public float VertWindJump;
	public float VertWindJumpMOA;
	public float VertWindJumpMrads;
};

public class HTE_OutputRows
{
	public int ICT_MelvalioResults;
	/// <summary>
	/// Each of the 3500 slots gets its own object from Arrays.InitializeWithDefaultInstances, so
	/// any row's fields can be written without creating it first; the array length is fixed at
	/// 3500.
	/// </summary>
	public HTE_OutputParams[] MelvalioResults = Arrays.InitializeWithDefaultInstances<HTE_OutputParams>(3500);
};
