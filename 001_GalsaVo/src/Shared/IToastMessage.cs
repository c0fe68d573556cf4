/*
 * Declares two message alerts, LongAlert and ShortAlert, each taking only the message text.
 */
namespace GalsaVo.Shared
{
	public interface IToastMessage
	{
		void LongAlert(string message);
		void ShortAlert(string message);
	}
}
