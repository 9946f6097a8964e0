/*
 * Exposes the date of the first app launch.
 */
using System;

namespace XPool.Services
{

    public interface ILaunchDateService
    {
        DateTime FirstLaunchDate { get; }
    }

}
