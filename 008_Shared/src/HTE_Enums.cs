// The engine's option and status codes. HTE_Valid is 0: callers compare the status with 0.
public enum HTE_Status
{
	HTE_Valid = 0,
	HTE_ERROR_NONE = HTE_Valid,
	HTE_MuzzleVel,
	HTE_Weight,
	HTE_SiteHt,
	HTE_MaxRange,
	HTE_Interval,
	HTE_ZeroRange,
	HTE_ShootAng,
	HTE_WindSpd,
	HTE_WindAng,
	HTE_Altitude,
	HTE_Pressure,
	HTE_Temperature,
	HTE_Humidity,
	HTE_GunTwist,
	HTE_GunDiam,
	HTE_AxialFF,
	HTE_QEatZeroRng,
	HTE_ZeroRangeQE,
	HTE_WarnZeroRangeQE,
	HTE_Invalid_Trajectory
}

// Compared after the engine's check lowers the caller's value (1 or 2) by one.
public enum HTE_UnitsOption
{
	English = 0,
	SI = 1
}

// Yards and Meters are compared after the check lowers the value; Same is tested before it.
public enum HTE_RangeUnitsOption
{
	Yards = 0,
	Meters = 1,
	Same = 3
}

public enum HTE_ZeroRangeOption
{
	INPUT = 1,
	DEFAULT = 2
}

public enum HTE_ZeroAngleIterOption
{
	NONE = 0,
	APPLY = 1
}
