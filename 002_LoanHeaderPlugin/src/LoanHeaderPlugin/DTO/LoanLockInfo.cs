/*
 * Maps the lockInfo JSON array into a list of ID objects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LoanHeaderPlugin.DTO
{
    public class LoanLockInfo
    {
        [JsonProperty("lockInfo")]
        public List<ID> LockInfo { get; set; }
    }
}
