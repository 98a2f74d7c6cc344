/*
 * Contract for types exposing a read-only, possibly null string Id.
 */
namespace Melvalio.Poco.Models.Support.Customers;

public interface IWithId
{
    string? Id { get; }
}
