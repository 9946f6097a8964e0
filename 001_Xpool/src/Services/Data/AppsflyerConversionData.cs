/*
 * The install attribution that the attribution service reports, as key/value pairs.
 */
using System.Collections.Generic;
using System.Linq;

namespace XPool.Services.Data
{
    public class AppsflyerConversionData
    {
        public Dictionary<string, string> Data = new Dictionary<string, string>();

        public override string ToString() => string.Join(";", Data.Select(pair => pair.Key + "=" + pair.Value));
    }
}
