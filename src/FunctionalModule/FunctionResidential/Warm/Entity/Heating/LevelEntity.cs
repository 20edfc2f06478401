/*
 * Wraps one Revit Level for selection lists: its ElementId, name and elevation and the Level
 * object itself, plus a state text, a MarkerBed text and a checked flag. State and MarkerBed raise
 * PropertyChanged only when the value changes, while IsChecked raises it on every set. LevelName,
 * ElementId, Elevation and Level are plain fields. These fields are stored independently, so
 * setting the Level does not update the id or the elevation.
 */
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity.Heating
{
    public class LevelEntity : INotifyPropertyChanged
    {
        private ElementId elementId;
        private string levelName;


        private double elevation;

        private Level level;

        public string LevelName
        {
            get => levelName;
            set => levelName = value;
        }

        /// <summary>
        /// Defaults to the same fixed text as HeatingZone.State, but here each change is announced
        /// to bindings.
        /// </summary>
        string state = "未布置";
        public string State
        {
            get => state;
            set
            {
                if (state != value)
                {
                    state = value;
                    NotifyPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Null until assigned, so the first non-null value counts as a change and raises
        /// MarkerBed.
        /// </summary>
        string markerBed;
        public string MarkerBed
        {
            get => markerBed;
            set
            {
                if (markerBed != value)
                {
                    markerBed = value;
                    NotifyPropertyChanged("MarkerBed");
                }
            }
        }

        public ElementId ElementId
        {
            get => elementId;
            set => elementId = value;
        }

        public double Elevation
        {
            get => elevation;
            set => elevation = value;
        }

        public Level Level
        {
            get => level;
            set => level = value;
        }

        bool isChecked;

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                // There is no equality check, so every assignment raises IsChecked, even one of
                // the current value.
                isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
