using UnityEngine;


public class PathNode
{
	public int X;

	public int Z;

	internal int G;

	internal int H;

	public PathNode Parent;

	internal int F => G + H;

	public Vector3 Position => new Vector3(X, 0f, Z);

	public Vector2 Position2D => new Vector2(X, Z);

	public PathNode(int x, int z)
	{
		X = x;
		Z = z;
		// G and H start at int.MaxValue, so F overflows to a negative value until one of them is
		// assigned.
		G = int.MaxValue;
		H = int.MaxValue;
	}

	public static bool IsSamePosition(PathNode a, PathNode b)
	{
		return a.X == b.X && a.Z == b.Z;
	}

	public override int GetHashCode()
	{
		// Hash depends only on position, so it stays stable while costs change; nodes at different
		// positions can collide.
		return X + Z;
	}

	public override string ToString()
	{
		return string.Format("Node{{x={0}, z={1}, g={2}, h={3}}}", X, Z, G, H);
	}
}
