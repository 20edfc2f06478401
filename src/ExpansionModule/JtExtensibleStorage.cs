using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 扩展存储：把 ModelData 数据树存到图元上（实体名即架构名），再按实体名读回。
    /// 每个实体名一个架构，布局固定：节点按深度优先顺序存为几列（名称、值、类型、父节点序号、标志），
    /// 新写入替换图元上原有的整个实体
    /// </summary>
    public static class JtExtensibleStorage
    {
        private const string FieldNames = "ParameterNames";
        private const string FieldValues = "Values";
        private const string FieldTypes = "SimpleTypes";
        private const string FieldParents = "Parents";
        private const string FieldFlags = "Flags";

        // 每个节点的标志：null读回仍为null，而不是空文本或空集合
        private const int HasName = 1;
        private const int HasValue = 2;
        private const int HasSubList = 4;

        /// <summary>
        /// 存储数据：把数据树写到图元上名为 EntityName 的实体中，替换原有数据；
        /// 未开启事务时自行开启
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="element">存储数据的图元（项目信息或任意图元）</param>
        /// <param name="modelDatas">数据树</param>
        /// <param name="storeDataSetting">实体名称、读写权限、厂商标识、说明</param>
        public static void SetStoreDataEnitys(Document doc, Element element, List<ModelData> modelDatas, StoreDataSetting storeDataSetting)
        {
            Schema schema = GetOrCreateSchema(storeDataSetting);

            List<string> names = new List<string>();
            List<string> values = new List<string>();
            List<int> types = new List<int>();
            List<int> parents = new List<int>();
            List<int> flags = new List<int>();
            if (modelDatas != null)
            {
                foreach (ModelData modelData in modelDatas)
                {
                    Flatten(modelData, -1, names, values, types, parents, flags);
                }
            }

            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);
            entity.Set<IList<string>>(FieldNames, names);
            entity.Set<IList<string>>(FieldValues, values);
            entity.Set<IList<int>>(FieldTypes, types);
            entity.Set<IList<int>>(FieldParents, parents);
            entity.Set<IList<int>>(FieldFlags, flags);

            if (doc.IsModifiable)
            {
                element.SetEntity(entity);
            }
            else
            {
                using (Transaction tran = new Transaction(doc, "存储数据 " + storeDataSetting.EntityName))
                {
                    tran.Start();
                    element.SetEntity(entity);
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// 读取数据：图元上名为 entityName 的实体中的数据树（按存储顺序）；没有数据时为空集合
        /// </summary>
        /// <param name="element">存储数据的图元</param>
        /// <param name="entityName">实体名称</param>
        /// <returns>数据树，从不为null</returns>
        public static List<ModelData> GetStoreDataEnitys(Element element, string entityName)
        {
            List<ModelData> roots = new List<ModelData>();
            if (element == null || string.IsNullOrEmpty(entityName))
            {
                return roots;
            }
            Schema schema = Schema.Lookup(GetSchemaGuid(entityName));
            if (schema == null)
            {
                return roots;
            }
            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = element.GetEntity(schema);
            // An element without data for the schema gives an entity whose Schema is null.
            if (entity == null || entity.Schema == null)
            {
                return roots;
            }
            IList<string> names = entity.Get<IList<string>>(FieldNames);
            IList<string> values = entity.Get<IList<string>>(FieldValues);
            IList<int> types = entity.Get<IList<int>>(FieldTypes);
            IList<int> parents = entity.Get<IList<int>>(FieldParents);
            IList<int> flags = entity.Get<IList<int>>(FieldFlags);
            if (names == null || values == null || types == null || parents == null || flags == null)
            {
                return roots;
            }

            // Parents always come before their children, so one pass rebuilds the tree.
            List<ModelData> nodes = new List<ModelData>();
            for (int i = 0; i < names.Count; i++)
            {
                int flag = flags[i];
                ModelData node = new ModelData()
                {
                    ParameterName = (flag & HasName) != 0 ? names[i] : null,
                    DateToStore = (flag & HasValue) != 0 ? values[i] : null,
                    SimpleType = (SimpleType)types[i],
                    SubModelDatas = (flag & HasSubList) != 0 ? new List<ModelData>() : null
                };
                nodes.Add(node);
                int parent = parents[i];
                if (parent < 0 || parent >= i)
                {
                    roots.Add(node);
                }
                else
                {
                    ModelData parentNode = nodes[parent];
                    if (parentNode.SubModelDatas == null)
                    {
                        parentNode.SubModelDatas = new List<ModelData>();
                    }
                    parentNode.SubModelDatas.Add(node);
                }
            }
            return roots;
        }

        /// <summary>
        /// 把集合按顺序拆成每块最多 chunkSize 个元素的几块，键为 keyPrefix 加序号（从1起）
        /// </summary>
        /// <param name="list">集合</param>
        /// <param name="chunkSize">每块的元素个数</param>
        /// <param name="keyPrefix">键的前缀</param>
        /// <returns>按顺序的分块；空集合得到空字典</returns>
        public static Dictionary<string, List<T>> SplitList<T>(List<T> list, int chunkSize, string keyPrefix)
        {
            Dictionary<string, List<T>> chunks = new Dictionary<string, List<T>>();
            int index = 0;
            for (int start = 0; start < list.Count; start += chunkSize)
            {
                index++;
                int count = Math.Min(chunkSize, list.Count - start);
                chunks.Add(keyPrefix + index, list.GetRange(start, count));
            }
            return chunks;
        }

        /// <summary>
        /// 深度优先加入节点及其子节点
        /// </summary>
        private static void Flatten(ModelData node, int parent, List<string> names, List<string> values, List<int> types, List<int> parents, List<int> flags)
        {
            if (node == null)
            {
                return;
            }
            int index = names.Count;
            int flag = 0;
            if (node.ParameterName != null) flag |= HasName;
            if (node.DateToStore != null) flag |= HasValue;
            if (node.SubModelDatas != null) flag |= HasSubList;
            names.Add(node.ParameterName ?? string.Empty);
            values.Add(node.DateToStore ?? string.Empty);
            types.Add((int)node.SimpleType);
            parents.Add(parent);
            flags.Add(flag);
            if (node.SubModelDatas != null)
            {
                foreach (ModelData child in node.SubModelDatas)
                {
                    Flatten(child, index, names, values, types, parents, flags);
                }
            }
        }

        /// <summary>
        /// 实体名的架构：按由名称得到的GUID查找，没有时按设置的读写权限创建
        /// </summary>
        private static Schema GetOrCreateSchema(StoreDataSetting setting)
        {
            Guid guid = GetSchemaGuid(setting.EntityName);
            Schema schema = Schema.Lookup(guid);
            if (schema != null)
            {
                return schema;
            }
            bool hasVendor = !string.IsNullOrEmpty(setting.SetVendorId);
            AccessLevel readAccess = GetAccessLevel(setting.SetReadAccessLevel, hasVendor);
            AccessLevel writeAccess = GetAccessLevel(setting.SetWriteAccessLevel, hasVendor);

            SchemaBuilder builder = new SchemaBuilder(guid);
            builder.SetSchemaName(setting.EntityName);
            builder.SetReadAccessLevel(readAccess);
            builder.SetWriteAccessLevel(writeAccess);
            if (hasVendor)
            {
                builder.SetVendorId(setting.SetVendorId);
            }
            if (!string.IsNullOrEmpty(setting.SetDocumentation))
            {
                builder.SetDocumentation(setting.SetDocumentation);
            }
            builder.AddArrayField(FieldNames, typeof(string));
            builder.AddArrayField(FieldValues, typeof(string));
            builder.AddArrayField(FieldTypes, typeof(int));
            builder.AddArrayField(FieldParents, typeof(int));
            builder.AddArrayField(FieldFlags, typeof(int));
            return builder.Finish();
        }

        /// <summary>
        /// 厂商权限须有厂商标识，应用权限须有应用GUID（设置中没有）；不能授予或未设置的权限为公开
        /// </summary>
        private static AccessLevel GetAccessLevel(AccessLevel level, bool hasVendor)
        {
            if (level == AccessLevel.Vendor && hasVendor)
            {
                return AccessLevel.Vendor;
            }
            return AccessLevel.Public;
        }

        /// <summary>
        /// 每个实体名固定的GUID（由布局标记和名称的MD5得到），同名在每次会话中找到同一架构
        /// </summary>
        private static Guid GetSchemaGuid(string entityName)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes("ObnoRex.JtExtensibleStorage/1/" + entityName));
                // Version 3 (name-based, MD5) and the RFC 4122 variant.
                hash[7] = (byte)((hash[7] & 0x0F) | 0x30);
                hash[8] = (byte)((hash[8] & 0x3F) | 0x80);
                return new Guid(hash);
            }
        }
    }
}
