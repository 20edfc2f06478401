/*
 * Binds a definition from the application's shared parameter file to an element's category as an
 * instance parameter. The group "testSharedParameters" and the named definition are created, or
 * fetched by name when creation throws. An existing instance binding is then extended with the
 * category, or a new one is inserted.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;
using System;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
	public class ShareParamUtilsHvacCommon
	{
		public static bool CreatShareParam(Document Doc,
		   string parameterName, ParameterType parameterType, bool canModify,
		   BuiltInParameterGroup parameterGroup, Element element, bool visible = true)

		{
			// Elements without a category, or whose category cannot take bound parameters, return
			// false before any change.
			if (element.Category == null)
			{
				return false;
			}
			try
			{
				Autodesk.Revit.ApplicationServices.Application application = Doc.Application;

				DefinitionFile defFile = application.OpenSharedParameterFile();

				if (!element.Category.AllowsBoundParameters)
				{
					return false;
				}

				DefinitionGroup groupParameter;
				Autodesk.Revit.DB.Category category = element.Category;
				try
				{
					// If creating the group throws, the existing group of that name is fetched
					// instead; the definition below follows the same pattern.
					groupParameter = defFile.Groups.Create("testSharedParameters");
				}
				catch (Exception)
				{
					groupParameter = defFile.Groups["testSharedParameters"];
				}

				if (groupParameter != null)
				{
					ExternalDefinitionCreationOptions opt =
					new ExternalDefinitionCreationOptions(parameterName, parameterType);
					opt.UserModifiable = canModify;
					opt.Visible = visible;
					Definition definition;
					try
					{
						definition = groupParameter.Definitions.Create(opt);
					}
					catch (Exception)
					{
						definition = groupParameter.Definitions[opt.Name];
					}

					InstanceBinding category_binding =
						 Doc.ParameterBindings[definition] as InstanceBinding;

					// An existing instance binding gains the category if missing and is
					// re-inserted; otherwise a new binding over a one-category set is inserted.
					// Changing ParameterBindings needs a transaction opened by the caller.
					if (category_binding != null)
					{
						if (!category_binding.Categories.Contains(category))
							category_binding.Categories.Insert(category);

						Doc.ParameterBindings.ReInsert(definition, category_binding);
					}
					else
					{
						CategorySet categorySet = application.Create.NewCategorySet();
						categorySet.Insert(category);
						category_binding =
							 application.Create.NewInstanceBinding(categorySet);
						Doc.ParameterBindings.Insert(definition,
							 category_binding);
					}
				}
				return true;
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
