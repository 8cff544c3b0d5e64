/*
 * Holds a single integer count in a settable property.
 */
namespace SeldeRa.Model
{
    public class CountClass
    {
        public int Count { get; set; }
    }
}
