// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves: named regions.
// A view type registered with a region is resolved through the ServiceLocator and shown, in the
// order of its ViewSortHint, in the ItemsControl or ContentControl that carries the region's name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint)
        {
            Hint = hint;
        }

        public string Hint { get; private set; }
    }

    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject target)
        {
            return (string)target.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject target, string value)
        {
            target.SetValue(RegionNameProperty, value);
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            RegionRegistry.Add(regionName, viewType);
            object host;
            if (RegionRegistry.Hosts.TryGetValue(regionName, out host))
            {
                Fill(host, regionName);
            }
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var regionName = (string)e.NewValue;
            // A second control with the same region name replaces the first as host here, unlike
            // Prism, which throws when a region name is already registered.
            RegionRegistry.Hosts[regionName] = target;
            Fill(target, regionName);
        }

        /// <summary>
        /// Each call resolves every view of the region anew through the ServiceLocator and replaces
        /// what the host shows, unlike Prism, which adds only the newly registered view to the
        /// region.
        /// </summary>
        private static void Fill(object host, string regionName)
        {
            var views = RegionRegistry.ViewTypes(regionName)
                .OrderBy(type => type.GetCustomAttributes(typeof(ViewSortHintAttribute), true)
                    .Cast<ViewSortHintAttribute>().Select(hint => hint.Hint).FirstOrDefault() ?? string.Empty, StringComparer.Ordinal)
                .Select(type => ServiceLocator.Current.GetInstance(type))
                .ToList();
            var itemsControl = host as ItemsControl;
            if (itemsControl != null)
            {
                itemsControl.Items.Clear();
                views.ForEach(view => itemsControl.Items.Add(view));
                if (itemsControl is Selector && itemsControl.Items.Count > 0)
                {
                    ((Selector)itemsControl).SelectedIndex = 0;
                }
            }
            else
            {
                ((ContentControl)host).Content = views.FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// The registered view types and the controls that carry each region name.
    /// </summary>
    internal static class RegionRegistry
    {
        private static readonly Dictionary<string, List<Type>> Views = new Dictionary<string, List<Type>>();

        public static readonly Dictionary<string, object> Hosts = new Dictionary<string, object>();

        public static void Add(string regionName, Type viewType)
        {
            List<Type> types;
            if (!Views.TryGetValue(regionName, out types))
            {
                Views[regionName] = types = new List<Type>();
            }
            types.Add(viewType);
        }

        public static IEnumerable<Type> ViewTypes(string regionName)
        {
            List<Type> types;
            return Views.TryGetValue(regionName, out types) ? types : Enumerable.Empty<Type>();
        }
    }
}
