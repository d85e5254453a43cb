/*
 * Plain row data with no logic: a title and a value to show, an object and an ICommand that travel
 * with the row, and display flags.
 */
using System.Windows.Input;

namespace VelriBex.Core.Model.API
{
    /// <summary>
    /// A row of the history page.
    /// </summary>
    public class TitleValuePair
    {
        public string Title { get; set; }

        public string Value { get; set; }

        public object ValueToPass { get; set; }

        public ICommand Command { get; set; }

        public bool IsOrange { get; set; }

        public TVType CurrentType { get; set; }

        public string MemberFromDate { get; set; }
    }
}
