/*
 * Declares three enums, and each reserves 0 for None, so an unassigned field defaults to None.
 */
namespace GalsaVo.ViewModels
{
	public enum CountryType
	{
		None = 0,
		Mexico = 1,
		Extranjero = 2
	}

	public enum PhoneType
	{
		None = 0,
		Telephone = 1,
		Cellphone = 2
	}

	public enum GenderType
	{
		None = 0,
		Male = 1,
		Female = 2
	}
}
