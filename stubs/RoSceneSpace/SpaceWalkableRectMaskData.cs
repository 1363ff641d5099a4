// Stand-in for RoSceneSpace's rectangular walk mask: xLength x zLength node heights around a centre (below -500: not walkable), placed into a scene as dynamic data.
using System;
using System.Collections.Generic;
using System.Numerics;

namespace RoSceneSpace
{
    public class SpaceWalkableRectMaskData
    {
        public readonly int XLength;
        public readonly int ZLength;
        public readonly Vector2 Center;
        public readonly float[] Heights;

        public SpaceWalkableRectMaskData(int xLength, int zLength, Vector2 center, float[] heights)
        {
            XLength = xLength;
            ZLength = zLength;
            Center = center;
            Heights = heights;
        }

        // Node (x, z) is heights[z * XLength + x]; it is turned by faceAngle degrees (clockwise seen
        // from above, as Unity's yaw) about the mask centre and moved to center. Walkable nodes become
        // surface points at center's height plus their own, the others blocked cells.
        public void CreateDynamicData(SceneSpaceDynamic scene, SpacePosition center, float faceAngle,
            out List<SpacePosition> staticPointData, out List<IntVector2> blockInfo, bool clampToMap)
        {
            staticPointData = new List<SpacePosition>();
            blockInfo = new List<IntVector2>();
            double rad = faceAngle * Math.PI / 180.0;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            for (int z = 0; z < ZLength; z++)
            {
                for (int x = 0; x < XLength; x++)
                {
                    float dx = x - Center.X, dz = z - Center.Y;
                    int cx = (int)Math.Floor(center.X + dx * cos + dz * sin + 0.5f);
                    int cz = (int)Math.Floor(center.Y - dx * sin + dz * cos + 0.5f);
                    if (clampToMap && (cx < 0 || cz < 0 || cx >= scene.Width || cz >= scene.Height))
                        continue;
                    float h = Heights[z * XLength + x];
                    if (h < -500f)
                        blockInfo.Add(new IntVector2(cx, cz));
                    else
                        staticPointData.Add(new SpacePosition(cx, cz, center.Height + h));
                }
            }
        }
    }
}
