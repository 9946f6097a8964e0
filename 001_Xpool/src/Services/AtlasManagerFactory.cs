/*
 * Builds a new AtlasManager for a tag, using the path of the first AtlasMap whose tag matches
 * exactly; an unknown tag, or a match with a null path, gives an empty path.
 */
using System.Linq;
using Zenject;

namespace XPool.Services
{
    public class AtlasManagerFactory : PlaceholderFactory<string, AtlasManager>
    {
        private readonly AtlasMap[] _atlasesMaps;

        public AtlasManagerFactory(AtlasMap[] atlasesMaps)
        {
            _atlasesMaps = atlasesMaps;
        }

        public override AtlasManager Create(string atlasTag)
        {
            return new AtlasManager(_atlasesMaps.FirstOrDefault(atlasMap => atlasMap.Tag == atlasTag)?.Path ?? "");
        }
    }
}
