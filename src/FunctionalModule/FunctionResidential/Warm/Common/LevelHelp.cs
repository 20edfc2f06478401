/*
 * Holds a Revit level's element id, name and elevation alongside an editable MarkerBed string.
 * Only MarkerBed notifies listeners of changes, so updates to the other three properties after
 * binding are not pushed to anyone subscribed.
 */
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class LevelHelp : INotifyPropertyChanged//标高
    {
        private ElementId elementId;
        private string levelName;
        private double elevation;
        private string markerBed;


        public ElementId ElementId
        {
            get
            {
                return elementId;
            }

            set
            {
                elementId = value;
            }
        }

        public string LevelName
        {
            get
            {
                return levelName;
            }

            set
            {
                levelName = value;
            }
        }

        public double Elevation
        {
            get
            {
                return elevation;
            }

            set
            {
                elevation = value;
            }
        }

        public string MarkerBed
        {
            get => markerBed;
            set
            {
                // Strings compare by value here, so assigning an equal string, or null over null,
                // raises no event.
                if (markerBed != value)
                {
                    markerBed = value;
                    this.OnPropertyChanged("MarkerBed");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name. With no handler attached, the
        /// null-conditional call does nothing, so it is harmless to call before anyone subscribes.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
