// Stand-in for InControl's manager object (the InControlManager component), not the package itself: a hidden object
// that InputManager creates on first use, kept across scene loads, which brings the input up to date each frame.
using UnityEngine;

namespace InControl
{
    internal class InputManagerUpdater : MonoBehaviour
    {
        void Update() => InputManager.Update();
    }
}
