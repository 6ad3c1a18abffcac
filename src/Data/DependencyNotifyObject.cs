/*
 * A dependency object that also implements INotifyPropertyChanged. Subclasses call
 * OnPropertyChanged with a property name to notify every handler added through PropertyChanged.
 */
namespace MefBasic.Data
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    public class DependencyNotifyObject : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized keeps subscribed handlers out of any serialized form of the object.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged = (PropertyChangedEventHandler) Delegate.Combine(this._propertyChanged, value);
            }
            remove
            {
                this._propertyChanged = (PropertyChangedEventHandler) Delegate.Remove(this._propertyChanged, value);
            }
        }
        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers this does nothing. The name is passed on as given, without any
            // check that such a property exists.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
