// Stand-in for RoSceneSpace's positions: SpacePosition (Z-up: X and Y on the ground, Z the height), IntVector2 and SimpleWalkPos (a cell and height packed in a ulong).
using System;

namespace RoSceneSpace
{
    public struct SpacePosition : IEquatable<SpacePosition>
    {
        public float X;
        public float Y;
        public float Z;

        public SpacePosition(float x, float y, float z) { X = x; Y = y; Z = z; }

        public SpacePosition(System.Numerics.Vector2 pos2D, float height) : this(pos2D.X, pos2D.Y, height) { }

        public float Height { get { return Z; } set { Z = value; } }
        public System.Numerics.Vector2 Pos2D => new System.Numerics.Vector2(X, Y);
        public float Square2D => X * X + Y * Y;

        // Unity's Y-up (x, height, z) to Z-up (x, z, height).
        public static SpacePosition FromUnityPosition(System.Numerics.Vector3 v) => new SpacePosition(v.X, v.Z, v.Y);

        public UnityEngine.Vector3 ToVector3() => new UnityEngine.Vector3(X, Z, Y);

        public SpacePosition AddHeight(float h) => new SpacePosition(X, Y, Z + h);

        public float Distance2D(SpacePosition other) => (float)Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));

        public static SpacePosition Lerp(SpacePosition a, SpacePosition b, float t) =>
            new SpacePosition(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t, a.Z + (b.Z - a.Z) * t);

        public static SpacePosition operator -(SpacePosition a, SpacePosition b) => new SpacePosition(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public bool Equals(SpacePosition o) => X == o.X && Y == o.Y && Z == o.Z;
        public override bool Equals(object obj) => obj is SpacePosition o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);
        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public struct IntVector2
    {
        public int X;
        public int Y;

        public IntVector2(int x, int y) { X = x; Y = y; }

        public static IntVector2 Floor(float x, float y) => new IntVector2((int)Math.Floor(x), (int)Math.Floor(y));
    }

    // A cell and a normalised height in one ulong: x in bits 40-63, y in bits 16-39, height in bits 0-15.
    public struct SimpleWalkPos
    {
        public int X;
        public int Y;
        public ushort H;

        public SimpleWalkPos(int x, int y, ushort h) { X = x; Y = y; H = h; }

        public ulong Data => ((ulong)(uint)X << 40) | ((ulong)((uint)Y & 0xFFFFFF) << 16) | H;
        public float Height => SpaceCommon.NormalizeValueToHeight(H);

        public static SimpleWalkPos Decode(ulong data) => new SimpleWalkPos((int)(data >> 40), (int)((data >> 16) & 0xFFFFFF), (ushort)(data & 0xFFFF));

        public SpacePosition ToSpacePosition() => new SpacePosition(X + 0.5f, Y + 0.5f, Height);
    }
}
