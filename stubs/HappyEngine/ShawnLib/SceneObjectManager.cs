// Stand-in for the in-house engine's 2D spatial manager (HappyEngine.ShawnLib.SceneObjectManager): rectangles by id over an area, with a real overlap query.
using System.Collections.Generic;
using HappyEngine.ShawnLib.Utility;
using UnityEngine;

namespace HappyEngine.ShawnLib.Utility
{
    public static class GeoUtility
    {
        // x and y are the rectangle's lower corner.
        public struct AABBRect
        {
            public float x;
            public float y;
            public float width;
            public float height;

            public bool Overlaps(ref AABBRect other) =>
                x <= other.x + other.width && other.x <= x + width && y <= other.y + other.height && other.y <= y + height;
        }
    }
}

namespace HappyEngine.ShawnLib
{
    public class SceneObjectManager
    {
        [System.Flags]
        public enum TagsFilter
        {
            None = 0,
            All = ~0
        }

        public interface IObjectData
        {
            long id { get; }
        }

        class ObjectData : IObjectData
        {
            public long id { get; set; }
            public GeoUtility.AABBRect rect;
            public int tags;
            public object userData;
        }

        GeoUtility.AABBRect m_Area;
        readonly int m_Type;
        readonly Dictionary<long, ObjectData> m_Objects = new Dictionary<long, ObjectData>();

        public SceneObjectManager(Vector2 origin, float width, float height, int type)
        {
            m_Area = new GeoUtility.AABBRect { x = origin.x, y = origin.y, width = width, height = height };
            m_Type = type;
        }

        // Fails for an id already held and for a rectangle wholly outside the managed area.
        public bool Add(long id, ref GeoUtility.AABBRect rect, int tags, object userData)
        {
            if (m_Objects.ContainsKey(id) || !rect.Overlaps(ref m_Area))
                return false;
            m_Objects.Add(id, new ObjectData { id = id, rect = rect, tags = tags, userData = userData });
            return true;
        }

        public bool Remove(long id) => m_Objects.Remove(id);

        // Moves the rectangle's lower corner to position; its size stays.
        public bool Modify(long id, ref Vector2 position)
        {
            if (!m_Objects.TryGetValue(id, out var data))
                return false;
            data.rect.x = position.x;
            data.rect.y = position.y;
            return true;
        }

        // Adds the objects whose rectangle overlaps rect and whose tags share a bit with the filter
        // (a filter of None takes every tag), at most maxCount of them when maxCount is positive.
        public void Overlap(ref GeoUtility.AABBRect rect, int maxCount, TagsFilter filter, HashSet<IObjectData> results)
        {
            foreach (var data in m_Objects.Values)
            {
                if (maxCount > 0 && results.Count >= maxCount)
                    return;
                if (filter != TagsFilter.None && (data.tags & (int)filter) == 0)
                    continue;
                if (data.rect.Overlaps(ref rect))
                    results.Add(data);
            }
        }
    }
}
