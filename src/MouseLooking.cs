/*
 * Turns the sniper Player with the mouse. Each frame while the game is not over, "Mouse X" times
 * sensitivityX adds to the yaw and "Mouse Y" times sensitivityY adds to the pitch, which is
 * clamped between minimumY and maximumY. Both are written to the local rotation. While Noise is
 * set, as it is with the scope up, a slow figure-eight sway is added on top. Stun throws the view
 * up by some degrees, and that kick eases back to nothing over time. The yaw and pitch are taken
 * from the current rotation each time the component is enabled, so a player placed by the level
 * keeps its facing.
 */
using UnityEngine;

public class MouseLooking : MonoBehaviour
{
    public float sensitivityX = 20f;
    public float sensitivityY = 20f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    /// <summary>
    /// Adds the scope sway while set; ZoomButtonScript turns it on when zoomed in.
    /// </summary>
    public bool Noise;
    public float noiseAmount = 0.3f;      // Largest sway in degrees.
    public float noiseSpeed = 1f;         // Sway cycles per second, horizontally.

    public float stunRecovery = 5f;       // How fast the Stun kick eases back, per second.

    float rotationX;     // Yaw in degrees.
    float rotationY;     // Pitch in degrees, positive looking up.
    float stunOffset;    // Extra upward pitch from Stun, easing back to 0.

    void OnEnable()
    {
        Vector3 angles = transform.localEulerAngles;
        rotationX = angles.y;
        float pitch = angles.x > 180f ? angles.x - 360f : angles.x;
        rotationY = Mathf.Clamp(-pitch, minimumY, maximumY);
    }

    void Update()
    {
        if (Constants.isGameOver)
            return;

        rotationX += Input.GetAxis("Mouse X") * sensitivityX;
        rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

        // The kick shrinks by the same share each second, so a 10-degree kick at recovery 5 is
        // nearly gone after one second.
        stunOffset = Mathf.Lerp(stunOffset, 0f, Mathf.Clamp01(Time.deltaTime * stunRecovery));

        float swayX = 0f;
        float swayY = 0f;
        if (Noise)
        {
            // Horizontal at noiseSpeed and vertical at twice that traces a figure eight.
            float phase = Time.time * noiseSpeed * 2f * Mathf.PI;
            swayX = Mathf.Sin(phase) * noiseAmount;
            swayY = Mathf.Sin(phase * 2f) * noiseAmount * 0.5f;
        }

        float pitch = Mathf.Clamp(rotationY + stunOffset + swayY, minimumY, maximumY);
        transform.localEulerAngles = new Vector3(-pitch, rotationX + swayX, 0f);
    }

    /// <summary>
    /// Throws the view up by amount degrees, as a shot's recoil does; the kick eases back in
    /// Update. Kicks in quick succession add up.
    /// </summary>
    public void Stun(float amount)
    {
        stunOffset += amount;
    }
}
