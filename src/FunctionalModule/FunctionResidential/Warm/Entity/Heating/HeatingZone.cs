/*
 * Describes one heating zone as a span of levels between an SLevel and an ELevel, each with an id,
 * a name and an elevation. The zone also holds the ids of the levels it covers, a section name, a
 * SumMeter value, a layer number, a state text, and lists of LevelEntity and StandardCopy items.
 * Only SectionName, SumMeter, SLevelName and ELevelName raise PropertyChanged, and only when the
 * new value differs. Every other property is a plain field, so views bound to them will not see
 * later changes. No constructor fills the lists, so LevelIds, LevelEntitys and StandardCopys stay
 * null until a caller assigns them.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity.Heating
{
    public class HeatingZone : INotifyPropertyChanged
    {
        private int sLevelId;
        private string sLevelName;
        private double sElevation;
        private int eLevelId;
        private string eLevelName;
        private double eElevation;

        /// <summary>
        /// This list has no link to LevelEntitys, so callers must keep the ids and the entities
        /// consistent.
        /// </summary>
        private List<int> levelIds;
        private string sectionName;
        private double sumMeter;
        private int layerNumber;

        private List<LevelEntity> levelEntitys;
        private List<StandardCopy> standardCopys;

        public int SLevelId
        {
            get => sLevelId;
            set => sLevelId = value;
        }

        public int ELevelId
        {
            get => eLevelId;
            set => eLevelId = value;
        }

        public List<int> LevelIds
        {
            get => levelIds;
            set => levelIds = value;
        }

        public string SectionName
        {
            get
            {
                return sectionName;
            }
            set
            {
                // Strings compare by value, so assigning an equal string built elsewhere raises no
                // event, while a change from null to text does.
                if (sectionName != value)
                {
                    sectionName = value;
                    NotifyPropertyChanged("SectionName");
                }
            }
        }

        public double SumMeter
        {
            get
            {
                return sumMeter;
            }
            set
            {
                // The double comparison is exact, so a value that differs only by rounding, such
                // as 0.1 + 0.2 against 0.3, still counts as a change and raises SumMeter.
                if (sumMeter != value)
                {
                    sumMeter = value;
                    NotifyPropertyChanged("SumMeter");
                }
            }
        }

        public int LayerNumber
        {
            get => layerNumber;
            set => layerNumber = value;
        }

        public string SLevelName
        {
            get
            {
                return sLevelName;
            }
            set
            {
                if (sLevelName != value)
                {
                    sLevelName = value;
                    NotifyPropertyChanged("SLevelName");
                }
            }
        }

        public string ELevelName
        {
            get
            {
                return eLevelName;
            }
            set
            {
                if (eLevelName != value)
                {
                    eLevelName = value;
                    NotifyPropertyChanged("ELevelName");
                }
            }
        }

        public double SElevation
        {
            get => sElevation;
            set => sElevation = value;
        }

        public double EElevation
        {
            get => eElevation;
            set => eElevation = value;
        }

        /// <summary>
        /// Starts with a fixed text and, unlike LevelEntity.State, raises no PropertyChanged when
        /// reassigned.
        /// </summary>
        string state = "未布置";
        public string State
        {
            get => state;
            set => state = value;
        }

        public List<LevelEntity> LevelEntitys
        {
            get => levelEntitys;
            set => levelEntitys = value;
        }

        public List<StandardCopy> StandardCopys
        {
            get => standardCopys;
            set => standardCopys = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
