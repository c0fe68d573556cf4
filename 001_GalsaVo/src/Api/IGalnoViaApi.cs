/*
 * Declares a Refit HTTP client contract for card endpoints: card validation, balance, status and
 * digital codes under /api/ORBIS, loyalty statements under /api/CDSO, and alliance lists. Refit
 * generates the implementation from these attributes. POST bodies are serialized from the [Body]
 * argument, and each response is deserialized into the declared wrapper or list type.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface IGalnoViaApi
    {
        [Post("/api/ORBIS/GetCardValidate")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<CardValidateResponse>> GetCardValidate([Body]CardValidateRequest model);

        [Post("/api/ORBIS/GetCardBalanceSheet")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<TorvoVel>> GetCardBalance([Body]GalnoViaRequest model);

        [Post("/api/CDSO/GetInfoCard")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<TorvoVel>> GetInfoCard([Body]GalnoViaRequest model);

        [Get("/api/Alliances/GetAlliances")]
        [Headers("Authorization: Bearer")]
        Task<List<Alliance>> GetAlliances();

        /// <summary>
        /// Unlike GetAlliances, this call carries no Authorization header, and it returns the list
        /// inside a GenericResponse wrapper rather than bare.
        /// </summary>
        [Get("/api/Alliances/GetTopFiveAlliances")]
        Task<GenericResponse<List<Alliance>>> GetTopFiveAlliances();

        [Get("/api/ORBIS/GetCardStatus")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<CardStatusResponse>> GetCardStatus([Body]GalnoViaRequest model);

        [Get("/api/CDSO/GetCDSO")]
        [Headers("Authorization: Bearer")]
        Task<List<Loyalty>> GetLoyalties();

        [Post("/api/CDSO/GetStatementByCard")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<LoyaltyCardBalance>> GetLoyaltyCardBalance([Body]GalnoViaRequest model);

        [Post("/api/ORBIS/GetDigitalCardCode")]
        [Headers("Authorization: Bearer")]
        Task<DigitalCardCodeResponse> GetDigitalCardCode([Body]GalnoViaRequest model);

        /// <summary>
        /// Sent without the Authorization header, and its result uses GenericResponseMultiple
        /// instead of GenericResponse.
        /// </summary>
        [Post("/api/ORBIS/GetCardAffiliationVirtual")]
        Task<GenericResponseMultiple<CardAffiliationVirtualResponse>> GetCardAffiliationVirtual([Body]CardAffiliationVirtualRequest model);
    }
}
