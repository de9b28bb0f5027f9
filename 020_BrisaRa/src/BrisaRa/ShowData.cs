/*
 * Wraps a ShowSelectorShow together with an Index and gives the pair value equality keyed on the
 * show's Id. Equals, == and != all apply the same rule: two entries are equal when both have no
 * show, or when both have shows with equal Id strings. Index is never compared.
 */
namespace BrisaRa
{
    public class ShowData
    {
        public ShowSelectorShow ShowSelectorShow;
        public int Index;

        public override bool Equals(object obj)
        {
            var otherData = obj as ShowData;
            if (otherData == null)
            {
                return false;
            }

            // Checking if one of the show data has a null showSelectorShow
            // and the other one doesn't
            var leftDataHasNoShow = ShowSelectorShow == null;
            var rightDataHasNoShow = otherData.ShowSelectorShow == null;

            if (leftDataHasNoShow != rightDataHasNoShow)
            {
                return false;
            }

            if (leftDataHasNoShow)
            {
                return true;
            }

            // String == compares contents, so two distinct show objects with the same Id count as
            // equal.
            return ShowSelectorShow.Id == otherData.ShowSelectorShow.Id;
        }

        public override int GetHashCode()
        {
            if (ShowSelectorShow == null)
            {
                return base.GetHashCode();
            }

            // Entries with a show hash by its Id, and a null Id hashes to 0; entries without a
            // show fall back to the reference-based hash.
            return ShowSelectorShow.Id != null ? ShowSelectorShow.Id.GetHashCode() : 0;
        }

        public static bool operator == (ShowData obj1, ShowData obj2) {
            // ReferenceEquals is used instead of == so that this operator does not call itself
            // recursively. Two null references are equal, and a null and a non-null reference are
            // not.
            if (ReferenceEquals(obj1, null)) {
                return ReferenceEquals(obj2, null);
            }

            if (ReferenceEquals(obj2, null)) {
                // obj1 is already known to be non-null here, so this yields false.
                return ReferenceEquals(obj1, null);
            }

            // Checking if one of the show data has a null showSelectorShow
            // and the other one doesn't
            var leftDataHasNoShow = obj1.ShowSelectorShow == null;
            var rightDataHasNoShow = obj2.ShowSelectorShow == null;

            if (leftDataHasNoShow != rightDataHasNoShow)
            {
                return false;
            }

            if (leftDataHasNoShow)
            {
                return true;
            }

            return obj1.ShowSelectorShow.Id == obj2.ShowSelectorShow.Id;
        }

        /// <summary>
        /// This mirrors ==: each branch returns the negation of the matching branch there.
        /// </summary>
        public static bool operator !=(ShowData obj1, ShowData obj2)
        {
            if (ReferenceEquals(obj1, null))
            {
                return !ReferenceEquals(obj2, null);
            }
                
            if (ReferenceEquals(obj2, null))
            {
                return !ReferenceEquals(obj1, null);
            }

            // Checking if one of the show data has a null showSelectorShow
            // and the other one doesn't
            var leftDataHasNoShow = obj1.ShowSelectorShow == null;
            var rightDataHasNoShow = obj2.ShowSelectorShow == null;
            
            if (leftDataHasNoShow != rightDataHasNoShow)
            {
                return true;
            }

            if (leftDataHasNoShow)
            {
                return false;
            }
                
            return obj1.ShowSelectorShow.Id != obj2.ShowSelectorShow.Id;
        }
    }
}
