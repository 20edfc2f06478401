using System.IO;
using System.Xml.Serialization;

namespace ObnoRex.RevitCommon.XmlConfig
{
    /// <summary>
    /// XmlConfigBase
    /// </summary>
    [XmlRoot("root", IsNullable = false), XmlType(AnonymousType = true)]
    public abstract class XmlConfigBase
    {
        /// <summary>
        /// 定义XML配置文件名称
        /// </summary>
        public XmlConfigBase()
        {
            SetConfigFile();
        }

        /// <summary>
        /// 配置文件
        /// </summary>
        public string ConfigFile { get; set; }

        /// <summary>
        /// 设置XML config文件
        /// 用法：：ConfigFile = "config.xml";
        /// </summary>
        public abstract void SetConfigFile();

        /// <summary>
        /// 初始化配置
        /// </summary>
        /// <returns></returns>
        public abstract object InitConfig();

        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="file"></param>
        /// <returns></returns>
        public T Load<T>(string file = null) where T : class
        {
            // A null file means the default, ConfigFile inside ConfigPath.
            if (file == null)
                file = Global.ConfigPath + "\\" + ConfigFile;

            if (!File.Exists(file))
            {
                // A missing file yields the defaults from InitConfig, and those defaults are not
                // written to disk here.
                return InitConfig() as T;
            }
            string value = File.ReadAllText(file);
            // Returns null when the XML cannot be deserialized into T.
            return XmlSerializeHelper.DESerializer<T>(value);
        }

        /// <summary>
        /// 加载配置文件数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        public T LoadContent<T>(string xml) where T : class
        {
            return XmlSerializeHelper.DESerializer<T>(xml);
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="file"></param>
        public void Save<T>(T obj, string file = null) where T : class
        {
            if (file == null)
                file = Global.ConfigPath + "\\" + ConfigFile;
            string objXml = XmlSerializeHelper.XmlSerialize(obj);
            // Overwrites any existing file; the folder must already exist, which ConfigPath
            // ensures only for the default path.
            File.WriteAllText(file, objXml);
        }
        /// <summary>
        /// 保存配置文件
        /// </summary>
        public virtual void Save()
        {
            string file = Global.ConfigPath + "\\" + ConfigFile;
            // Serializes the runtime type, so the fields of the derived class are written as well.
            string objXml = XmlSerializeHelper.XmlSerialize(this);
            File.WriteAllText(file, objXml);
        }

    }
}
