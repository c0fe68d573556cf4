/*
 * Reports whether the server's time of day falls outside the checkout window stored under
 * CheckoutServiceBegin and CheckoutServiceEnd. With a window of 08:00 to 22:00, 07:59 and 22:00
 * are out of service and 12:00 is not.
 */
using GalsaVo.Services.Abstraction;
using GalsaVo.Shared;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.Util
{
	public static class OutOfServiceHelper
	{
		public static async Task<bool> IsOutOfService()
		{
			var serverSchedule = await DependencyService.Get<IAppConfigurationService>().GetServerDateTime();
			var serverTimespan = new TimeSpan(serverSchedule.Hour, serverSchedule.Minute, serverSchedule.Second);

			var beginSchedule = await TokenStore.GetData<TimeSpan>("CheckoutServiceBegin");
			var endSchedule = await TokenStore.GetData<TimeSpan>("CheckoutServiceEnd");

			return serverTimespan >= endSchedule || serverTimespan < beginSchedule;
		}
	}
}
