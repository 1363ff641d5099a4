/*
 * Keeps one shared set of attribute and type name filters: Instance is created once, and its
 * constructor seeds CommonAttributes with five names.
 */
using System.Collections.Generic;

namespace Obf_j
{
    internal class Table
    {
        public bool IsFilterEnabled = false;
        public bool IsVerbose = false;
        
        /// <summary>
        /// Private, so Instance is the only object. Instance field initialisers run before this
        /// body, so CommonAttributes already exists here even though it is declared below.
        /// </summary>
        private Table()
        {
            CommonAttributes.Add("name");
            CommonAttributes.Add("visible");
            CommonAttributes.Add("pos");
            CommonAttributes.Add("size");
            CommonAttributes.Add("anchorPoint");
        }
        public static Table Instance = new Table();
        public HashSet<string> CommonAttributes = new HashSet<string>();
        public HashSet<string> IncludeAttributes = new HashSet<string>();
        public HashSet<string> ExcludeAttributes = new HashSet<string>();
        public HashSet<string> IncludeTypes = new HashSet<string>();

        public HashSet<string> ExcludeTypes = new HashSet<string>();
    }
}
