    /*
     * Base class that gives subclasses change notification: OnPropertyChanged raises
     * PropertyChanged with this instance as sender, only when a handler is subscribed.
     */
    using System.ComponentModel;

    namespace ObnoRex.RevitCommon.Entity.Interface
{
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged( string propertyName )
        {
            if( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }
    }
}
