using UnityEngine;

namespace RoadSystem
{
    /// <summary>
    /// Undo step over a block, as RoadUndo stores it.
    /// </summary>
    public delegate void UndoAction(Block b);

    /// <summary>
    /// A road piece, on each prefab under Resources "Road/". Its shape (end point, exit direction, flags)
    /// is set on the prefab.
    /// </summary>
    public class Block : MonoBehaviour
    {
        public int BlockNumber;
        public BlockRef bref;
        public float angle;
        public bool flipped;
        public bool canBeRotated;
        public bool canBeFlipped;
        public Vector3 offset;
        /// <summary>Exit direction, relative to the builder's forward.</summary>
        public Vector3 direction = Vector3.forward;
        /// <summary>Where the next piece starts, in this piece's own space.</summary>
        public Vector3 endPoint;

        /// <summary>
        /// The end point in world space; the offset moves only this piece, so it is not passed on.
        /// </summary>
        public Vector3 GetEndPosition()
        {
            return transform.TransformPoint(endPoint) - offset;
        }

        /// <summary>
        /// Mirrors the piece across its forward axis. The mirror shown is the sign of the scale: the loaders
        /// set flipped before calling, the flip button does not, so flipped turns over only when it
        /// already matches the mirror shown.
        /// </summary>
        public void FlipBlock()
        {
            if (flipped == (transform.localScale.x < 0))
            {
                flipped = !flipped;
            }
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            direction.x = -direction.x;
        }
    }
}
