/*
 * Objective entry with float progress, its rule data and icon, which can create a next-ball target
 * panel.
 */
using XPool.GameData.StaticData.Rules;
using XPool.Table.UI;
using Infra.Core;
using UnityEngine;

namespace XPool.Table.Objective
{
    public interface IObjectiveView : IUnityDisposable
    {
        float Progress { get; set; }
        RuleBaseStaticData Rule { get; set; }

        NextBallTargetView CreateNextBallTargetPanel();
        void SetIcon(Sprite sprite);
    }
}
