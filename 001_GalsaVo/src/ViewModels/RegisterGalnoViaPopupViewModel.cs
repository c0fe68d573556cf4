/*
 * Backs a popup that registers a card from a number, a phone and a birth date. The constructor
 * picks a banner image by the stored language and sets a default birth date. ValidateCard sends
 * the three values to the service and always returns a result. Its RegisterSuccess tells the popup
 * whether registration worked, and on failure it carries a message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace GalsaVo.ViewModels
{
    public class RegisterGalnoViaPopupViewModel : BaseViewModel
    {
        [Required]
        public string Number { get; set; }

        [Required]
        public string Phone { get; set; }

        [Required]
        public DateTime? Birth { get; set; }
        public string GalnoViaBanner { get; set; }


        public RegisterGalnoViaPopupViewModel()
        {
            // Reads the stored language by waiting synchronously on the task's Result. When
            // nothing is stored, "es" is assumed, and any value other than "es" picks the English
            // banner.
            var localizacion = TokenStore.GetData<string>("localization").Result;
            var localization = localizacion ?? "es";

            GalnoViaBanner = localization == "es" ? "galnoviamodal2_es.png" : "galnoviamodal2_en.png";

            // The default keeps Birth non-null, since ValidateCard reads it through Birth.Value.
            Birth = new DateTime(1990, 1, 1);
        }

        public async Task<ServiceResult<GenericResponse<CardValidateResponse>>> ValidateCard()
        {
            IsBusy = true;
            ServiceResult<GenericResponse<CardValidateResponse>> response = new ServiceResult<GenericResponse<CardValidateResponse>>();
            
          
            try
            {
                // Birth.Value throws if Birth was cleared. That exception, like any service
                // exception, lands in the catch and returns the generic no-code message.
                var serviceResult = await _galnoViaService.ValidateCardAndSave(Number, Phone, Birth.Value);

                if (!serviceResult.Success)
                {
                    // On failure the service's message is passed back with line breaks removed,
                    // for example "Invalid\ncard" becomes "Invalidcard".
                    response.Data = new GenericResponse<CardValidateResponse>()
                    {
                        Result = new CardValidateResponse()
                        {
                            Message = serviceResult.Message.Replace("\n", string.Empty),
                            RegisterSuccess = false
                        }
                    };
                    IsBusy = false;
                    return response;
                }

                // On success the service's own result is returned after being marked successful. A
                // missing Data or Result would throw here and fall into the catch.
                serviceResult.Data.Result.RegisterSuccess = true;

                response = serviceResult;
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
                response.Data = new GenericResponse<CardValidateResponse>()
                {
                    Result = new CardValidateResponse()
                    {
                        Message = LocalizationResourceManager.Instance["GalnoViaNoCode"],
                        RegisterSuccess = false
                    }
                };
            }

            // Reached after success or after the catch, so IsBusy is reset on every path,
            // including the early failure return above.
            IsBusy = false;
            return response;
        }
    }
}
