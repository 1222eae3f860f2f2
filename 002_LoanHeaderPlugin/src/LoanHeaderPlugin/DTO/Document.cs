/*
 * One document read from JSON with id, name and type. Its PDF property carries a url and an
 * authorization header.
 */
using Newtonsoft.Json;
using System;

namespace LoanHeaderPlugin.DTO
{
    public class Document
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("pdf")]
        public PDF PDF { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
