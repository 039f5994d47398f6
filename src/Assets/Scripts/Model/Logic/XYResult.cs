/*
 * Holds a server reply's numeric code and message, with the code starting at -1.
 */
using CsvLib;
using Lemon;

namespace Assets.Scripts.Model.Logic
{
    public class XYResult
    {
        public XYResult()
        {
            this.Code = -1;
        }
        public int Code { get; set; }

        public string Message { get; set; }
    }
}
