// Stand-in for UnityEngine.Transform and RectTransform (engine): a parent/children hierarchy with local
// position/rotation/scale; world values are composed through the parents. RectTransform is plain layout state
// whose anchoredPosition is the local x/y position.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Transform parent { get => _parent; set => SetParent(value, true); }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        /// <summary>
        /// The loop walks a copy of the child list taken when it starts, so children reparented
        /// inside a foreach are all still visited. Unity's enumerator reads the live children by
        /// index, so removing one mid-loop skips the next.
        /// </summary>
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public int GetSiblingIndex()
        {
            if (_parent != null) return _parent._children.IndexOf(this);
            var scene = gameObject._scene;
            return scene != null ? scene.Roots.IndexOf(gameObject) : 0;
        }

        public Vector3 position
        {
            get => _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition;
            set => _localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => _parent != null ? _parent.rotation * _localRotation : _localRotation;
            set => _localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value;
        }


        public Vector3 lossyScale => _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent != null ? _parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = _parent != null ? _parent.InverseTransformPoint(p) : p;
            Vector3 v = Quaternion.Inverse(_localRotation) * (local - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) _localRotation = _localRotation * q;
            else rotation = q * rotation;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent) return;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var scene = root.gameObject._scene;
            if (_parent != null) _parent._children.Remove(this);
            else go.AttachToScene(null);
            _parent = newParent;
            if (newParent != null) newParent._children.Add(this);
            else go.AttachToScene(scene ?? SceneManagement.SceneManager.SceneForNewObjects());
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = go.activeInHierarchy;
            if (nowActive != wasActive) go.SendActivation(nowActive);
        }

        // Replaces this plain Transform by a RectTransform keeping place and state (AddComponent<RectTransform>).
        internal void ConvertToRect()
        {
            var rt = new RectTransform { _gameObject = _gameObject, _parent = _parent };
            rt._localPosition = _localPosition;
            rt._localRotation = _localRotation;
            rt._localScale = _localScale;
            rt._children.AddRange(_children);
            foreach (var c in _children) c._parent = rt;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = rt;
            _gameObject._components[0] = rt;
            _destroyed = true;
        }
    }

    public partial class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Here the size comes from sizeDelta alone. Unity adds the parent's size times (anchorMax
        /// - anchorMin), so stretched anchors give a different rect in Unity. For example,
        /// sizeDelta (100, 100) with pivot (0.5, 0.5) gives (-50, -50, 100, 100) here whatever the
        /// anchors are.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
            }
        }
    }
}
