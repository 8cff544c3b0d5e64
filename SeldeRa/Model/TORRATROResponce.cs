/*
 * Carries a request outcome: result text, returned IDs, and an error code with description.
 */
using System.Collections.Generic;

namespace SeldeRa.Model
{
    public class TORRATROResponce
    {
        public string Result { get; set; }
        public List<int> IDs { get; set; }
        public int errorCode { get; set; }
        public string errorDescription { get; set; }
    }
}
