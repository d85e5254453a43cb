namespace VelriBex.Core.Model
{
    /// <summary>
    /// What the calendar carousel reports when another day is shown.
    /// </summary>
    public class CarouselItemChangedParameterModel
    {
        public int PageIndex { get; set; }

        public bool NeedsToUpdate { get; set; }
    }
}
