// Stand-in for the native Lua modules XLua builds in (pb, rapidjson, cmsgpack): require gives each
// its module table. The scripts that use their functions are not part of this program, so the
// tables are empty.
using System;

namespace XLua.LuaDLL
{
    public static partial class Lua
    {
        public static int luaopen_pb(IntPtr L) => OpenEmptyModule(L);
        public static int luaopen_rapidjson(IntPtr L) => OpenEmptyModule(L);
        public static int luaopen_cmsgpack(IntPtr L) => OpenEmptyModule(L);

        static int OpenEmptyModule(IntPtr L)
        {
            lua_createtable(L, 0, 0);
            return 1;
        }
    }
}
