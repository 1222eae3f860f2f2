/*
 * Pairs raw file bytes with the content type string describing them.
 */
namespace LoanHeaderPlugin.DTO
{
    public class AttachmentFile
    {
        public byte[] ByteArrayData { get; set; }

        public string ContentType { get; set; }
    }
}
