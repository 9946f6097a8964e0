/*
 * Pairs a configured sound's info with the player that plays it and the tag it was requested
 * under.
 */
namespace XPool.Services
{
    public class Sound
    {
        public SoundInfo Info { get; set; }
        public AudioSourcePlayer Player { get; set; }
        public string Tag { get; set; }
    }
}
