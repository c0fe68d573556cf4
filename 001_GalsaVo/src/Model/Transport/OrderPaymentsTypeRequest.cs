/*
 * Maps order payment methods to explicit numeric codes that are not consecutive.
 */
namespace GalsaVo.Model.Transport
{    
    public enum OrderPaymentsTypeRequest
    {
        Efectivo = 1,
        DebitoCredito = 16,
        TarjetaAlnotro = 11,
        CreditoColaborador = 14,
    }
}
