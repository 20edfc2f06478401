/*
 * Reads and creates Revit parameter definitions. GetSharInfo lists the definitions in the
 * application's current shared parameter file, and GetProjectParam lists the parameters bound in a
 * document with their categories. Both CreateSharInfo overloads do the same work. They point the
 * application at shared-parameters.txt under a folder from Global.GetDFTxtPath, find or create the
 * definition in group "MyGroup", and bind it to categories inside one transaction group.
 * IsProjectParam looks for a binding by comparing joined name, category and type text. Exceptions
 * caught in the try blocks are written to the out StringBuilder and turned into a null or false
 * result.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.LogHelper;
using ObnoRex.RevitCommon.XmlConfig;
using System.Text;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 参数
    /// </summary>
    public class JtParameter
    {
        /// <summary>
        /// 获取共享参数
        /// </summary>
        /// <param name="AppRevit"></param>
        /// <param name="cathMessage"></param>
        /// <returns></returns>
        public static string GetSharInfo(Application revitApp, out StringBuilder cathMessage)
        {
            // The builder is created before anything else, so every return path hands the caller a
            // builder, including the null returns.
            cathMessage = new StringBuilder();
            try
            {
                StringBuilder parameter = new StringBuilder();
                // The file opened is the one set as the application's SharedParametersFilename,
                // which CreateSharInfo overwrites. A null file is reported in cathMessage, and
                // null is returned.
                DefinitionFile definitionFile = revitApp.OpenSharedParameterFile();
                if (definitionFile == null)
                {
                    JtString.AddLine(cathMessage, "项目中不存在共享参数组！");
                    return null;
                }
                //参数组
                DefinitionGroups pdgroups = definitionFile.Groups;
                foreach (DefinitionGroup group in pdgroups)
                {
                    foreach (Definition definition in group.Definitions)
                    {
                        string pname = definition.Name;
                        ParameterType type = definition.ParameterType;
                        // Each definition gives one line in the form "name---type"; group names
                        // are not written.
                        parameter.AppendLine(string.Format("{0}---{1}", pname, type.ToString()));
                    }
                }
                return parameter.ToString();
            }
            catch (System.Exception ex)
            {
                JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
                return null;
            }
        }

        /// <summary>
        /// 获取不是共享参数
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static string GetProjectParam(Document Doc)
        {
            // Walks every definition-to-binding pair in the document's map. Each output line holds
            // the name, the ParameterType and the binding's category names, each name followed by
            // '、'.
            StringBuilder parameter = new StringBuilder();
            BindingMap pbindings = Doc.ParameterBindings;
            DefinitionBindingMapIterator iterator = pbindings.ForwardIterator();
            while (iterator.MoveNext())
            {
                Definition definition = iterator.Key;
                string pname = definition.Name;
                ParameterType type = definition.ParameterType;
                // A binding that is not an InstanceBinding is read as a TypeBinding. The two
                // branches differ only in the spacing of the output line.
                InstanceBinding instanceBinding = iterator.Current as InstanceBinding;
                if (instanceBinding != null)
                {
                    CategorySet cset = instanceBinding.Categories;
                    StringBuilder cate = new StringBuilder();
                    foreach (Category instanceCategory in cset)
                    {
                        cate.Append(instanceCategory.Name + "、");
                    }
                    parameter.AppendLine(string.Format("Name:{0} Type:{1} CategorySet:{2}", pname, type, cate.ToString()));
                }
                else
                {
                    TypeBinding typeBinding = iterator.Current as TypeBinding;
                    CategorySet cset = typeBinding.Categories;
                    StringBuilder cate = new StringBuilder();
                    foreach (Category instanceCategory in cset)
                    {
                        cate.Append(instanceCategory.Name + "、");
                    }
                    parameter.AppendLine(string.Format("Name:{0}     Type:{1}    CategorySet:{2}", pname, type, cate.ToString()));
                }
            }
            return parameter.ToString();
        }

        /// <summary>
        /// 创建共享参数 并添加
        /// </summary>
        /// <param name="App"></param>
        /// <param name="Doc"></param>
        /// <param name="definitionName"></param>
        /// <param name="builtInCategories"></param>
        /// <param name="paraGroup"></param>
        /// <param name="cathMessage"></param>
        /// <param name="instanceParameter"></param>
        /// <returns></returns>
        public static bool CreateSharInfo(Autodesk.Revit.ApplicationServices.Application App, Document Doc, string definitionName, BuiltInCategory[] builtInCategories, ParameterType parameterType, BuiltInParameterGroup parameterGroup, SoftWareType softWareType, out StringBuilder cathMessage, bool instanceParameter = true)
        {
            // type is the binding class requested by instanceParameter. An existing binding is
            // extended only when its class name matches; otherwise a new binding of the requested
            // kind is built.
            bool flag = true;
            cathMessage = new StringBuilder();
            System.Type type;
            if (instanceParameter)
            {
                type = typeof(InstanceBinding);
            }
            else
            {
                type = typeof(TypeBinding);
            }
            // The group wraps the transactions below so that Assimilate merges them into one undo
            // entry. The early return after a file-creation failure leaves the group started, and
            // disposing it then rolls the group back.
            using (TransactionGroup transg = new TransactionGroup(Doc, "添加参数"))
            {
                transg.Start();
                CategorySet categorySet = new CategorySet();
                // This transaction only looks up each BuiltInCategory in the document settings and
                // collects it into categorySet for the binding steps.
                using (Transaction trans = new Transaction(Doc, "设置类别"))
                {
                    trans.Start();
                    foreach (BuiltInCategory cte in builtInCategories)
                    {
                        Category category = Doc.Settings.Categories[cte];
                        categorySet.Insert(category);
                    }
                    trans.Commit();
                }

                // Both the folder and an empty shared-parameters.txt are created when missing, so
                // that OpenSharedParameterFile below has a file to open.
                string fileRVT = Global.GetDFTxtPath(softWareType);
                string filePath = fileRVT + @"\shared-parameters.txt";
                string groupName = "MyGroup";
                if (!System.IO.Directory.Exists(fileRVT))
                {
                    System.IO.Directory.CreateDirectory(fileRVT);
                }
                if (!System.IO.File.Exists(filePath))
                {
                    try
                    {
                        // CreateText is used only to create the empty file. A failure here ends
                        // the method with false and the exception text.
                        System.IO.StreamWriter stream = System.IO.File.CreateText(filePath);
                        stream.Close();
                    }
                    catch (System.Exception ex)
                    {
                        JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
                        return false;
                    }
                }
                try
                {
                    Definition def;
                    ElementBinding binding;
                    using (Transaction trans = new Transaction(Doc, "设置类别"))
                    {
                        trans.Start();
                        // This switches the application to this file, so later reads of the shared
                        // parameter file, including GetSharInfo, use it instead of the one set
                        // before.
                        App.SharedParametersFilename = filePath;
                        Autodesk.Revit.DB.DefinitionFile definitionFile = App.OpenSharedParameterFile();
                        Autodesk.Revit.DB.DefinitionGroups definitionGroups = definitionFile.Groups;
                        // "MyGroup" and the definition named definitionName are reused when
                        // present and created otherwise. A definition found by name keeps its own
                        // type, even if parameterType differs.
                        Autodesk.Revit.DB.DefinitionGroup definitoinGroup = definitionGroups[groupName];
                        if (definitoinGroup == null)
                        {
                            definitoinGroup = definitionGroups.Create(groupName);
                        }
                        def = definitoinGroup.Definitions[definitionName];
                        if (def == null)
                        {
                            Autodesk.Revit.DB.ExternalDefinitionCreationOptions options = new ExternalDefinitionCreationOptions(definitionName, parameterType);
                            def = definitoinGroup.Definitions.Create(options);
                        }
                        DefinitionBindingMap map = Doc.ParameterBindings;
                        // The as cast yields null when the document has no ElementBinding for def,
                        // which leads to the new-binding branch.
                        binding = map[def] as ElementBinding;
                        //如果包含参数
                        if (binding != null && binding.GetType().Name.Equals(type.Name))
                        {
                            // Only the categories the existing binding lacks are added, and
                            // ReInsert then writes the widened binding back to the document.
                            foreach (Category item in categorySet)
                            {
                                if (!binding.Categories.Contains(item))
                                    binding.Categories.Insert(item);
                            }
                            Doc.ParameterBindings.ReInsert(def, binding);
                        }
                        else
                        {
                            // This new binding is attached only by the Insert call in the next
                            // transaction.
                            if (instanceParameter)
                            {
                                binding = App.Create.NewInstanceBinding(categorySet);
                            }
                            else
                            {
                                binding = App.Create.NewTypeBinding(categorySet);
                            }
                        }
                        trans.Commit();
                    }
                    //关键代码
                    using (Transaction trans = new Transaction(Doc, "设置类别"))
                    {
                        trans.Start();

                        // Insert attaches def under parameterGroup with the binding chosen above,
                        // and its boolean result goes into flag.
                        flag = Doc.ParameterBindings.Insert(def, binding, parameterGroup);

                        trans.Commit();
                    }
                    if (!flag)
                    {
                        flag = true;
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception in the lookup, creation or binding steps sets flag false and is
                    // recorded. Assimilate still runs, so transactions committed before the
                    // exception remain.
                    flag = false;
                    JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
                }
                transg.Assimilate();
            }

            if (!flag)
            {
                // The failure line is added after any exception text already in cathMessage.
                JtString.AddLine(cathMessage, "Insert 插入失败" + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建共享项目参数 并添加
        /// </summary>
        /// <param name="App"></param>
        /// <param name="Doc"></param>
        /// <param name="definitionName"></param>
        /// <param name="builtInCategories"></param>
        /// <param name="paraGroup"></param>
        /// <param name="cathMessage"></param>
        /// <param name="instanceParameter"></param>
        /// <returns></returns>
        public static bool CreateSharInfo(Autodesk.Revit.ApplicationServices.Application App, Document Doc, string definitionName, Category[] builtInCategories, ParameterType parameterType, BuiltInParameterGroup parameterGroup, SoftWareType softWareType, out StringBuilder cathMessage, bool instanceParameter = true)
        {
            // Same steps as the BuiltInCategory overload, except that the given Category objects
            // go straight into categorySet with no lookup by document settings.
            bool flag = true;
            cathMessage = new StringBuilder();
            System.Type type;
            if (instanceParameter)
            {
                type = typeof(InstanceBinding);
            }
            else
            {
                type = typeof(TypeBinding);
            }
            using (TransactionGroup transg = new TransactionGroup(Doc, "添加参数"))
            {
                transg.Start();
                CategorySet categorySet = new CategorySet();
                using (Transaction trans = new Transaction(Doc, "设置类别"))
                {
                    trans.Start();
                    foreach (Category cte in builtInCategories)
                    {
                        categorySet.Insert(cte);
                    }
                    trans.Commit();
                }

                string fileRVT = Global.GetDFTxtPath(softWareType);
                string filePath = fileRVT + @"\shared-parameters.txt";
                string groupName = "MyGroup";
                if (!System.IO.Directory.Exists(fileRVT))
                {
                    System.IO.Directory.CreateDirectory(fileRVT);
                }
                if (!System.IO.File.Exists(filePath))
                {
                    try
                    {
                        System.IO.StreamWriter stream = System.IO.File.CreateText(filePath);
                        stream.Close();
                    }
                    catch (System.Exception ex)
                    {
                        JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
                        return false;
                    }
                }
                try
                {
                    Definition def;
                    ElementBinding binding;
                    using (Transaction trans = new Transaction(Doc, "设置类别"))
                    {
                        trans.Start();
                        // As in the other overload, this leaves the application's shared parameter
                        // file set to filePath after the method returns.
                        App.SharedParametersFilename = filePath;
                        Autodesk.Revit.DB.DefinitionFile definitionFile = App.OpenSharedParameterFile();
                        Autodesk.Revit.DB.DefinitionGroups definitionGroups = definitionFile.Groups;
                        Autodesk.Revit.DB.DefinitionGroup definitoinGroup = definitionGroups[groupName];
                        if (definitoinGroup == null)
                        {
                            definitoinGroup = definitionGroups.Create(groupName);
                        }
                        def = definitoinGroup.Definitions[definitionName];
                        if (def == null)
                        {
                            Autodesk.Revit.DB.ExternalDefinitionCreationOptions options = new ExternalDefinitionCreationOptions(definitionName, parameterType);
                            def = definitoinGroup.Definitions.Create(options);
                        }
                        DefinitionBindingMap map = Doc.ParameterBindings;
                        // The binding kind test and the extend-or-create logic below match the
                        // other overload step for step.
                        binding = map[def] as ElementBinding;
                        //如果包含参数
                        if (binding != null && binding.GetType().Name.Equals(type.Name))
                        {
                            foreach (Category item in categorySet)
                            {
                                if (!binding.Categories.Contains(item))
                                    binding.Categories.Insert(item);
                            }
                            Doc.ParameterBindings.ReInsert(def, binding);
                        }
                        else
                        {
                            if (instanceParameter)
                            {
                                binding = App.Create.NewInstanceBinding(categorySet);
                            }
                            else
                            {
                                binding = App.Create.NewTypeBinding(categorySet);
                            }
                        }
                        trans.Commit();
                    }
                    //关键代码
                    using (Transaction trans = new Transaction(Doc, "设置类别"))
                    {
                        trans.Start();

                        flag = Doc.ParameterBindings.Insert(def, binding, parameterGroup);

                        trans.Commit();
                    }
                    if (!flag)
                    {
                        flag = true;
                    }
                }
                catch (System.Exception ex)
                {
                    flag = false;
                    JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
                }
                transg.Assimilate();
            }
            if (!flag)
            {
                JtString.AddLine(cathMessage, "Insert 插入失败" + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 项目参数是否存在
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="name"></param>
        /// <param name="setCatgory"></param>
        /// <param name="parameterType"></param>
        /// <returns></returns>
        public static bool IsProjectParam(Document Doc, string name, Category[] setCatgory, ParameterType parameterType)
        {
            // The key is name, then the category names joined with no separator in array order,
            // then the type text. For example, "A" with Walls and Doors and type Text gives
            // "AWallsDoorsText". A null start concatenates as empty.
            string categoryString = null;
            foreach (Category item in setCatgory)
            {
                categoryString += item.Name;
            }
            string collNameStr = name + categoryString + parameterType.ToString();
            BindingMap pbindings = Doc.ParameterBindings;
            DefinitionBindingMapIterator iterator = pbindings.ForwardIterator();
            while (iterator.MoveNext())
            {
                Definition definition = iterator.Key;
                string pname = definition.Name;
                ParameterType type = definition.ParameterType;
                // Each binding's key is built the same way. Its categories come in the
                // CategorySet's own order, so the array must list them in that order to match.
                InstanceBinding instanceBinding = iterator.Current as InstanceBinding;
                string categoryString2 = null;
                if (instanceBinding != null)
                {
                    CategorySet cset = instanceBinding.Categories;
                    foreach (Category instanceCategory in cset)
                    {
                        categoryString2 += instanceCategory.Name;
                    }
                }
                else
                {
                    // Non-instance bindings are read as type bindings, as in GetProjectParam.
                    TypeBinding typeBinding = iterator.Current as TypeBinding;
                    CategorySet cset = typeBinding.Categories;
                    foreach (Category instanceCategory in cset)
                    {
                        categoryString2 += instanceCategory.Name;
                    }
                }
                string collNameStr2 = pname + categoryString2 + type.ToString();
                //Name:回路号    Type:Integer    CategorySet：电缆桥架
                if (collNameStr2.Equals(collNameStr))
                {
                    // Returns at the first exact match. A parameter with the right name but a
                    // different category set or order counts as absent.
                    return true;
                }
            }
            return false;
        }
    }
}
