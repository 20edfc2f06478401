/*
 * Holds one template family's name, file path and thumbnail path, plus another FamilyInfo to
 * compare against, and exposes these for binding through NotificationObject.
 */
using ObnoRex.RevitCommon.Entity.Interface;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo
{
    /// <summary>
    /// 模板属性值
    /// </summary>
    public class FamilyInfo : NotificationObject
    {
        /// <summary>
        /// 模板族名称
        /// </summary>
        public string familyName;
        public string FamilyName
        {
            get { return familyName; }
            set
            {
                // The property raises OnPropertyChanged only when the value differs, so assigning
                // the same string stays silent. Writing the public backing field directly also
                // raises nothing, as does setting contrastFamilyInfo, and the other two properties
                // follow the same rule.
                if (value != familyName)
                {
                    familyName = value; OnPropertyChanged("FamilyName");
                }
            }

        }
        /// <summary>
        /// 对比模板族信息
        /// </summary>
        public FamilyInfo contrastFamilyInfo { get; set; }
        /// <summary>
        /// 模板族路径
        /// </summary>
        public string familyPath;

        public string FamilyPath
        {
            get { return familyPath; }
            set
            {
                if (value != familyPath)
                {
                    familyPath = value;
                    OnPropertyChanged("FamilyPath");
                }
            }

        }
        /// <summary>
        /// 缩略图路径
        /// </summary>
        public string familyPictruePath;

        public string FamilyPictruePath
        {
            get { return familyPictruePath; }
            set {
                if (value != familyPictruePath)
                {
                    familyPictruePath = value;
                    OnPropertyChanged("FamilyPictruePath");
                } }
            
        }

    }
}
