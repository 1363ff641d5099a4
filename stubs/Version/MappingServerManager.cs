// Stand-in for the server mapping service (Version.MappingServerManager): no mapping is bound here, so the zone code is empty and no bind error is raised.
using System;

namespace Version
{
    public class MappingServerManager : HappyEngine.Base.Singleton<MappingServerManager>
    {
        public event Action<string> OnBindMappingDataErrorEvent;

        public string ZoneCode { get; private set; } = string.Empty;
    }
}
