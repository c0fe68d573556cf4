/*
 * Holds a virtual card enrollment reply. Without JsonProperty attributes, Newtonsoft matches keys
 * to property names, ignoring case by default, and parses Operationdate into a DateTime.
 */
using System;

namespace GalsaVo.Model.Transport
{
    public class CardAffiliationVirtualResponse
    {
        public string Transactionid { get; set; }
        public string Card { get; set; }
        public int Errorid { get; set; }
        public string Message { get; set; }
        public DateTime Operationdate { get; set; }
        public string Xml { get; set; }
        public bool IsLinked { get; set; }
    }
}
