/*
 * The table's physical objects, which stood in the main scene: the camera above the table, the cloth
 * (a tap on it turns the cue there), the cushions, the six pockets with their highlights, the cue with
 * its Shift child, the guideline and the table's edge anchors. The playing area is 2.54 x 1.27 m around
 * the origin, x along its length; pockets 1-4 are the corners anticlockwise from (-x, +z), 5 and 6 the
 * middles of the +z and -z sides. Build() makes them in the scene being loaded; the table's views that
 * belong to them are reached through Current.
 */
using System.Reflection;
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.Components.Wrappers;
using XPool.Table.ECS.Emitters;
using XPool.Table.UI;

namespace XPool.Table
{
    /// <summary>
    /// Build is static and makes the table. Current is the TableScene whose Awake ran last, and the
    /// properties give that instance's serialized views.
    /// </summary>
    public class TableScene : MonoBehaviour
    {
        /// <summary>
        /// Cushions go on WallLayer, pockets on PocketLayer and the cloth on CoverLayer; the other
        /// objects that Build makes stay on layer 0.
        /// </summary>
        public const int WallLayer = 9;
        public const int PocketLayer = 10;
        public const int CoverLayer = 11;
        /// <summary>
        /// Half the playing area's length along x and half its width along z.
        /// </summary>
        private const float HalfLength = 1.27f;
        private const float HalfWidth = 0.635f;
        /// <summary>
        /// Gaps left between a cushion's end and a corner pocket or a middle pocket.
        /// </summary>
        private const float CornerGap = 0.07f;
        private const float MiddleGap = 0.06f;
        private const float CushionDepth = 0.1f;
        private const float PocketRadius = 0.06f;

        [SerializeField] private PocketHighlighter _pocketHighlighter;
        [SerializeField] private BorderAnchors _borderAnchors;
        [SerializeField] private PhysicMaterialsSettings _physicMaterials;

        public static TableScene Current { get; private set; }

        public PocketHighlighter PocketHighlighter => _pocketHighlighter;

        public BorderAnchors BorderAnchors => _borderAnchors;

        public PhysicMaterialsSettings PhysicMaterials => _physicMaterials;

        private void Awake()
        {
            Current = this;
            _physicMaterials.ResetSettingsToDefault();
        }

        public static void Build()
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0f, 5f, 0f);
            camera.AddComponent<Camera>().orthographicSize = 0.75f;

            var table = new GameObject("Table");
            // Built inactive, so TableScene's Awake, which sets Current, runs only when the table
            // is switched on at the end of Build.
            table.SetActive(false);
            var scene = table.AddComponent<TableScene>();
            Child(table, "Cloth", Vector3.zero, CoverLayer).AddComponent<PointerEventEmitter>();

            // longCushion = 1.27 - 0.07 - 0.06 = 1.14, half a long side less a corner gap and a
            // middle gap; shortCushion = 2 × (0.635 - 0.07) = 1.13, a short side less both corner
            // gaps.
            float longCushion = HalfLength - CornerGap - MiddleGap, shortCushion = 2 * (HalfWidth - CornerGap);
            // Cushions sit half their depth outside the area, so z = 0.685 and x = 1.32. middle =
            // 0.06 + 0.57 = 0.63 centres a long cushion, which then spans x from 0.06 to 1.2.
            float z = HalfWidth + CushionDepth / 2, x = HalfLength + CushionDepth / 2, middle = MiddleGap + longCushion / 2;
            // Cushions are numbered round the table: 1 and 2 on the +z side, 3 at +x, 4 and 5 on
            // the -z side, 6 at -x.
            Cushion(table, scene, 1, new Vector3(-middle, 0f, z), new Vector3(longCushion, CushionDepth, CushionDepth));
            Cushion(table, scene, 2, new Vector3(middle, 0f, z), new Vector3(longCushion, CushionDepth, CushionDepth));
            Cushion(table, scene, 3, new Vector3(x, 0f, 0f), new Vector3(CushionDepth, CushionDepth, shortCushion));
            Cushion(table, scene, 4, new Vector3(middle, 0f, -z), new Vector3(longCushion, CushionDepth, CushionDepth));
            Cushion(table, scene, 5, new Vector3(-middle, 0f, -z), new Vector3(longCushion, CushionDepth, CushionDepth));
            Cushion(table, scene, 6, new Vector3(-x, 0f, 0f), new Vector3(CushionDepth, CushionDepth, shortCushion));

            // Corner pockets sit on the area's corners; the middle pockets lie half a pocket
            // radius outside the long sides, at z ±0.665.
            Vector3[] pockets =
            {
                new Vector3(-HalfLength, 0f, HalfWidth), new Vector3(HalfLength, 0f, HalfWidth),
                new Vector3(HalfLength, 0f, -HalfWidth), new Vector3(-HalfLength, 0f, -HalfWidth),
                new Vector3(0f, 0f, HalfWidth + PocketRadius / 2), new Vector3(0f, 0f, -HalfWidth - PocketRadius / 2)
            };
            var highlights = new GameObject[pockets.Length];
            for (var i = 0; i < pockets.Length; i++)
            {
                // Pocket Ids run from 1 to 6 in array order, the same number as in the name.
                var pocket = Child(table, "Pocket" + (i + 1), pockets[i], PocketLayer);
                var trigger = pocket.AddComponent<SphereCollider>();
                trigger.radius = PocketRadius;
                trigger.isTrigger = true;
                pocket.AddComponent<PocketComponentWrapper>().Value = new Pocket { Id = i + 1 };
                Sounds(pocket, "BallHitPocketMedium", "WBallSinkLow");
                // Each highlight sits at its pocket's position on layer 0 and starts switched off.
                highlights[i] = Child(pocket, "Highlight", pockets[i], 0);
                highlights[i].SetActive(false);
            }

            // Filled by field name through Set; a renamed field makes GetField return null, and
            // SetValue then throws.
            Set(scene._pocketHighlighter, "_pocketHiglight", highlights);
            Set(scene._borderAnchors, "_left", Child(table, "LeftEdge", new Vector3(-HalfLength, 0f, 0f), 0));
            Set(scene._borderAnchors, "_right", Child(table, "RightEdge", new Vector3(HalfLength, 0f, 0f), 0));

            var cue = Child(table, "Cue", Vector3.zero, 0);
            cue.AddComponent<CueComponentWrapper>();
            cue.AddComponent<CueViewComponentWrapper>();
            // Shift is a child of the cue, so it moves with the cue.
            Child(cue, "Shift", Vector3.zero, 0).AddComponent<ShiftComponentWrapper>();

            var guideline = Child(table, "Guideline", Vector3.zero, 0);
            guideline.AddComponent<GuidelineComponents>();
            guideline.AddComponent<GuidelineComponentWrapper>();
            table.SetActive(true);
        }

        private static void Cushion(GameObject table, TableScene scene, int index, Vector3 position, Vector3 size)
        {
            var cushion = Child(table, "Cushion" + index, position, WallLayer);
            var box = cushion.AddComponent<BoxCollider>();
            box.size = size;
            box.sharedMaterial = scene._physicMaterials.SideMaterial;
            // Pockets and cushions get one collision sound id for any ball and one for the cue
            // ball; a cushion uses the same id for both.
            Sounds(cushion, "BallHitWallMedium", "BallHitWallMedium");
            cushion.AddComponent<BorderComponentWrapper>();
            cushion.AddComponent<TableBorderComponentWrapper>();
        }

        private static void Sounds(GameObject target, string ballSound, string cueBallSound)
        {
            var sounds = target.AddComponent<CollisionSoundDataComponent>();
            Set(sounds, "_generalBallSoundId", ballSound);
            Set(sounds, "_whiteBallSoundId", cueBallSound);
        }

        /// <summary>
        /// Parented with worldPositionStays false, then positioned in world space, so a highlight
        /// given its pocket's position ends up at local zero.
        /// </summary>
        private static GameObject Child(GameObject parent, string name, Vector3 position, int layer)
        {
            var child = new GameObject(name) { layer = layer };
            child.transform.SetParent(parent.transform, false);
            child.transform.position = position;
            return child;
        }

        // A serialized field of the scene's data, as the scene file held it.
        private static void Set(Object target, string field, object value)
        {
            // Only non-public instance fields are searched, so a public field, or a private field
            // declared on a base class, is not found.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
