
/*
 * Pairs a product UPC with an integer quantity for an order item.
 */
namespace Melvalio.Poco.Models.HarrisData;

public class OrderItemHarrisProductModel 
{
    public string Upc { get; set; }
    public int Qty { get; set; }
}
