using UnityEngine;
using System.Collections.Generic;

namespace RoadSystem
{
    public class RoadUndo : MonoBehaviour
    {
        public int MAX_STEPS = 20;
        public static List<UndoAction> undoActions = new List<UndoAction>();
        public static List<System.Object> undoObjects = new List<System.Object>();

        public static List<UndoAction> redoActions = new List<UndoAction>();
        public static List<System.Object> redoObjects = new List<System.Object>();

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Stores the action performed (upon creation, destruction or change in anything) for future undoing
        /// </summary>
        /// <param name="o"></param>
        /// <param name="a"></param>
        public static void RecordObject(System.Object o, UndoAction a)
        {
            // Keeps roughly the last 21 steps; the oldest is dropped first, and MAX_STEPS is not
            // consulted.
            if (undoActions.Count > 20)
            {
                undoActions.RemoveAt(0);
                undoObjects.RemoveAt(0);
            }

            undoActions.Add(a);
            undoObjects.Add(o);

            // Reset redo action/objects upon a change, since we can't redo when we perform an action
            redoActions = new List<UndoAction>();
            redoObjects = new List<System.Object>();

            BuilderUI.Instance.undoButton.interactable = true;
        }

        public static void PerformUndo()
        {
            // What re-applies the step goes on the redo lists: adding the block again, or deleting it again.
            RoadBuilder rb = (RoadBuilder)undoActions[undoActions.Count - 1].Target;
            redoActions.Add(undoActions[undoActions.Count - 1] == rb.UndoAddBlock ? (UndoAction)rb.AddBlock : rb.RemoveBlock);
            redoObjects.Add(undoObjects[undoObjects.Count - 1]);
            // Runs the most recent undo with its recorded block; calling with an empty history
            // throws.
            undoActions[undoActions.Count - 1](((Block)undoObjects[undoObjects.Count - 1]));

            undoActions.RemoveAt(undoActions.Count - 1);
            undoObjects.RemoveAt(undoObjects.Count - 1);

            if (undoActions.Count < 1)
            {
                BuilderUI.Instance.undoButton.interactable = false;
            }
        }

        public static void PerformRedo()
        {
            // The builder's own add or delete records the step for undo again, and RecordObject empties the
            // redo lists, so the rest of them is put back afterwards.
            List<UndoAction> actions = redoActions;
            List<System.Object> objects = redoObjects;
            UndoAction a = actions[actions.Count - 1];
            Block b = (Block)objects[objects.Count - 1];
            actions.RemoveAt(actions.Count - 1);
            objects.RemoveAt(objects.Count - 1);
            a(b);
            redoActions = actions;
            redoObjects = objects;
        }
    }

}
