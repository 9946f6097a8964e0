/*
 * Reference-type holder for a volume factor. AudioSourcePlayer re-reads Value every frame, so
 * changing a shared instance changes the volume of every player holding it.
 */
namespace XPool.Services
{
    public class VolumeMultiplier
    {
        public float Value { get; set; }
    }
}
