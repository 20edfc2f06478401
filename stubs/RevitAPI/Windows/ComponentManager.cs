// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Windows
{
    /// <summary>The host's window components.</summary>
    public static class ComponentManager
    {
        public static RibbonControl Ribbon => throw new NotImplementedException("ComponentManager.Ribbon");
    }
}
