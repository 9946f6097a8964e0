/*
 * Serializable starting values for new profiles; UserId returns a new GUID on every read.
 */
using System;
using Zenject;

namespace XPool
{
    [Serializable]
    public class InitialDataSettings
    {
        public string UserId => Guid.NewGuid().ToString();
        public long InitialBalance = 500;
    }
}
