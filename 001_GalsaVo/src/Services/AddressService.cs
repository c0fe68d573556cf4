/*
 * Wraps address lookups. States and cities come from the backend API through BaseService.Call.
 * Coordinates and reverse geocoding call the Google Maps web services directly over HttpClient.
 * Both Maps methods catch every exception and return null, so callers must treat null as any
 * failure, from a network error to an empty result.
 */
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace GalsaVo.Services
{
    public class AddressService: BaseService, IAddressService
    {
        /// <summary>
        /// Base address for the Maps calls, read once from GALSAVO_MAPS_URL. Request paths are
        /// appended with no separator, so an override must end with a slash.
        /// </summary>
        static readonly string MapsUrl = Environment.GetEnvironmentVariable("GALSAVO_MAPS_URL") ?? "https://maps.googleapis.com/";

        public async Task<List<State>> GetStates()
        {

            ServiceResult<List<State>> result = await Call<IAddressApi, List<State>>(
                (d) => d.GetStates());
            return result.Data;
        }

        public async Task<List<City>> GetCities(int idState)
        {

            ServiceResult<List<City>> result = await Call<IAddressApi, List<City>>(
                (d) => d.GetCities(idState));
            return result.Data;
        }

        public async Task<Tuple<double, double>> GetAddressLocation(RegisterAddress address)
        {

            try
            {
                var httpClient = new HttpClient();
                // The address text is escaped so that spaces and commas survive the query string,
                // and a null Full becomes an empty input. Only the geometry field is requested.
                string requestedURL = $"{MapsUrl}maps/api/place/findplacefromtext/json?input={Uri.EscapeDataString(address.Full ?? string.Empty)}&inputtype=textquery&fields=geometry&key={Configuration.GoogleApiKey}";
                var response = await httpClient.GetStringAsync(requestedURL);
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<FindPlaceResult>(response);
                // When there are no candidates, place is null. The exception on the next line is
                // then caught, and the method returns null.
                var place = result.Candidates.FirstOrDefault();
                // Item1 is the latitude and Item2 the longitude.
                return new Tuple<double, double>(place.Geometry.Location.Lat,place.Geometry.Location.Lng);
            }
            catch (Exception e)
            {
                return null;
            }
        }


        public async Task<List<AddressComponent>> GetReverseGeocode(double latitude, double longitude)
        {
            try
            {
                HttpClient httpClient = new HttpClient();
                // Invariant culture keeps a decimal point, so 19.43 never becomes 19,43 under a
                // comma-decimal locale. The key is appended only after logging, so the logged URL
                // ends at key=.
                var stringURL = $"{MapsUrl}maps/api/geocode/json?latlng={latitude.ToString(CultureInfo.InvariantCulture)},{longitude.ToString(CultureInfo.InvariantCulture)}&key=";
                Logs.Log("Google Map URL", stringURL);
                var response = await httpClient.GetStringAsync(stringURL + Configuration.GoogleApiKey);
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Geocode>(response);
                // The null-conditionals return null when results or components are missing,
                // instead of throwing.
                return result.Results?.FirstOrDefault()?.AddressComponents?.ToList();
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
