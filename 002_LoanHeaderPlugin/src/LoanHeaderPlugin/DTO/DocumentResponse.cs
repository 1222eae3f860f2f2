/*
 * Holds a document's title and id plus an Application holding an entity id.
 */
namespace LoanHeaderPlugin.DTO
{
    public class DocumentResponse
    {
        public string Title { get; set; }
        public string Id { get; set; }

        public Application Application { get; set; }
    }
}
