/*
 * Pairs a text box control id and its value with a discrepancy image string.
 */
namespace DTO
{
    public class FloifySyncUpInfo
    {
        public string FloTxtBoxCtrlId { get; set; }
        public string FlotxtBoxVal { get; set; }
        public string DiscrepancyImg { get; set; }
    }
}
