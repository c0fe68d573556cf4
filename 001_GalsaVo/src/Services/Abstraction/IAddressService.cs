/*
 * Defines address helpers: state and city lists, forward geocoding of an address to a pair of
 * doubles, and reverse geocoding of coordinates.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface IAddressService
    {
        Task<List<State>> GetStates();

        Task<List<City>> GetCities(int idState);

        Task<Tuple<double, double>> GetAddressLocation(RegisterAddress address);

        Task<List<AddressComponent>> GetReverseGeocode(double latitude, double longitude);
    }
}
