/*
 * Orders networked serialisable components by ComponentType, ascending; components of equal type
 * compare as 0, so sorting keeps them together.
 */
using System.Collections.Generic;

public class NetworkedSerialisableComponentTypeComparer : IComparer<INetworkedSerialisableComponent>
{
    public int Compare(INetworkedSerialisableComponent x, INetworkedSerialisableComponent y)
    {
        if (x.ComponentType.Equals(y.ComponentType))
        {
            return 0;
        }

        if (x.ComponentType < y.ComponentType)
        {
            return -1;
        }

        return 1;
    }
}
