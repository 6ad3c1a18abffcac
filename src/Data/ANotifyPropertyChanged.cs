/*
 * Base for objects that report property changes: subclasses call OnPropertyChanged with a property
 * name, which invokes every subscribed handler with this object as sender.
 */
using System;
using System.ComponentModel;

namespace MefBasic.Data
{
    [Serializable]
    public abstract class ANotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// The handler list is left out of serialization, so a deserialized copy starts with no
        /// subscribers.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
