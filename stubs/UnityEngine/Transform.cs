// Stand-in for Unity's Transform and RectTransform: a hierarchy with local and world position,
// rotation about z and scale. Every GameObject gets a RectTransform, so UI lookups find one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localEulerAngles { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => Children.Count;

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public Vector3 position
        {
            get
            {
                World(out var world, out _, out _);
                return world;
            }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                _parent.World(out var origin, out var z, out var scale);
                var v = Rotate(value - origin, -z);
                localPosition = new Vector3(Divide(v.x, scale.x), Divide(v.y, scale.y), Divide(v.z, scale.z));
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                World(out _, out var z, out _);
                z %= 360;
                // Only rotation about z is kept: x and y come back as 0 here, while Unity returns
                // the full rotation.
                return new Vector3(0, 0, z < 0 ? z + 360 : z);
            }
            set
            {
                var parentZ = 0f;
                _parent?.World(out _, out parentZ, out _);
                localEulerAngles = new Vector3(value.x, value.y, value.z - parentZ);
            }
        }

        /// <summary>
        /// World position, rotation about z and scale, in one walk up the hierarchy.
        /// </summary>
        internal void World(out Vector3 position, out float z, out Vector3 scale)
        {
            position = localPosition;
            z = localEulerAngles.z;
            scale = localScale;
            for (var t = _parent; t != null; t = t._parent)
            {
                position = t.localPosition + Rotate(Vector3.Scale(position, t.localScale), t.localEulerAngles.z);
                z += t.localEulerAngles.z;
                scale = Vector3.Scale(scale, t.localScale);
            }
        }

        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            if (degrees % 360 == 0)
            {
                return v;
            }
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Round(Math.Cos(radians), 6), sin = (float)Math.Round(Math.Sin(radians), 6);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        static float Divide(float value, float by)
        {
            return by == 0 ? 0 : value / by;
        }

        /// <summary>
        /// Keeps the world position and rotation; activity follows the new parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            var angles = eulerAngles;
            bool wasActive = gameObject.activeInHierarchy;
            AttachParent(newParent);
            // localScale is not adjusted, so the world scale changes with the new parent's scale.
            // Unity's SetParent also keeps the world scale where it can.
            position = world;
            eulerAngles = angles;
            if (gameObject.activeInHierarchy != wasActive)
            {
                GameObject.Propagate(gameObject);
            }
        }

        internal void AttachParent(Transform newParent)
        {
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
        }

        /// <summary>
        /// A child by name, or by a path of names separated by '/'.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (var name in path.Split('/'))
            {
                found = found?.Children.FirstOrDefault(c => c.name == name);
            }
            return found;
        }

        public int GetSiblingIndex()
        {
            return _parent == null ? 0 : _parent.Children.IndexOf(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Read and written as the local position, with no regard to anchors or pivot, which
            // Unity's anchoredPosition takes into account.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }
    }
}
