/*
 * A view that holds a list of segment options and a selected value. Every assignment to the
 * selected value raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class SegmentedControl : View, IViewContainer<SegmentedControlOption>
    {
        public IList<SegmentedControlOption> Children { get; set; }

        public SegmentedControl()
        {
            // Starts with an empty list, so options can be added right after construction.
            Children = new List<SegmentedControlOption>();
        }

        public delegate void ValueChangedEventHandler(object sender, EventArgs e);
        public event ValueChangedEventHandler ValueChanged;

        string selectedValue;
        public string SelectedValue
        {
            get
            {
                return selectedValue;
            }
            set
            {
                // The event fires on every set, even when the value is unchanged or null, and it
                // carries no value. Handlers must read SelectedValue themselves.
                selectedValue = value;
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
