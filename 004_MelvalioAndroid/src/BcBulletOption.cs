namespace Melvalio.Android
{
	/// <summary>
	/// Where the BC calculator's bullet comes from (setting "BcBulletOption"): a custom BC, a general bullet, or an ammunition.
	/// </summary>
	public enum BcBulletOption
	{
		Custom = 0,
		General = 1,
		Ammo = 2
	}
}
