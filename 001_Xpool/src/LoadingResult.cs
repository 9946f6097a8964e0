/*
 * Result of LoaderController: how long the main scene load took, or zero when no loading was
 * needed.
 */
using System;
using Infra.Controllers.Core;

namespace XPool
{
    public class LoadingResult : ControllerResultBase
    {
        public readonly TimeSpan TimeSpent;

        public LoadingResult(TimeSpan timeSpent, ControllerBase controller) : base(controller)
        {
            TimeSpent = timeSpent;
        }
    }
}
