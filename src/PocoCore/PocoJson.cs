/*
 * Declares static name tables for the partial PocoJson class that group attribute keys by value
 * kind: vectors, lists, strings, bools, and underscore-prefixed internal names, plus a zOrders
 * key. The static StringBuilder is a single instance shared process-wide by all code in the class.
 */
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PocoCore
{
    public partial class PocoJson
    {
        public PocoJson() { }

        static StringBuilder builder = new StringBuilder();
        static string[] vectorAttributes = new string[]
        {
            "size",
            "pos",
            "scale",
            "anchorPoint"
        };
        static string[] listAttributes = new string[]
        {
            "components",
        };
        static string[] stringAttributes = new string[] {
            "name",
            "type",
            "texture",
            "layer",
            "text",
            "tag",
        };
        static string[] boolAttributes = new string[] {
            "visible",
            "clickable",
        };

        static string[] internalAttributes = new string[]{
            "_ilayer",
            "_instanceId",
        };

        static string zOrdersKey = "zOrders";
    }
}
