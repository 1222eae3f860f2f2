/*
 * One option with Type, Title and EncompassId, listed under Fields.MilitaryEntitlementsOptions.
 */
using System;

namespace DTO
{
    public class MilitaryEntitlementsOptions
    {
        public string Type { get; set; }
        public string Title { get; set; }
        public string EncompassId { get; set; }
    }
}
