/*
 * Builds the page that lists a sport's pairs in a grouped ListView, bound to an
 * AllPairsSelectedSportViewModel that the page creates and sets as its own BindingContext.
 * InitializeComponent either hands off to runtime markup loading or builds the whole tree in code.
 * Row and header templates are not built up front: each DataTemplate gets a loader object whose
 * LoadDataTemplate runs later and calls back into the page through root. The three row templates
 * go into a MultiButtonsSelector, which becomes the list's ItemTemplate.
 */
namespace Mobile.Views {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.QueryPropertyAttribute("SportId", "sportId")]
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\AllPairsForSelectedSport.xaml")]
    public partial class AllPairsForSelectedSport : ContentPage {
        
        /// <summary>
        /// If a resource loader or XAML file provider can supply the markup, __InitComponentRuntime
        /// is used and nothing below runs. Otherwise each name is registered in the page's name
        /// scope before its field is assigned.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                if (Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
                    AssemblyName = typeof(global::Mobile.Views.AllPairsForSelectedSport).Assembly.GetName(), 
                    ResourcePath = "Views/AllPairsForSelectedSport.xaml", 
                    Instance = this,
                })) {
                    __InitComponentRuntime();
                    return;
                }
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) {
                if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
                    __InitComponentRuntime();
                    return;
                }
            }
            Xamarin.Forms.Internals.INameScope __nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope (this);
            if ((__nameScope == null)) {
                __nameScope = new global::Xamarin.Forms.Internals.NameScope ();
            }
            global::Xamarin.Forms.Internals.NameScope.SetNameScope (this, __nameScope);
            global::Mobile.ViewModels.AllPairsSelectedSportViewModel vm_ = default(global::Mobile.ViewModels.AllPairsSelectedSportViewModel);
            global::Xamarin.Forms.ListView listView_ = default(global::Xamarin.Forms.ListView);
            global::Xamarin.Forms.Label labelEmptyView_ = default(global::Xamarin.Forms.Label);
            __nameScope.RegisterName("vm", (vm_ = new global::Mobile.ViewModels.AllPairsSelectedSportViewModel()));
            __nameScope.RegisterName("listView", (listView_ = new global::Xamarin.Forms.ListView(global::Xamarin.Forms.ListViewCachingStrategy.RecycleElement)));
            if (((global::Xamarin.Forms.Element)(listView_)).StyleId == null) {
                ((global::Xamarin.Forms.Element)(listView_)).StyleId = "listView";
            }
            __nameScope.RegisterName("labelEmptyView", (labelEmptyView_ = new global::Xamarin.Forms.Label()));
            if (((global::Xamarin.Forms.Element)(labelEmptyView_)).StyleId == null) {
                ((global::Xamarin.Forms.Element)(labelEmptyView_)).StyleId = "labelEmptyView";
            }
            this.vm = vm_;
            this.listView = listView_;
            this.labelEmptyView = labelEmptyView_;
            this.Resources = new global::Xamarin.Forms.ResourceDictionary();
            global::Xamarin.Forms.DataTemplate __threewayTemplate = new global::Xamarin.Forms.DataTemplate();
            ThreewayTemplateLoader __threewayLoader = new ThreewayTemplateLoader();
            __threewayLoader.parentValues = new object[] { __threewayTemplate, this.Resources, this };
            __threewayLoader.root = this;
            ((global::Xamarin.Forms.Internals.IDataTemplate)(__threewayTemplate)).LoadTemplate = new global::System.Func<object>(__threewayLoader.LoadDataTemplate);
            this.Resources.Add("threewayTemplate", __threewayTemplate);
            global::Xamarin.Forms.DataTemplate __twowayTemplate = new global::Xamarin.Forms.DataTemplate();
            TwowayTemplateLoader __twowayLoader = new TwowayTemplateLoader();
            __twowayLoader.parentValues = new object[] { __twowayTemplate, this.Resources, this };
            __twowayLoader.root = this;
            ((global::Xamarin.Forms.Internals.IDataTemplate)(__twowayTemplate)).LoadTemplate = new global::System.Func<object>(__twowayLoader.LoadDataTemplate);
            this.Resources.Add("twowayTemplate", __twowayTemplate);
            global::Xamarin.Forms.DataTemplate __onewayTemplate = new global::Xamarin.Forms.DataTemplate();
            OnewayTemplateLoader __onewayLoader = new OnewayTemplateLoader();
            __onewayLoader.parentValues = new object[] { __onewayTemplate, this.Resources, this };
            __onewayLoader.root = this;
            ((global::Xamarin.Forms.Internals.IDataTemplate)(__onewayTemplate)).LoadTemplate = new global::System.Func<object>(__onewayLoader.LoadDataTemplate);
            this.Resources.Add("onewayTemplate", __onewayTemplate);
            global::Mobile.Controls.MultiButtonsSelector __root = new global::Mobile.Controls.MultiButtonsSelector();
            __root.ThreeTemplate = __threewayTemplate;
            __root.TwoTemplate = __twowayTemplate;
            __root.OneTemplate = __onewayTemplate;
            this.Resources.Add("multiButtonsSelector", __root);
            this.SetValue(global::Xamarin.Forms.Shell.TabBarIsVisibleProperty, true);
            this.BackgroundColor = ((global::Xamarin.Forms.Color)(global::Xamarin.Forms.Application.Current.Resources["WhiteBG"]));
            this.SetValue(global::Xamarin.Forms.NavigationPage.HasNavigationBarProperty, true);
            this.SetValue(global::Xamarin.Forms.BindableObject.BindingContextProperty, vm_);
            global::Xamarin.Forms.StackLayout stackTitle = new global::Xamarin.Forms.StackLayout {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand, 
                Orientation = global::Xamarin.Forms.StackOrientation.Horizontal,
            };
            global::Xamarin.Forms.Label labelTitle = new global::Xamarin.Forms.Label();
            ((global::Xamarin.Forms.BindableObject)(labelTitle)).SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "Title", 
                        });
            ((global::Xamarin.Forms.Label)(labelTitle)).Style = ((global::Xamarin.Forms.Style)(global::Xamarin.Forms.Application.Current.Resources["NavigationTitleLabel"]));
            ((global::Xamarin.Forms.BindableObject)(labelTitle)).SetBinding(global::Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Binding() {
                        Path = "TitlePadding", 
                        });
            ((global::Xamarin.Forms.BindableObject)(labelTitle)).SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
            ((global::Xamarin.Forms.BindableObject)(labelTitle)).SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            ((global::Xamarin.Forms.BindableObject)(labelTitle)).SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            stackTitle.Children.Add(labelTitle);
            this.SetValue(global::Xamarin.Forms.Shell.TitleViewProperty, stackTitle);
            global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout {
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand, 
                Padding = new global::Xamarin.Forms.Thickness(0.0), 
                Spacing = 0.0, 
                Margin = new global::Xamarin.Forms.Thickness(0.0),
            };
            ((global::Xamarin.Forms.VisualElement)(stackLayout)).BackgroundColor = ((global::Xamarin.Forms.Color)(global::Xamarin.Forms.Application.Current.Resources["WhiteBG"]));
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetBinding(global::Xamarin.Forms.ItemsView<global::Xamarin.Forms.Cell>.ItemsSourceProperty, new global::Xamarin.Forms.Binding() {
                        Path = "GroupPairCoefficients", 
                        });
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.ListView.HasUnevenRowsProperty, true);
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.ListView.IsGroupingEnabledProperty, true);
            listView_.GroupDisplayBinding = new global::Xamarin.Forms.Binding() {
                        Path = "Key", 
                        };
            ((global::Xamarin.Forms.VisualElement)(listView_)).BackgroundColor = ((global::Xamarin.Forms.Color)(global::Xamarin.Forms.Application.Current.Resources["WhiteBG"]));
            listView_.SeparatorColor = ((global::Xamarin.Forms.Color)(global::Xamarin.Forms.Application.Current.Resources["VoidBlue"]));
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetBinding(global::Xamarin.Forms.ListView.RefreshCommandProperty, new global::Xamarin.Forms.Binding() {
                        Path = "RefreshCommand", 
                        });
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.ListView.IsPullToRefreshEnabledProperty, true);
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetBinding(global::Xamarin.Forms.ListView.IsRefreshingProperty, new global::Xamarin.Forms.Binding() {
                        Path = "IsBusy", 
                        Mode = global::Xamarin.Forms.BindingMode.OneWay, 
                        });
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0.0));
            ((global::Xamarin.Forms.ItemsView<global::Xamarin.Forms.Cell>)(listView_)).ItemTemplate = __root;
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.ListView.VerticalScrollBarVisibilityProperty, global::Xamarin.Forms.ScrollBarVisibility.Never);
            global::Xamarin.Forms.DataTemplate __groupHeaderTemplate = new global::Xamarin.Forms.DataTemplate();
            GroupHeaderTemplateLoader __groupHeaderLoader = new GroupHeaderTemplateLoader();
            __groupHeaderLoader.parentValues = new object[] { __groupHeaderTemplate, listView_, stackLayout, this };
            __groupHeaderLoader.root = this;
            ((global::Xamarin.Forms.Internals.IDataTemplate)(__groupHeaderTemplate)).LoadTemplate = new global::System.Func<object>(__groupHeaderLoader.LoadDataTemplate);
            ((global::Xamarin.Forms.BindableObject)(listView_)).SetValue(global::Xamarin.Forms.ListView.GroupHeaderTemplateProperty, __groupHeaderTemplate);
            stackLayout.Children.Add(listView_);
            ((global::Xamarin.Forms.BindableObject)(labelEmptyView_)).SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            ((global::Xamarin.Forms.VisualElement)(labelEmptyView_)).BackgroundColor = ((global::Xamarin.Forms.Color)(global::Xamarin.Forms.Application.Current.Resources["WhiteBG"]));
            ((global::Xamarin.Forms.BindableObject)(labelEmptyView_)).SetValue(global::Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(25.0, 25.0, 0.0, 0.0));
            ((global::Xamarin.Forms.BindableObject)(labelEmptyView_)).SetValue(global::Xamarin.Forms.Label.FontSizeProperty, ((global::Xamarin.Forms.FontSizeConverter)(new global::Xamarin.Forms.FontSizeConverter())).ConvertFromInvariantString("Medium"));
            ((global::Xamarin.Forms.BindableObject)(labelEmptyView_)).SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding {
                        Source = global::Mobile.Helpers.TranslationsStatic.NemaPodatoci, 
                        Path = ".", 
                        });
            ((global::Xamarin.Forms.BindableObject)(labelEmptyView_)).SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
            ((global::Xamarin.Forms.BindableObject)(labelEmptyView_)).SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ((global::Xamarin.Forms.VisualElement.VisibilityConverter)(new global::Xamarin.Forms.VisualElement.VisibilityConverter())).ConvertFromInvariantString("False"));
            ((global::Xamarin.Forms.BindableObject)(labelEmptyView_)).SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            stackLayout.Children.Add(labelEmptyView_);
            this.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, stackLayout);
        }
        
        /// <summary>
        /// The same instance is the page's BindingContext, so Title, GroupPairCoefficients,
        /// RefreshCommand and IsBusy bind against it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Mobile.ViewModels.AllPairsSelectedSportViewModel vm;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ListView listView;
        
        /// <summary>
        /// Starts hidden (IsVisible False), and nothing in this method shows it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label labelEmptyView;
        
        /// <summary>
        /// The runtime XAML path: loads the provided source and picks up the named elements.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            // After the markup is loaded, the three fields are filled by name lookup instead of
            // being assigned directly.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(AllPairsForSelectedSport));
            vm = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Mobile.ViewModels.AllPairsSelectedSportViewModel>(this, "vm");
            listView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "listView");
            labelEmptyView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "labelEmptyView");
        }
        
        /// <summary>
        /// Three-way row (1, X, 2): built by CreatePairCell.
        /// </summary>
        private sealed class ThreewayTemplateLoader {
            internal object[] parentValues;
            internal AllPairsForSelectedSport root;
            
            /// <summary>
            /// Runs only when the template creates content, and parentValues is not read.
            /// </summary>
            internal object LoadDataTemplate() {
                return root.CreatePairCell();
            }
        }
        
        /// <summary>
        /// Two-way row (1, 2): built by TwowayRowTemplate.
        /// </summary>
        private sealed class TwowayTemplateLoader {
            internal object[] parentValues;
            internal AllPairsForSelectedSport root;
            
            internal object LoadDataTemplate() {
                // Makes a new TwowayRowTemplate on each call and passes it the same parentValues
                // and root.
                return new TwowayRowTemplate { parentValues = parentValues, root = root }.LoadDataTemplate();
            }
        }
        
        /// <summary>
        /// One-way row (a single odd): built by CreatePairTemplate.
        /// </summary>
        private sealed class OnewayTemplateLoader {
            internal object[] parentValues;
            internal AllPairsForSelectedSport root;
            
            internal object LoadDataTemplate() {
                return root.CreatePairTemplate().CreateContent();
            }
        }
        
        /// <summary>
        /// League header of each group: built by GroupHeaderTemplate.
        /// </summary>
        private sealed class GroupHeaderTemplateLoader {
            internal object[] parentValues;
            internal AllPairsForSelectedSport root;
            
            internal object LoadDataTemplate() {
                // Here parentValues also carries listView and stackLayout through to
                // GroupHeaderTemplate.
                return new GroupHeaderTemplate { parentValues = parentValues, root = root }.LoadDataTemplate();
            }
        }
    }
}
