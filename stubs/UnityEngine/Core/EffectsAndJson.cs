// Stand-in for UnityEngine.ParticleSystem (engine effects) and UnityEngine.JsonUtility (engine serialization), as
// the table's guideline and physics tuning panel call them: an effect keeps whether it was played (nothing is
// drawn); JsonUtility reads and writes an object's serialized fields as the engine's asset JSON does.
using Newtonsoft.Json;

namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public static partial class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, UnityJson.Settings);

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, UnityJson.Settings);
    }
}
