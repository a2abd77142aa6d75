// Stand-in for the engine's Transform and RectTransform: the hierarchy, local and world position,
// rotation about z only, and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform parentTransform;
        [System.NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        float localAngle;
        Vector3 localScl = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPos = position, worldScale = lossyScale;
            float worldAngle = WorldAngle;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = worldPos;
            localAngle = worldAngle - (newParent == null ? 0 : newParent.WorldAngle);
            localScl = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
        }

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }

        public Vector3 localScale { get => localScl; set => localScl = value; }

        /// <summary>
        /// Keeps only the z angle, so any x or y part of the value is lost, unlike Unity's full 3D
        /// rotation.
        /// </summary>
        public Quaternion localRotation { get => Quaternion.Euler(0, 0, localAngle); set => localAngle = value.angle; }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localAngle = value.z; }

        internal Quaternion rotation => Quaternion.Euler(0, 0, WorldAngle);

        public Vector3 eulerAngles => rotation.eulerAngles;

        internal Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        /// <summary>
        /// Only eulers.z is applied; Unity also turns about x and y.
        /// </summary>
        public void Rotate(Vector3 eulers) => localAngle += eulers.z;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPos + Quaternion.Euler(0, 0, localAngle) * Vector3.Scale(localScl, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            return Divide(Quaternion.Euler(0, 0, -localAngle) * (p - localPos), localScl);
        }

        float WorldAngle => localAngle + (parentTransform == null ? 0 : parentTransform.WorldAngle);

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin, offsetMax;

        /// <summary>
        /// Always centred and built from sizeDelta alone, whereas Unity's rect also depends on the
        /// pivot and anchors.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint));
            // Always reports success; Unity returns false when the point cannot be projected onto
            // the rectangle's plane.
            return true;
        }
    }
}
