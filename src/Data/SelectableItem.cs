/*
 * Wraps a value of type T with an IsSelected flag. Both setters raise PropertyChanged on every
 * assignment, even when the new value equals the old one.
 */
namespace MefBasic.Data
{
    public class SelectableItem<T> : ANotifyPropertyChanged
    {
        private T _data;
        private bool _isSelected;

        public SelectableItem()
        {

        }

        public SelectableItem(T data)
        {
            this.Data = data;
        }

        public T Data
        {
            get { return _data; }
            set
            {
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
