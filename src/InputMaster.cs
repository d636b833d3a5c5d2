using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, as Unity generates them from the input asset. Each action is
/// named as its member; the key bindings live in the asset and are not read here.
/// </summary>
public class InputMaster
{
    public CameraMovementActions CameraMovement = new CameraMovementActions();

    public class CameraMovementActions
    {
        public InputAction MoveVertical = new InputAction("MoveVertical");
        public InputAction MoveHorizontal = new InputAction("MoveHorizontal");
        public InputAction Zoom = new InputAction("Zoom");
        public InputAction Quality = new InputAction("Quality");
        public InputAction Menu = new InputAction("Menu");
        public InputAction ToggleUI = new InputAction("ToggleUI");
        public InputAction Screenshot = new InputAction("Screenshot");
        public InputAction OIOIOI = new InputAction("OIOIOI");
        public InputAction Drag = new InputAction("Drag");
        public InputAction Blur = new InputAction("Blur");
    }
}
