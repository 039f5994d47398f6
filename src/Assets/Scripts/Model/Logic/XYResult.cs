using CsvLib;
using Lemon;
using Lemon.Data;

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
