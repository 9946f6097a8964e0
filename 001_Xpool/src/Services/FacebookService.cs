/*
 * Calls FB.Init during service initialization, but only on mobile platforms; elsewhere Initialize
 * does nothing and ignores the stop token.
 */
using System.Threading;
using Facebook.Unity;
using Infra.Core;
using UnityEngine;

namespace XPool.Services
{
    public class FacebookService : IService
    {
        public void Initialize(CancellationToken stopToken)
        {
            if (Application.isMobilePlatform)
            {
                FB.Init();
            }
        }
    }
}
