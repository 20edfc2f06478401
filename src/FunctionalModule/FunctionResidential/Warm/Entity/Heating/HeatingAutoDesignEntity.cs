/*
 * Holds one row of heating auto-design input: a selection flag, a HeatingZone, a scope text,
 * supply and return piping system types and a pipe type, with change notification for data
 * binding. IsSelected, SupplySystem and ReturnSystem raise PropertyChanged through
 * NotifyPropertyChanged, and only when their setter receives a different value. HeatingZone, Scope
 * and PipeType are plain stored values that raise nothing, so a bound view does not refresh when
 * they are reassigned.
 */
using Autodesk.Revit.DB.Plumbing;
using System.ComponentModel;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity.Heating
{
    public class HeatingAutoDesignEntity : INotifyPropertyChanged
    {
        private bool isSelected;

        private HeatingZone heatingZone;
        private string scope;
        private PipingSystemType returnSystem;
        private PipingSystemType supplySystem;
        private PipeType pipeType;

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                // Equal values are skipped, so setting the same flag again raises no
                // PropertyChanged and does not re-run bindings.
                if (!(this.isSelected == value))
                {
                    this.isSelected = value;
                    this.NotifyPropertyChanged("IsSelected");
                }
            }
        }

        public HeatingZone HeatingZone
        {
            get => heatingZone;
            set => heatingZone = value;
        }

        public string Scope
        {
            get => scope;
            set => scope = value;
        }

        public PipingSystemType SupplySystem
        {
            get { return supplySystem; }
            set
            {
                // The test uses the != operator of PipingSystemType, and only an unequal value is
                // stored and announced.
                if (supplySystem != value)
                {
                    supplySystem = value;
                    NotifyPropertyChanged("SupplySystem");
                }
            }
        }

        public PipingSystemType ReturnSystem
        {
            get
            {
                return returnSystem;
            }
            set
            {
                if (returnSystem != value)
                {
                    returnSystem = value;
                    NotifyPropertyChanged("ReturnSystem");
                }
            }
        }

        public PipeType PipeType
        {
            get => pipeType;
            set => pipeType = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscriber the event is null, and the call does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
