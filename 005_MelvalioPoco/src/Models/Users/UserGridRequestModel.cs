/*
 * Paging values for a grid request: the page number and the page size.
 */
namespace Melvalio.Poco.Models.Users
{
    public class UserGridRequestModel
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
    }
}
