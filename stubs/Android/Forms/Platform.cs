// Stand-in for the page rendering of Xamarin.Forms.Platform.Android: the page on screen and each
// element on it get the renderer that [assembly: ExportRenderer] registered for the element's type
// (Forms' Registrar), created with the activity as Context and given its element, once per element;
// the renderer lives as long as its element. Showing a page sends it Appearing (and the page shown
// before it Disappearing), and each render draws one frame of the page's renderers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;
using AConfiguration = Android.Content.Res.Configuration;
using AContext = Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers =
            new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        private static readonly ConditionalWeakTable<AContext, Screen> Screens = new ConditionalWeakTable<AContext, Screen>();

        private class Screen
        {
            public Page Page;
            public List<IVisualElementRenderer> Renderers = new List<IVisualElementRenderer>();
        }

        /// <summary>
        /// The renderer created for the element, null when it has none (yet).
        /// </summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return element != null && Renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        /// <summary>
        /// Shows what the app's root page (Application.MainPage) holds on screen: the top modal page
        /// if any, else the page, going down through NavigationPage and TabbedPage to their current
        /// page. That page and its elements get their renderers; Appearing/Disappearing are sent when
        /// the shown page changed; a frame is drawn. Returns the page shown. Call it again after each
        /// change (navigation, tab, new content): only elements without a renderer get one.
        /// </summary>
        public static Page RenderPage(Page page, AContext context)
        {
            var modalStack = page.Navigation.ModalStack;
            var shown = modalStack.Count > 0 ? modalStack.Last() : page;
            while (shown is IPageContainer<Page> container && container.CurrentPage != null)
            {
                shown = container.CurrentPage;
            }

            var renderers = new List<IVisualElementRenderer>();
            Render(shown, context, renderers);
            var screen = Screens.GetOrCreateValue(context);
            screen.Renderers = renderers;
            if (screen.Page != shown)
            {
                var previous = screen.Page;
                screen.Page = shown;
                previous?.SendDisappearing();
                shown.SendAppearing();
            }
            foreach (var renderer in renderers)
            {
                renderer.View.DispatchFrame();
            }
            return shown;
        }

        /// <summary>
        /// Gives the element and the elements inside it (list rows included, pages not) the renderers
        /// registered for them; collects the renderers when a list is given.
        /// </summary>
        public static void Render(Element element, AContext context, List<IVisualElementRenderer> renderers = null)
        {
            if (element is VisualElement visualElement)
            {
                var renderer = GetRenderer(visualElement);
                if (renderer == null)
                {
                    var rendererType = Registrar.Registered.GetHandlerTypeForObject(visualElement);
                    if (rendererType != null)
                    {
                        renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType, context);
                        Renderers.Add(visualElement, renderer);
                        renderer.SetElement(visualElement);
                    }
                }
                if (renderer != null)
                {
                    renderers?.Add(renderer);
                }
            }

            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                if (!(child is Page))
                {
                    Render(child, context, renderers);
                }
            }

            if (element is ListView listView)
            {
                foreach (var cell in ((ITemplatedItemsView<Cell>)listView).TemplatedItems.OfType<ViewCell>().ToList())
                {
                    if (cell.View != null)
                    {
                        Render(cell.View, context, renderers);
                    }
                }
            }
        }

        internal static void DispatchConfigurationChanged(AContext context, AConfiguration newConfig)
        {
            if (!Screens.TryGetValue(context, out var screen))
            {
                return;
            }
            foreach (var renderer in screen.Renderers.ToList())
            {
                renderer.View.DispatchConfigurationChanged(newConfig);
            }
        }
    }
}
