using UnityEngine;

/// <summary>
/// Shows and hides the player's shells: "OnShell" to hide in and "OffShell" to set down in the level.
/// </summary>
public class ShellActions : MonoBehaviour
{
    Shell onShell;
    Shell offShell;
    Transform mouth;
    MovementManager player;

    // Start is called before the first frame update
    void Start()
    {
        // Both shells are looked up while still active, then hidden: the player starts carrying its shell.
        onShell = new Shell("On");
        offShell = new Shell("Off");
        onShell.ShellEnabled(false);
        offShell.ShellEnabled(false);

        mouth = transform.Find("Mouth");
        player = GetComponent<MovementManager>();
    }

    public void Hide()
    {
        onShell.SetPosition(transform.position, player.directionRight ? 1 : -1);
        onShell.ShellEnabled(true);
        onShell.PlaySound();
    }

    public void RemoveHide()
    {
        onShell.ShellEnabled(false);
        onShell.PlaySound();
    }

    public void Place()
    {
        // Set down in front of the player, so that walking on into it starts the slide.
        offShell.SetPosition(mouth.position, player.directionRight ? 1 : -1);
        offShell.ShellEnabled(true);
        offShell.PlaySound();
    }

    public void Take()
    {
        offShell.ShellEnabled(false);
        offShell.PlaySound();
    }
}
