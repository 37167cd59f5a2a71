using System.Collections.Generic;

namespace BrireTo.Model.Utils
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// A hash code of the items in order, so that two collections with equal items hash alike.
        /// </summary>
        public static int GetCollectionHashCode<T>(this IEnumerable<T> collection)
        {
            if (collection == null)
                return 0;

            unchecked
            {
                var hashCode = 17;
                foreach (var item in collection)
                    hashCode = (hashCode * 397) ^ (item == null ? 0 : item.GetHashCode());
                return hashCode;
            }
        }
    }
}
