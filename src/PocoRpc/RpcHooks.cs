/*
 * Static OnBegin and OnEnd hooks, with empty bodies.
 */
namespace PocoRpc {
    public class RpcHooks
    {
        public static void OnBegin(string name)
        {

        }

        public static void OnEnd()
        {

        }
    }
}
