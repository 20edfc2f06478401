/*
 * Converts objects to and from XML strings with XmlSerializer over an in-memory StringWriter or
 * StringReader. XmlConfigBase uses it to write and read its config files. Serialization throws on
 * failure, while deserialization turns any failure into null.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ObnoRex.RevitCommon.XmlConfig
{
    public class XmlSerializeHelper
    {
        /// <summary>
        /// 泛型方法，用于将类对象序列化为XML字符串 
        /// </summary>
        /// <typeparam name="T">类对象类型</typeparam>
        /// <param name="obj">要序列化的类对象实例</param>
        /// <returns>XML字符串</returns>
        public static string XmlSerialize<T>(T obj)
        {
            using (StringWriter sw = new StringWriter())
            {
                Type t = obj.GetType();
                // The serializer is built from the runtime type, not T, so an object passed as a
                // base type writes its own members; a null obj throws at GetType.
                XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
                xmlSerializer.Serialize(sw, obj);
                // ToString still returns the text after Close because StringWriter keeps its
                // buffer.
                sw.Close();
                return sw.ToString();
            }
        }
        /// <summary>
        /// 泛型方法，反序列化
        /// </summary>
        /// <typeparam name="T">目标对象类型</typeparam>
        /// <param name="strXML">XML字符串</param>
        /// <returns>反序列化成的对象</returns>
        public static T DESerializer<T>(string strXML) where T : class
        {
            // Any failure, such as malformed XML or a mismatched root element, returns null
            // instead of throwing, so callers like XmlConfigBase.Load receive null.
            try
            {
                using (StringReader sr = new StringReader(strXML))
                {
                    XmlSerializer xmldes = new XmlSerializer(typeof(T));
                    return xmldes.Deserialize(sr) as T;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
