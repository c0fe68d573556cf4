/*
 * Generic reply envelope whose Result type is chosen by the caller; it has no JSON attributes, so
 * the property names are the keys.
 */
namespace GalsaVo.Model.Transport
{
    public class RatingResponse<T>
    {
        public bool Success { get; set; }
        public string[] Messages { get; set; }
        public T Result { get; set; }
    }
}
