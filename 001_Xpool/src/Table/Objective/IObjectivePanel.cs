/*
 * Scrollable objective panel: it holds ObjectiveView items under scrolling and unscrolling roots,
 * reports visible, finished and unfinished subsets, and scrolls to a view asynchronously with a
 * cancellation token. Left and right buttons, dragging and tooltip hiding surface as events, and
 * the tooltip and border positions are exposed for placement.
 */
using Infra.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace XPool.Table.Objective
{
    /// <summary>
    /// None is 0, so a default-initialised side means no side.
    /// </summary>
    public enum ObjectivePanelSide
    {
        None = 0,
        Right = 1,
        Left = 2
    }

    public interface IObjectivePanel : IUnityDisposable
    {
        event Action LeftButtonClicked;
        event Action RightButtonClicked;
        event Action Dragged;
        event Action<GameObject> TooltipHidden;

        IObjectiveTooltip Tooltip { get; }

        int GetCountOfVisibleObjectives();
        List<ObjectiveView> GetAllObjectives();
        List<ObjectiveView> GetUnfinishedObjectives();
        List<ObjectiveView> GetCompletedObjectives();
        
        Transform GetUnscrollingContentRoot();
        Transform GetScrollingContentRoot();

        Task ScrollTo(ObjectiveView view, ObjectivePanelSide side, CancellationToken token);
        
        float GetScrollNormalizedPosition();
        
        Vector3 GetRightBorder();
        Vector3 GetLeftBorder();
        
        void AddObjective(ObjectiveView objective);
        
        void SetScrollMovable(bool isMovable);
        void SetActiveButtons(bool isActive);
        void SetLeftButtonInteractable(bool isInteractable);
        void SetRightButtonInteractable(bool isInteractable);
    }
}
