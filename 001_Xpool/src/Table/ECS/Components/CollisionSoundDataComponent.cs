/*
 * Holds two inspector-set collision sound ids, one for ordinary balls and one for the white ball,
 * exposed read-only.
 */
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public class CollisionSoundDataComponent : MonoBehaviour
    {
        [SerializeField] private string _generalBallSoundId;
        [SerializeField] private string _whiteBallSoundId;

        public string GeneralBallSoundId => _generalBallSoundId;
        public string WhiteBallSoundId => _whiteBallSoundId;
    }
}
