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
            // Runs the most recent undo with its recorded block; calling with an empty history
            // throws.
            undoActions[undoActions.Count - 1](((Block)undoObjects[undoObjects.Count - 1]));

            undoActions.Remove(undoActions[undoActions.Count - 1]);
            undoObjects.Remove(undoObjects[undoObjects.Count - 1]);

            if (undoActions.Count < 1)
            {
                BuilderUI.Instance.undoButton.interactable = false;
            }
        }

        public static void PerformRedo()
        {
        }
    }

}
