namespace SeldeRa.Model
{
    public class CoutClass
    {
        public int Count { get; set; }
    }
}
