using System;

using System.Windows.Forms;


namespace ObnoRex.RevitCommon.Hook
{
     /// <summary>
     /// Only KeyCode is set by the constructor. The hook sets Shift, Control and Alt afterwards.
     /// </summary>
     public class WKeyboardEventArgs : EventArgs
     {
          #region 构造函数
        public WKeyboardEventArgs( Keys keyData)
        {
            KeyCode = keyData;
        }

   
        #endregion
        #region 公共属性

        public virtual bool Alt { get; set; }

        public bool Control { get; set; }

        public bool Handled { get; set; }

        public Keys KeyCode { get; set; }

        public int KeyValue { get; set; }

        public Keys KeyData { get; set; }

        /// <summary>
        /// Nothing in this class sets it, so it is always Keys.None.
        /// </summary>
        public Keys Modifiers { get; private set; }

        public virtual bool Shift { get; set; }

        public bool SuppressKeyPress { get; set; }


        #endregion

    }
   }
