// Stand-in for the renderer base classes of Xamarin.Forms.Platform.Android (+ .AppCompat): SetElement
// drives OnElementChanged and forwards the element's property changes to OnElementPropertyChanged;
// the base renderers create their native control in base.OnElementChanged (DatePicker: EditText,
// Entry: FormsEditText, Switch: SwitchCompat) and keep it in step with the element.
using System;
using System.ComponentModel;
using AColor = Android.Graphics.Color;
using AContext = Android.Content.Context;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AEditText = Android.Widget.EditText;
using ASwitchCompat = Android.Support.V7.Widget.SwitchCompat;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Renderers pair a Forms element with one native control, made on the first element change and
    /// then updated on each of the element's property changes. Only the properties handled below
    /// are kept in step, far fewer than the Xamarin.Forms renderers follow, and unlike those
    /// renderers, no control sends user input back except the entry's text.
    /// </summary>
    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self)
        {
            return new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public class FormsViewGroup : AViewGroup
    {
        public FormsViewGroup(AContext context) : base(context)
        {
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            SetElement((TElement)element);
        }

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(AContext context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl()
        {
            return default(TNativeView);
        }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = control;
            if (control != null)
            {
                AddView(control);
            }
        }
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, AEditText>
    {
        public DatePickerRenderer(AContext context) : base(context)
        {
        }

        protected override AEditText CreateNativeControl()
        {
            return new AEditText(Context);
        }

        /// <summary>
        /// No click handler is attached, so tapping the field opens nothing, unlike Xamarin.Forms,
        /// which shows a DatePickerDialog and writes the chosen date back to the element.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement == null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }
            if (e.NewElement != null)
            {
                UpdateDate();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == DatePicker.DateProperty.PropertyName || e.PropertyName == DatePicker.FormatProperty.PropertyName)
            {
                UpdateDate();
            }
        }

        private void UpdateDate()
        {
            Control.Text = Element.Date.ToString(Element.Format);
        }
    }

    public class FormsEditText : AEditText
    {
        public FormsEditText(AContext context) : base(context)
        {
        }
    }

    /// <summary>
    /// The control shows the entry's text and placeholder; what the user types into the control
    /// becomes the entry's text.
    /// </summary>
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(AContext context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            return new FormsEditText(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement == null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
                Control.TextChanged += (sender, args) => ((IElementController)Element)?.SetValueFromRenderer(Entry.TextProperty, Control.Text);
            }
            if (e.NewElement != null)
            {
                Control.Text = Element.Text;
                Control.Hint = Element.Placeholder;
            }
        }

        /// <summary>
        /// Only Text and Placeholder are followed here; the Xamarin.Forms renderer also applies
        /// properties such as TextColor, IsPassword and Keyboard.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
            else if (e.PropertyName == Entry.PlaceholderProperty.PropertyName)
            {
                Control.Hint = Element.Placeholder;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public abstract class ViewRenderer<TView, TControl> : Xamarin.Forms.Platform.Android.ViewRenderer<TView, TControl> where TView : View where TControl : AView
    {
        protected ViewRenderer(AContext context) : base(context)
        {
        }
    }

    public class SwitchRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Switch, ASwitchCompat>
    {
        public SwitchRenderer(AContext context) : base(context)
        {
        }

        protected override ASwitchCompat CreateNativeControl()
        {
            return new ASwitchCompat(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            // No checked-change listener is set, so flipping the control never writes IsToggled
            // back, unlike Xamarin.Forms, whose renderer updates the element when the user toggles
            // the switch.
            if (e.OldElement == null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }
            if (e.NewElement != null)
            {
                Control.Checked = Element.IsToggled;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Switch.IsToggledProperty.PropertyName)
            {
                Control.Checked = Element.IsToggled;
            }
        }
    }
}
