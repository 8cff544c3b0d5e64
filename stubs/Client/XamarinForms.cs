// Stand-in for Xamarin.Forms (not served by any registry here): only the members that SeldeRa calls.
// Nothing is rendered. Pages keep a navigation stack, alerts go to standard output and read their
// answer from standard input, and Device plays the Android head.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Parent links tie these classes together: BindingContext falls back to the parent's value,
    /// PageNavigation walks up the parents to the nearest NavigationPage, and NavigationPage.Push
    /// sets each pushed page's Parent, so a page's Navigation works once that page is a root or has
    /// been pushed. A behavior is attached as it enters a visual element's collection, and
    /// DependencyService creates and caches one instance for each requested type.
    /// </summary>
    public class Element
    {
        object bindingContext;

        public Element Parent { get; set; }

        // Inherited from the parent, as in Xamarin.Forms. Setting it subscribes the element to the
        // context's PropertyChanged, as the XAML bindings do.
        public object BindingContext
        {
            get { return bindingContext ?? Parent?.BindingContext; }
            set
            {
                if (bindingContext is INotifyPropertyChanged old) old.PropertyChanged -= OnBindingContextPropertyChanged;
                bindingContext = value;
                if (value is INotifyPropertyChanged now) now.PropertyChanged += OnBindingContextPropertyChanged;
            }
        }

        void OnBindingContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nothing is rendered, so a changed value has no view to refresh.
        }
    }

    public class VisualElement : Element
    {
        public VisualElement()
        {
            Behaviors = new BehaviorCollection(this);
        }

        public bool IsVisible { get; set; } = true;

        public IList<Behavior> Behaviors { get; }

        class BehaviorCollection : Collection<Behavior>
        {
            readonly Element owner;

            public BehaviorCollection(Element owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, Behavior item)
            {
                base.InsertItem(index, item);
                item.AttachTo(owner);
            }

            protected override void RemoveItem(int index)
            {
                this[index].DetachFrom(owner);
                base.RemoveItem(index);
            }
        }
    }

    public abstract class Behavior
    {
        internal abstract void AttachTo(Element bindable);
        internal abstract void DetachFrom(Element bindable);
    }

    public abstract class Behavior<T> : Behavior where T : Element
    {
        protected virtual void OnAttachedTo(T bindable) { }
        protected virtual void OnDetachingFrom(T bindable) { }
        internal override void AttachTo(Element bindable) { OnAttachedTo((T)bindable); }
        internal override void DetachFrom(Element bindable) { OnDetachingFrom((T)bindable); }
    }

    public class View : VisualElement { }
    public class Image : View { }
    public class Button : View { }
    public class Picker : View { }
    public class Editor : View { }

    public class Label : View
    {
        public string Text { get; set; }
    }

    public class TextChangedEventArgs : EventArgs { }

    public class Entry : View
    {
        string text;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                if (text == value) return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }
    }

    public class ListView : View
    {
        public object SelectedItem { get; set; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; }
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
    }

    public class Page : VisualElement
    {
        public Page()
        {
            Navigation = new PageNavigation(this);
        }

        public string Title { get; set; }

        public INavigation Navigation { get; }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine(title + Environment.NewLine + message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Xamarin.Forms shows a dialog and yields true when accept is tapped; here the task is
        /// already complete, it is true only if the typed line equals accept ignoring case, and end
        /// of input gives false.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Console.WriteLine(title + Environment.NewLine + message + Environment.NewLine + "[" + accept + "/" + cancel + "]");
            var answer = Console.In.ReadLine();
            return Task.FromResult(string.Equals(answer, accept, StringComparison.OrdinalIgnoreCase));
        }

        // Taken by pages in their constructors: it pushes onto the NavigationPage that holds the page
        // when the push is made.
        class PageNavigation : INavigation
        {
            readonly Page owner;

            public PageNavigation(Page owner)
            {
                this.owner = owner;
            }

            public Task PushAsync(Page page)
            {
                return PushAsync(page, true);
            }

            public Task PushAsync(Page page, bool animated)
            {
                for (Element e = owner; e != null; e = e.Parent)
                {
                    if (e is NavigationPage navigationPage)
                    {
                        navigationPage.Push(page);
                        return Task.CompletedTask;
                    }
                }
                throw new InvalidOperationException("PushAsync is not supported globally, please use a NavigationPage.");
            }
        }
    }

    public class ContentPage : Page { }

    public class NavigationPage : Page
    {
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            Push(root);
        }

        public Color BarTextColor { get; set; }
        public Color BarBackgroundColor { get; set; }
        public Page CurrentPage { get { return stack[stack.Count - 1]; } }

        internal void Push(Page page)
        {
            page.Parent = this;
            stack.Add(page);
        }
    }

    public class Application : Element
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public Page MainPage { get; set; }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
    }

    public class Command : ICommand
    {
        readonly Action execute;

        public Command(Action execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Handlers are dropped and the command can always execute; Xamarin.Forms keeps the
        /// handlers and raises this event from ChangeCanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    public enum TargetPlatform { Other, iOS, Android }

    public static class Device
    {
        // The stand-in plays the Android head.
        public static TargetPlatform OS { get { return TargetPlatform.Android; } }

        // There is no UI thread: the action runs at once.
        public static void BeginInvokeOnMainThread(Action action)
        {
            action();
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementor)
        {
            Implementor = implementor;
        }

        public Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly ConcurrentDictionary<Type, object> instances = new ConcurrentDictionary<Type, object>();

        // One instance of the class that an assembly registers with [assembly: Dependency(typeof(X))].
        public static T Get<T>() where T : class
        {
            return (T)instances.GetOrAdd(typeof(T), type => AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetCustomAttributes<DependencyAttribute>())
                .Select(dependency => dependency.Implementor)
                .Where(type.IsAssignableFrom)
                .Select(Activator.CreateInstance)
                .FirstOrDefault());
        }
    }

    public struct Color
    {
        public Color(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }

        public static Color White { get { return new Color(1, 1, 1); } }

        /// <summary>
        /// Only the six-digit form reads as it does in Xamarin.Forms, which also takes three, four
        /// and eight digits: here "#FFF" parses to 0xFFF, which gives R 0, G 15/255 and B 1 instead
        /// of white, and no alpha is ever kept.
        /// </summary>
        public static Color FromHex(string hex)
        {
            var rgb = int.Parse(hex.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color((rgb >> 16 & 255) / 255.0, (rgb >> 8 & 255) / 255.0, (rgb & 255) / 255.0);
        }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip, Compile }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class iOS { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public enum UIStatusBarAnimation { None, Slide, Fade }
}
