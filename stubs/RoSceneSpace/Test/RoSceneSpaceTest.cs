// Stand-in for RoSceneSpace's self test: finds a path across a small built-in grid with a wall and logs the result.
namespace RoSceneSpace.Test
{
    public static class RoSceneSpaceTest
    {
        public static bool Run()
        {
            var map = new SceneSpaceStatic(8, 8, "test");
            for (int x = 0; x < 8; x++)
                for (int z = 0; z < 8; z++)
                    map.AddHeight(x, z, 0f, x != 4 || z == 7);
            var space = new SceneSpaceDynamic(map);
            bool found = space.AStarFindPath(null, new SpacePosition(1.5f, 1.5f, 0), new SpacePosition(6.5f, 1.5f, 0), out var path, false, 1000, 20000);
            SpaceLog.Debug($"[RoSceneSpaceTest] path found:{found}, points:{path?.Count ?? 0}");
            return found;
        }
    }
}
