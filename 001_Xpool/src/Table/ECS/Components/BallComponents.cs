/*
 * The parts of a ball that the systems reach: its rendered mesh (turned as the ball rolls) and its
 * transform. A pocketed ball stays on its entity but leaves the play: its collider, body and mesh are
 * switched off; a foul brings it back, resting on the cloth, at a recorded position.
 */
using UnityEngine;

namespace XPool.Table.ECS.Components
{
    public class BallComponents : MonoBehaviour
    {
        [SerializeField] private Transform _rendererTransform;

        public Transform RendererTransform => _rendererTransform;

        public Transform Transform => transform;

        public void SetNotInteractable()
        {
            SetInteractable(false);
        }

        public void SetActiveInPosition(Vector3 position)
        {
            transform.position = position;
            SetInteractable(true);
        }

        private void SetInteractable(bool isInteractable)
        {
            GetComponent<Collider>().enabled = isInteractable;
            var body = GetComponent<Rigidbody>();
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
            body.isKinematic = !isInteractable;
            body.constraints = RigidbodyConstraints.FreezePositionY;
            _rendererTransform.gameObject.SetActive(isInteractable);
        }
    }
}
