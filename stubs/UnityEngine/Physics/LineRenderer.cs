// Stand-in for UnityEngine.LineRenderer (engine rendering): keeps its points; nothing is drawn.
namespace UnityEngine
{
    public partial class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) => _positions = (Vector3[])positions.Clone();

        public Vector3 GetPosition(int index) => _positions[index];

        internal Vector3[] Positions => _positions;
    }
}
