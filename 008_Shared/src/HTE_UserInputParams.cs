/*
 * Collects input settings as public fields with no initializers or methods: the int fields are
 * option selectors such as UnitsOption, CoriolisOption, ZeroRangeOption and ZeroAngleIterOption,
 * and the float fields hold numeric values.
 */
using Melvalio.Shared;

public class HTE_UserInputParams
{
	public int UnitsOption;
	public int RangeUnitsOption;
	public float MuzzleVelocity;
	public float ProjectileWeight;
	public float MaximumRange;
	public float Interval;
	public float ZeroRange;
	public float SightHeight;
	public float ShootingAngle;
	public float WindSpeed;
	public float WindAngle;
	public float Altitude;
	public float AirPressure;
	public float AirTemperature;
	public float Humidity;
	public float GunBarrelTwist;
	public float GunBoreDiameter;
	public float AxialForceFormFactor;
	/// <summary>
	/// Like every field here, this option starts at 0 until assigned.
	/// </summary>
	public int CoriolisOption;
	public float ShootingAzimuth;
	public float EarthLatitude;
	public int ZeroRangeOption;
	public float QEatZeroRange;
	public float Distance;
	public int ZeroAngleIterOption;
	public float ZeroTargetDistance;
	public float ImpactHtAtZeroTargDist;
};
