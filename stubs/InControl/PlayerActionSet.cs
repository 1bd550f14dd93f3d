// Stand-in for InControl (InControl.PlayerActionSet), not the package itself: the base of a group of actions, made in
// the subclass's constructor; InputManager brings every live set up to date once a frame.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();

        protected PlayerActionSet()
        {
            Actions = actions.AsReadOnly();
            InputManager.Register(this);
        }

        /// <summary>The actions in the order they were created.</summary>
        public ReadOnlyCollection<PlayerAction> Actions { get; }

        public InputDevice ActiveDevice => InputManager.ActiveDevice;

        protected PlayerAction CreatePlayerAction(string name) => new PlayerAction(name, this);

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) =>
            new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);

        /// <summary>Every action back to its default bindings.</summary>
        public void Reset()
        {
            foreach (var action in actions) action.ResetBindings();
        }

        /// <summary>The current bindings as text, a line per action: "name=type:input;type:input".</summary>
        public string Save() =>
            string.Join("\n", actions.Select(a => a.Name + "=" + string.Join(";", a.Bindings.Select(b => b.ToString()))));

        /// <summary>Replaces the bindings of the actions named in text written by Save; others keep theirs.</summary>
        public void Load(string data)
        {
            foreach (string line in data.Split('\n'))
            {
                int split = line.IndexOf('=');
                var action = split < 0 ? null : actions.Find(a => a.Name == line.Substring(0, split));
                if (action == null) continue;
                action.ClearBindings();
                foreach (string source in line.Substring(split + 1).Split(';')) action.AddBinding(BindingSource.Parse(source));
            }
        }

        internal void Add(PlayerAction action) => actions.Add(action);

        internal void Update()
        {
            foreach (var action in actions) action.Update();
        }
    }
}
