/*
 * Declares asynchronous GalnoVia card operations: validating and saving a card, reading balances,
 * listing Alliance and Loyalty records, and fetching digital codes and virtual affiliations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.ViewModels;

namespace GalsaVo.Services.Abstraction
{
	public interface IGalnoViaService
	{
		/// <summary>
		/// This overload takes the view model, and the next takes card, phone and birthdate
		/// separately; both return the same wrapped result.
		/// </summary>
		Task<ServiceResult<GenericResponse<CardValidateResponse>>> ValidateCardAndSave(GalnoViaRequestViewModel model);
		Task<ServiceResult<GenericResponse<CardValidateResponse>>> ValidateCardAndSave(string card, string phone, DateTime birthdate);

		Task<TorvoVel> GetCardBalance(string card);

		Task<List<Alliance>> GetAlliances();

		Task<List<Alliance>> GetTopFiveAlliances();

		Task<List<Loyalty>> GetLoyalties();

		Task<GenericResponse<LoyaltyCardBalance>> GetLoyaltyCardBalance(string loyaltyCard);

		Task<DigitalCardCodeResponse> GetDigitalCardCode(string card);

		Task<GenericResponseMultiple<CardAffiliationVirtualResponse>> GetCardAffiliationVirtual(CardAffiliationVirtualRequest model);
	}
}
