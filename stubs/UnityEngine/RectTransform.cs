// Stand-in for the Unity engine's RectTransform: parent, ordered children (the sibling index is the
// draw order), local position, scale and size; a rotation is taken and, as nothing is drawn, not kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        private readonly List<RectTransform> _children = new List<RectTransform>();

        public RectTransform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        public Vector2 sizeDelta;

        public Quaternion localRotation
        {
            set { }
        }

        public int childCount => _children.Count;

        public RectTransform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(RectTransform newParent)
        {
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
        }

        public int GetSiblingIndex()
        {
            return parent == null ? 0 : parent._children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parent == null)
                return;
            var list = parent._children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
    }
}
