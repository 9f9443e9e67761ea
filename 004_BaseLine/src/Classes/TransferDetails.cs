/*
 * Holds four values that Newtonsoft.Json maps to and from the JSON keys named in each JsonProperty
 * attribute.
 */
using Newtonsoft.Json;
using System;

namespace BaseLine.Classes
{
    public class TransferDetails
    {
        [JsonProperty("data_inceput")]
        public DateTime DataInceput { get; set; }

        [JsonProperty("data_sfarsit")]
        public DateTime DataSfarsit { get; set; }

        [JsonProperty("utilizator")]
        public string Utilizator { get; set; }

        /// <summary>
        /// A plain string, so the serializer writes it into the JSON unchanged.
        /// </summary>
        [JsonProperty("parola")]
        public string Parola { get; set; }
    }
}
