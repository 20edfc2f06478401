using System;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Hook
{
      /// <summary>
      /// Carries the double-clicked element. Handlers treat a null Element as nothing hit.
      /// </summary>
      public class DoubleClickElementEventArgs : EventArgs
      {
          #region 构造函数
        public DoubleClickElementEventArgs(Element elem)
        {
            Element = elem;
        }

   
        #endregion
        #region 公共属性

        public Element Element { get; private set; }

        #endregion

    }
   }
