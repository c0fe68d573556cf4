/*
 * Pairs a DynamicLinkType with a string parameter for navigation.
 */
using System;

namespace GalsaVo.Model.Transport
{
    public class DynamicLinkNavigation
    {
        public DynamicLinkType Type { get; set; }

        public string Param { get; set; }
    }
}
