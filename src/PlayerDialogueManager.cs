/*
 * Holds the player's speech bubble state: SetDialogueBox and CloseDialogueBox only record whether
 * it shows and what it says, and Update applies that to the child "Dialogue" object each frame.
 */
using UnityEngine;
using TMPro;

public class PlayerDialogueManager : MonoBehaviour
{
    GameObject dialogueBox;
    TextMeshPro textMesh;
    MovementManager player;

    bool isActive = false;
    string text = "";
    // Start is called before the first frame update
    void Start()
    {
        dialogueBox = transform.Find("Dialogue").gameObject;
        textMesh = dialogueBox.GetComponentInChildren<TextMeshPro>();
        player = GetComponent<MovementManager>();
    }

    // Update is called once per frame
    void Update()
    {
        dialogueBox.SetActive(isActive);
        textMesh.text = text;
        // Rotates the text 180 degrees about Y when the player faces left, so it follows the
        // player's facing.
        textMesh.transform.localEulerAngles = new Vector3(0, player.directionRight ? 0 : 180, 0);
    }

    public void SetDialogueBox(string text)
    {
        isActive = true;
        this.text = text;
    }

    public void CloseDialogueBox()
    {
        isActive = false;
        text = "";
    }


}
