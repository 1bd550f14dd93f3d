/*
 * Menu input actions built on InControl, each with default keyboard and controller bindings, plus
 * a Move axis combined from the four directions. The Back bindings are also read by the rebinding
 * rows, which refuse any input whose name matches one of them. Game reaches this set through
 * Controls.MenuActions.
 */
using UnityEngine;
using InControl;

public class MenuActions : PlayerActionSet
{
    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerAction Up;
    public PlayerAction Down;

    public PlayerAction Ok;
    public PlayerAction Back;

    public PlayerAction Pause;
    public PlayerAction Restart;
    public PlayerAction Highscores;

    public PlayerTwoAxisAction Move;

    /// <summary>
    /// True for every device class except Controller, so keyboards, mice and unknown devices all
    /// count as keyboard.
    /// </summary>
    public bool IsKeyboard
    {
        get
        {
            return !(this.ActiveDevice.DeviceClass == InputDeviceClass.Controller);
        }
    }

    public bool IsController
    {
        get
        {
            return this.ActiveDevice.DeviceClass == InputDeviceClass.Controller;
        }
    }

    public MenuActions()
    {
        Left = CreatePlayerAction("Left");
        Right = CreatePlayerAction("Right");
        Up = CreatePlayerAction("Up");
        Down = CreatePlayerAction("Down");
        Ok = CreatePlayerAction("Ok");
        Back = CreatePlayerAction("Back");
        Pause = CreatePlayerAction("Pause");
        Restart = CreatePlayerAction("Restart");
        Highscores = CreatePlayerAction("Highscores");

        // Each direction gets an arrow key, a WASD key, a D-pad direction and a left-stick
        // direction.
        Left.AddDefaultBinding(Key.LeftArrow);
        Left.AddDefaultBinding(Key.A);
        Left.AddDefaultBinding(InputControlType.DPadLeft);
        Left.AddDefaultBinding(InputControlType.LeftStickLeft);

        Right.AddDefaultBinding(Key.RightArrow);
        Right.AddDefaultBinding(Key.D);
        Right.AddDefaultBinding(InputControlType.DPadRight);
        Right.AddDefaultBinding(InputControlType.LeftStickRight);

        Up.AddDefaultBinding(Key.UpArrow);
        Up.AddDefaultBinding(Key.W);
        Up.AddDefaultBinding(InputControlType.DPadUp);
        Up.AddDefaultBinding(InputControlType.LeftStickUp);

        Down.AddDefaultBinding(Key.DownArrow);
        Down.AddDefaultBinding(Key.S);
        Down.AddDefaultBinding(InputControlType.DPadDown);
        Down.AddDefaultBinding(InputControlType.LeftStickDown);

        Ok.AddDefaultBinding(Key.Return);
        Ok.AddDefaultBinding(Key.Control);
        Ok.AddDefaultBinding(InputControlType.Action1);

        Back.AddDefaultBinding(Key.Escape);
        Back.AddDefaultBinding(InputControlType.Action2);

        Pause.AddDefaultBinding(Key.P);
        // Pause and Restart each list several controller buttons, so pressing whichever one a pad
        // has triggers the action.
        Pause.AddDefaultBinding(InputControlType.Command);
        Pause.AddDefaultBinding(InputControlType.Start);
        Pause.AddDefaultBinding(InputControlType.Plus);

        Restart.AddDefaultBinding(Key.R);
        Restart.AddDefaultBinding(InputControlType.Share);
        Restart.AddDefaultBinding(InputControlType.Back);
        Restart.AddDefaultBinding(InputControlType.Minus);

        Highscores.AddDefaultBinding(Key.H);
        Highscores.AddDefaultBinding(InputControlType.Action4);

        // The arguments are ordered negative x, positive x, negative y, positive y, so Left and
        // Down produce negative values.
        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
    }
}
