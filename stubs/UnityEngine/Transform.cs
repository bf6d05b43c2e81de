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
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, Normalize(WorldZ));
            set => localEulerAngles = new Vector3(value.x, value.y, value.z - (_parent == null ? 0 : _parent.WorldZ));
        }

        internal float WorldZ => localEulerAngles.z + (_parent == null ? 0 : _parent.WorldZ);

        internal Vector3 LossyScale => _parent == null ? localScale : Vector3.Scale(localScale, _parent.LossyScale);

        static float Normalize(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Round(Math.Cos(radians), 6), sin = (float)Math.Round(Math.Sin(radians), 6);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        internal Vector3 TransformPoint(Vector3 local)
        {
            return position + Rotate(Vector3.Scale(local, LossyScale), WorldZ);
        }

        Vector3 InverseTransformPoint(Vector3 world)
        {
            var scale = LossyScale;
            var v = Rotate(world - position, -WorldZ);
            return new Vector3(Divide(v.x, scale.x), Divide(v.y, scale.y), Divide(v.z, scale.z));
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
            var z = WorldZ;
            bool wasActive = gameObject.activeInHierarchy;
            AttachParent(newParent);
            position = world;
            eulerAngles = new Vector3(0, 0, z);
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
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }
    }
}
