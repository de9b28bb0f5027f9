/*
 * Keeps a deprecated component that adds only an empty OnValidate to the net object bootstrapper
 * it extends; its Obsolete attribute produces a warning wherever it is used.
 */
using System;

namespace FG.Common {
    
    [Obsolete("NetworkAwareGeneric is deprecated, use MIVAREXNetObject components directly to spawn NetObjects.\n\n" +
              "Reach out to Jordan Doe or have a look at the guide on how to setup NetObject components using the MIVAREXNetObject component:\n\n " +
              "https://devops.example/DefaultCollection/Fall%20Guys%20Client/_wiki/wikis/Fall-Guys-Client.wiki/4637/How-to-create-MIVAREXNetObjects")]
    public class NetworkAwareGeneric : MIVAREXNetObjectBootstrapper {
        private void OnValidate() {
        }
    }
}
