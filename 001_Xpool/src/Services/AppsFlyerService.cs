/*
 * Stand-in for the install attribution SDK (not available off the device): an install found
 * through no campaign is organic, and the attribution id is this install's id.
 */
using System.Threading.Tasks;
using UnityEngine;
using XPool.Services.Data;

namespace XPool.Services
{
    public class AppsFlyerService : IAppsFlyerService
    {
        public Task<AppsflyerConversionData> GetAppsflyerConversionData()
        {
            var data = new AppsflyerConversionData();
            data.Data["af_status"] = "Organic";
            return Task.FromResult(data);
        }

        public string GetAppsFlyerId() => SystemInfo.deviceUniqueIdentifier;
    }
}
