/*
 * Holds an atlas reference as three strings, name, page and type, set either through the
 * three-argument constructor or through the properties afterwards.
 */
using System;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.Atlas.Entity
{
    public class AtlasInfo
    {
        public AtlasInfo()
        {
        }

        /// <summary>
        /// Arguments are stored as given; null is not checked.
        /// </summary>
        public AtlasInfo(string name, string page, string type)
        {
            Name = name;
            Page = page;
            Type = type;
        }

        /// <summary>
        /// 图集名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 页码
        /// </summary>
        public string Page { get; set; }

        /// <summary>
        /// 图集类型
        /// </summary>
        public string Type { get; set; }
    }
}
