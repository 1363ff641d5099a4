/*
 * Keeps a list of points on a Unity component, wrapped in serializable PointData objects so they
 * are saved with the object. SetPoints replaces the whole stored list, and GetPoints returns a new
 * list holding just the positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ModelGridDataTool
{
    public class PolygonColliderData : MonoBehaviour
    {
        [SerializeField] private List<PointData> m_Points = new List<PointData>(); // 点信息
        
        public void SetPoints(List<Vector3> value)
        {
            // Clearing first makes SetPoints replace the points rather than append to them, so
            // passing an empty list leaves none stored.
            m_Points.Clear();
            foreach (var VARIABLE in value)
            {
                m_Points.Add(new PointData(VARIABLE));
            }
        }

        public List<Vector3> GetPoints()
        {
            // A new list is built on each call, so a caller editing the result does not change the
            // stored points.
            List<Vector3> rList = new List<Vector3>();
                       
            foreach (var VARIABLE in m_Points)
            {
                rList.Add(VARIABLE.position);
            }

            return rList;
        }

        public int GetPointCount()
        {
            return m_Points.Count;
        }
        
        /// <summary>
        /// 点数据
        /// </summary>
        [System.Serializable]
        public class PointData
        {
            public Vector3     position;  // 位置
        
            public PointData()
            {
                position = Vector3.zero;
            }

            public PointData(Vector3 pos)
            {
                position = pos;
            }
            
        }
    }

}
