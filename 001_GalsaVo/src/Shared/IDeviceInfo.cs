/*
 * Declares a single query that returns the device model as a string.
 */
namespace GalsaVo.Shared
{
	public interface IDeviceInfo
	{
		string GetModel();
	}
}
