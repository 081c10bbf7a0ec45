/*
 * The mouse counterpart of the touch joystick (PlayerJoyStick), kept for running in the editor.
 * Callers only switch it on or off through enabled: TouchEditorHandle turns it off so that the
 * touch joystick alone drives the player on a device. It has no behaviour of its own.
 */
using UnityEngine;

public class PlayerJoyStickMouse : MonoBehaviour
{
}
