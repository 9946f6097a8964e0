/*
 * Records the local time of the first launch in local storage under a fixed key, and reads it back
 * from storage on every FirstLaunchDate access.
 */
using System;
using System.Threading;
using Infra.Core;

namespace XPool.Services
{
    public class LaunchDateService : IService, ILaunchDateService
    {
        private const string FirstLaunchDateKey = "FirstLaunchDate";

        private readonly ILocalStorage _localStorage;

        public DateTime FirstLaunchDate => _localStorage.GetData<DateTime>(FirstLaunchDateKey);

        public LaunchDateService(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }

        public void Initialize(CancellationToken stopToken)
        {
            // A stored value equal to default(DateTime) counts as not yet set, so only the first
            // Initialize writes; later launches keep the original date.
            if (_localStorage.GetData<DateTime>(FirstLaunchDateKey) == default)
            {
                _localStorage.SetData(FirstLaunchDateKey, DateTime.Now);
            }
        }
    }
}
