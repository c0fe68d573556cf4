/*
 * Declares two ways to get a store list, with or without a latitude and longitude.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Model;

namespace GalsaVo.Services.Abstraction
{
	public interface IStoreService
	{
		Task<List<Store>> GetStores(double latitude, double logitude);

		Task<List<Store>> GetStores();
	}
}
