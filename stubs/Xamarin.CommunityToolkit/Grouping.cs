// Stand-in for Xamarin.CommunityToolkit.ObjectModel.Grouping (not served here): a real collection with a Key.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class Grouping<TKey, TItem> : ObservableCollection<TItem>
    {
        public Grouping(TKey key, IEnumerable<TItem> items)
            : base(items)
        {
            Key = key;
        }

        public TKey Key { get; }
    }
}
