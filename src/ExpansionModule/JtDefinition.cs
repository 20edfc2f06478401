/*
 * Creates a shared parameter definition and sets whether it is visible, calling Definitions.Create
 * through reflection. If the Revit assembly has a class named ExternalDefinitonCreationOptions,
 * the method builds that options object and passes it to Create; otherwise it calls the
 * three-argument Create overload.
 */
using System;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 参数扩展类
    /// </summary>
    public static class JtDefinition
    {
        /// <summary>
        /// 创建共享参数（设置可见与隐藏）
        /// </summary>
        /// <param name="definitions">definitions</param>
        /// <param name="doc">Revit Document</param>
        /// <param name="nome">Nome da nova propriedade</param>
        /// <param name="tipo">ParameterType.Text and other</param>
        /// <param name="visibilidade">True = 可见</param>
        private static Definition Create2(this Definitions definitions, Document doc, string nome, ParameterType tipo, bool visibilidade)
        {
            Definition definition = null;
            // Searches every type in the assembly that defines the document's runtime type for a
            // class with exactly this name, and only its presence decides which Create overload
            // runs.
            var definitionOptionsType = doc.GetType().Assembly.GetTypes().Where(a => a.IsClass && a.Name == "ExternalDefinitonCreationOptions").ToList();
            if (definitionOptionsType.Count > 0)
            {
                var type = definitionOptionsType[0];
                var constructor = type.GetConstructor(new Type[] { typeof(string), typeof(ParameterType) });
                // The options object is built with the name and parameter type, and Visible is
                // then set on it. Every step goes through reflection, so no compile-time reference
                // to the options type is needed.
                var obj = constructor.Invoke(new object[] { nome, tipo });
                obj.GetType().GetProperty("Visible").SetValue(obj, visibilidade, null);

                definition = definitions.GetType().GetMethod("Create", new Type[] { type }).Invoke(definitions, new object[] { obj }) as Definition;
            }
            else
            {
                // In this branch the name, type and visibility go straight to Create(string,
                // ParameterType, bool). The as cast turns a non-Definition result into null.
                definition = definitions.GetType().GetMethod("Create", new Type[] { typeof(string), typeof(ParameterType), typeof(bool) }).Invoke(definitions, new object[] { nome, tipo, visibilidade }) as Definition;
            }
            return definition;
        }
    }
}
