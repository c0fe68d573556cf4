/*
 * Maps a reply whose outer fields have the shape of a serialized .NET Task (Id, Status,
 * IsCompleted, IsFaulted, AsyncState), with the actual payload nested in Result. ImHereResult
 * holds that inner Result string, Success and Messages.
 */
using Newtonsoft.Json;
using System;

namespace GalsaVo.Model.Transport
{
    public class ImHereResponse
    {
        [JsonProperty("Result")]
        public ImHereResult Result { get; set; }

        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Exception")]
        public object Exception { get; set; }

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

    public class ImHereResult
    {
        /// <summary>
        /// The inner "Result" key is bound to ResultResult, so the payload string is read as
        /// response.Result.ResultResult.
        /// </summary>
        [JsonProperty("Result")]
        public string ResultResult { get; set; }

        [JsonProperty("Success")]
        public bool Success { get; set; }

        [JsonProperty("Messages")]
        public string[] Messages { get; set; }
    }

}
