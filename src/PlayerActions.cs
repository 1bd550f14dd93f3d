/*
 * Gameplay input actions built on InControl, with default keyboard, controller and mouse bindings.
 * The binding screen creates one row per entry in this set's Actions and resets the set to these
 * defaults. Anything added here therefore appears there, and the defaults here are what a reset
 * restores.
 */
using UnityEngine;
using InControl;

public class PlayerActions : PlayerActionSet
{
  public PlayerAction Left;
  public PlayerAction Right;
  public PlayerAction Up;
  public PlayerAction Down;

  public PlayerAction Jump;
  public PlayerAction Dive;
  public PlayerAction Attack;
  public PlayerAction Dash;
  public PlayerAction Ultimate;
  public PlayerAction LookUp;
  public PlayerAction LookDown;
  /// <summary>
  /// Declared as the base two-axis control type. The two-axis action created below is stored
  /// through it.
  /// </summary>
  public TwoAxisInputControl Move;

  public PlayerActions()
  {
    this.Left = CreatePlayerAction("Left");
    this.Right = CreatePlayerAction("Right");
    this.Up = CreatePlayerAction("Up");
    this.Down = CreatePlayerAction("Down");
    this.Jump = CreatePlayerAction("Jump");
    this.Dive = CreatePlayerAction("Dive");
    this.Attack = CreatePlayerAction("Attack");
    this.Dash = CreatePlayerAction("Dash");
    this.Ultimate = CreatePlayerAction("Ultimate");
    this.LookUp = CreatePlayerAction("LookUp");
    this.LookDown = CreatePlayerAction("LookDown");

    // Built from the four direction actions in negative-x, positive-x, negative-y, positive-y
    // order.
    this.Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);

    this.Left.AddDefaultBinding(Key.LeftArrow);
    this.Left.AddDefaultBinding(Key.A);
    this.Left.AddDefaultBinding(InputControlType.DPadLeft);
    this.Left.AddDefaultBinding(InputControlType.LeftStickLeft);

    this.Right.AddDefaultBinding(Key.RightArrow);
    this.Right.AddDefaultBinding(Key.D);
    this.Right.AddDefaultBinding(InputControlType.DPadRight);
    this.Right.AddDefaultBinding(InputControlType.LeftStickRight);

    this.Up.AddDefaultBinding(Key.UpArrow);
    this.Up.AddDefaultBinding(Key.W);
    this.Up.AddDefaultBinding(InputControlType.DPadUp);
    this.Up.AddDefaultBinding(InputControlType.LeftStickUp);

    this.Down.AddDefaultBinding(Key.DownArrow);
    this.Down.AddDefaultBinding(Key.S);
    this.Down.AddDefaultBinding(InputControlType.DPadDown);
    this.Down.AddDefaultBinding(InputControlType.LeftStickDown);

    this.Jump.AddDefaultBinding(Key.Space);
    this.Jump.AddDefaultBinding(InputControlType.Action1);

    this.Dive.AddDefaultBinding(Key.DownArrow);
    this.Dive.AddDefaultBinding(InputControlType.Action4);

    // Attack, Dash and Ultimate also take mouse buttons, so they can be used alongside keyboard
    // keys.
    this.Attack.AddDefaultBinding(Key.Control);
    this.Attack.AddDefaultBinding(InputControlType.RightTrigger);
    this.Attack.AddDefaultBinding(Mouse.LeftButton);

    this.Dash.AddDefaultBinding(Key.Shift);
    this.Dash.AddDefaultBinding(InputControlType.Action3);
    this.Dash.AddDefaultBinding(Mouse.RightButton);

    this.Ultimate.AddDefaultBinding(Key.F);
    this.Ultimate.AddDefaultBinding(InputControlType.LeftBumper);
    this.Ultimate.AddDefaultBinding(Mouse.MiddleButton);

    // LookUp and LookDown have keyboard defaults only, so a binding row filtered to the Controller
    // class shows an empty list for them.
    this.LookUp.AddDefaultBinding(Key.C);
    this.LookDown.AddDefaultBinding(Key.V);
  }
}
