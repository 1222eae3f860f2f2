/*
 * Holds a new attachment's name and id, plus an upload URL, authorization header and upload bytes.
 */
namespace LoanHeaderPlugin.DTO
{
    public class CreateAttachmentResponse
    {
        public string AttachmentName { get; set; }
        public string AttachmentId { get; set; }
        public string AuthorizationHeader { get; set; }
        public string UploadUrl { get; set; }
        public byte[] UploadData { get; set; }

    }
}
