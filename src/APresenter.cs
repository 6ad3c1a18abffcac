/*
 * Base class for presenters that pair with a view of type T. The constructor stores the view in a
 * dependency property and makes the presenter the view's DataContext. Subclasses resolve parts
 * from the MEF container held by the application's static bootstrapper.
 */
namespace MefBasic
{
    using MefBasic.Data;
    using Microsoft.Practices.Composite.MefExtensions;
    using System.ComponentModel.Composition.Hosting;
    using System.Windows;

    public abstract class APresenter<T> : DependencyNotifyObject, IPresenter<T> where T : IView
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(T), typeof(APresenter<T>), new UIPropertyMetadata(null));

        protected APresenter(T view)
        {
            this.View = view;
            // This runs after View is stored, so bindings in the view resolve against this
            // presenter.
            this.View.DataContext = this;
        }

        public T View
        {
            get
            {
                return (T)this.GetValue(ViewProperty);
            }
            set
            {
                this.SetValue(ViewProperty, value);
            }
        }

        protected CompositionContainer Container
        {
            get
            {
                // This reads MefApplication.Bootstrapper on every access, so the MefApplication
                // constructor must have run first.
                return MefApplication.Bootstrapper.Container;
            }
        }

        protected T1 Resolve<T1>()
        {
            // GetExportedValue throws unless exactly one export matches T1.
            return this.Container.GetExportedValue<T1>();
        }
    }
}
