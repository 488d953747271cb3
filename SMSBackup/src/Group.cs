using System.Collections.Generic;

namespace SMSBackup
{
    /// <summary>
    /// A titled group of items for a grouped LongListSelector; the header binds to Title.
    /// </summary>
    public class Group<T> : List<T>
    {
        public Group(string title, IEnumerable<T> items)
            : base(items)
        {
            Title = title;
        }

        public string Title { get; private set; }
    }
}
