/*
 * Pairs an integer value with display text for a picker; Metadata stays null unless set.
 */
using System;

namespace GalsaVo.Model.Transport
{
    public class PickerValue
    {
        public string Text { get; set; }
        public int Value { get; set; }
        public Object Metadata { get; set; }

        public PickerValue(int value, string text)
        {
            Value = value;
            Text = text;
        }
    }
}
