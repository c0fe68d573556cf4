/*
 * Maps a reply whose keys mirror the public properties of .NET's Task<string>: Result, Id, Status,
 * CreationOptions, the completion, cancellation and fault flags, and an untyped Exception and
 * AsyncState.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class RestorePasswordResponse
    {
        [JsonProperty("Result")]
        public string Result { get; set; }
        [JsonProperty("Id")]
        public long Id { get; set; }
        [JsonProperty("Exception")]
        public object Exception { get; set; }
        /// <summary>
        /// A long rather than an enum, so only the numeric status arrives, with no names attached.
        /// </summary>
        [JsonProperty("Status")]
        public long Status { get; set; }
        [JsonProperty("IsCanceled")]
        public bool IsCanceled { get; set; }
        [JsonProperty("IsCompleted")]
        public bool IsCompleted { get; set; }
        [JsonProperty("CreationOptions")]
        public long CreationOptions { get; set; }
        [JsonProperty("AsyncState")]
        public object AsyncState { get; set; }
        [JsonProperty("IsFaulted")]
        public bool IsFaulted { get; set; }
    }
}
