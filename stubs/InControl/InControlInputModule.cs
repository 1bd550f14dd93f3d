// Stand-in for InControl (InControl.InControlInputModule), not the package itself: the EventSystem's input module
// that moves the UI selection by the move action of InputModuleActions (again after 0.5 s held, then every 0.1 s) and
// sends submit and cancel to the selected object when its submit or cancel action is pressed.
using UnityEngine;
using UnityEngine.EventSystems;

namespace InControl
{
    public class InControlInputModule : BaseInputModule
    {
        const float RepeatFirst = 0.5f, RepeatEvery = 0.1f;

        InputModuleActions defaults;

        MoveDirection heldDirection = MoveDirection.None;
        float nextMoveTime;

        public override void Process()
        {
            defaults ??= new InputModuleActions();
            GameObject selected = eventSystem.currentSelectedGameObject;
            MoveDirection direction = Direction(defaults.Move);
            bool move = direction != heldDirection || (direction != MoveDirection.None && Time.realtimeSinceStartup >= nextMoveTime);
            if (direction != heldDirection) nextMoveTime = Time.realtimeSinceStartup + RepeatFirst;
            else if (move) nextMoveTime += RepeatEvery;
            heldDirection = direction;
            if (selected == null) return;

            if (defaults.Submit.WasPressed)
            {
                ExecuteEvents.Execute(selected, GetBaseEventData(), ExecuteEvents.submitHandler);
            }
            else if (defaults.Cancel.WasPressed)
            {
                ExecuteEvents.Execute(selected, GetBaseEventData(), ExecuteEvents.cancelHandler);
            }
            else if (move && direction != MoveDirection.None)
            {
                var data = new AxisEventData(eventSystem) { moveDir = direction };
                ExecuteEvents.Execute(selected, data, ExecuteEvents.moveHandler);
            }
        }

        /// <summary>The direction move is held in, by its stronger axis; None below half way.</summary>
        static MoveDirection Direction(PlayerTwoAxisAction move)
        {
            float x = move.X, y = move.Y;
            if (Mathf.Max(Mathf.Abs(x), Mathf.Abs(y)) < PlayerAction.PressThreshold) return MoveDirection.None;
            if (Mathf.Abs(x) > Mathf.Abs(y)) return x > 0 ? MoveDirection.Right : MoveDirection.Left;
            return y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }
    }
}
