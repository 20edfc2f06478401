/*
 * Groups FamilyInfo entries under a type name for binding through NotificationObject, and
 * FamilyTypeName raises OnPropertyChanged only when the value actually changes.
 */
using ObnoRex.RevitCommon.Entity.Interface;
using System.Collections.ObjectModel;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo
{
    /// <summary>
    /// 模板类型
    /// </summary>
    public class FamilyType:NotificationObject
    {
        /// <summary>
        /// 模板类型名
        /// </summary>
        public string familyTypeName;
        public string FamilyTypeName
        {
            get { return familyTypeName;}
            set
            {
                if (value != familyTypeName)
                {
                    familyTypeName = value;
                    OnPropertyChanged("FamilyTypeName");
                }
            }

        }
        /// <summary>
        /// 模板类型属性
        /// </summary>
        public ObservableCollection<FamilyInfo> familyInfos;
        public ObservableCollection<FamilyInfo> FamilyInfos
        { 
            get 
            {
                // The collection is created on first read and the same instance is returned
                // afterwards, so callers add to it rather than replace it. The property has no
                // setter, though the public field can still be reassigned.
                if (familyInfos == null)
                {
                    familyInfos = new ObservableCollection<FamilyInfo>();
                }
                return familyInfos;
            }
            
        }

    }
}
