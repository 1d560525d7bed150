/*
 * An empty class with no members or behaviour.
 */
namespace Acme.Trade
{
    public class Product { }
}
