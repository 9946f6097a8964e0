/*
 * Tags of the table's objects, put on their entities through the component wrappers: the cue ball, the
 * cue and its view, its Shift child (pulled back with the power), the cushions, the guideline, the
 * interactable table objects (the lamp), the optional and the bomb balls.
 */
using System;
using Unity.Entities;

namespace XPool.Table.ECS.Components
{
    [Serializable] public struct WhiteBall : IComponentData { }

    [Serializable] public struct Cue : IComponentData { }

    [Serializable] public struct CueView : IComponentData { }

    [Serializable] public struct Shift : IComponentData { }

    [Serializable] public struct Border : IComponentData { }

    [Serializable] public struct TableBorder : IComponentData { }

    [Serializable] public struct Guideline : IComponentData { }

    [Serializable] public struct InteractableTableObjectData : IComponentData { }

    [Serializable] public struct OptionalBall : IComponentData { }

    [Serializable] public struct BombBall : IComponentData { }

    [Serializable] public struct TableObject : IComponentData { }
}
