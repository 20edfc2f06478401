using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// 材质
    /// </summary>
    public class RevitMaterial
    {
        /// <summary>
        /// Material with its name and integer ID kept beside it.
        /// </summary>
        public RevitMaterial()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="material">材质</param>
        /// <param name="name">材质名称</param>
        /// <param name="id">材质ID</param>
        public RevitMaterial(Material material, string name, int id)
        {
            // Name and Id are passed in separately, not read from the material, so they can
            // disagree with it.
            Material = material;
            Name = name;
            Id = id;
        }
        /// <summary>
        /// 材质
        /// </summary>
        public Material Material { get; set; }

        /// <summary>
        /// 材质名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 材质ID
        /// </summary>
        public int Id { get; set; }
    }
}
