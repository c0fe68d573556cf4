/*
 * Holds three decimal amounts, one each for bank card, GalnoVia and employee card payments.
 */
namespace GalsaVo.Model.Transport
{
    public class LastPaymentAmounts
    {
        public decimal BankCardAmount { get; set; }

        public decimal GalnoViaAmount { get; set; }

        public decimal EmployeeCardAmount { get; set; }
    }
}
