/*
 * Disposable service whose one added operation saves the player profile.
 */
using Infra.Core;
using System;

namespace XPool
{
    public interface IPlayerProfileService : IService, IDisposable
    {
        void SaveProfile();
    }
}
