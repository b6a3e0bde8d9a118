// The game's input actions: in Unity this class is generated from the actions asset; here it is its plainest form.
using UnityEngine.InputSystem;

public class InputSystem_Actions
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move");
        public InputAction Attack { get; } = new InputAction("Attack");
        public InputAction Interact { get; } = new InputAction("Interact");
        public InputAction Escape { get; } = new InputAction("Escape");
        public InputAction DisableMouse { get; } = new InputAction("DisableMouse");
        public InputAction Dodge { get; } = new InputAction("Dodge");
        public InputAction FPSToggle { get; } = new InputAction("FPSToggle");
    }
}
