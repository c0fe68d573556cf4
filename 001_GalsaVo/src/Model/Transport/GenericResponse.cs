/*
 * Defines reply envelopes with Success, Messages and Result. The plain form holds a string Result
 * and a message array; GenericResponse<T> takes a single message string, and
 * GenericResponseMultiple<T> takes an array.
 */
namespace GalsaVo.Model.Transport
{
    public class GenericResponse
    {
        public string Result { get; set; }

        public bool Success { get; set; }

        public string[] Messages { get; set; }
    }

    public class GenericResponse<T>
    {
        public bool Success { get; set; }

        public string Messages { get; set; }

        public T Result { get; set; }
    }

    public class GenericResponseMultiple<T>
    {
        public bool Success { get; set; }

        public string[] Messages { get; set; }

        public T Result { get; set; }
    }

    public class NopResponse
    {
        public string Message { get; set; }
    }

}
