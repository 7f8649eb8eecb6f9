// Stand-in for Xamarin.CustomControls.RepeaterView (package of that name), which no registry reachable here serves:
// a StackLayout that makes one child from ItemTemplate for each item of ItemsSource, with the item as its
// BindingContext, and makes them again when ItemsSource or ItemTemplate changes.
using System.Collections;
using Xamarin.Forms;

namespace Xamarin.CustomControls
{
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), propertyChanged: Preencher);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), propertyChanged: Preencher);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        static void Preencher(BindableObject bindable, object antigo, object novo)
        {
            var repeater = (RepeaterView)bindable;
            repeater.Children.Clear();

            if (repeater.ItemsSource == null || repeater.ItemTemplate == null)
                return;

            foreach (var item in repeater.ItemsSource)
            {
                // A template that holds a cell gives the cell's view.
                var conteudo = repeater.ItemTemplate.CreateContent();
                var view = conteudo is ViewCell cell ? cell.View : (View)conteudo;
                view.BindingContext = item;
                repeater.Children.Add(view);
            }
        }
    }
}
