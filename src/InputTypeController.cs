/*
 * Looks up the left, right, jump and respawn buttons by name when it starts. Update is empty, so
 * after that the component does nothing further with these buttons or with character.
 */
using UnityEngine;

public class InputTypeController : MonoBehaviour 
{

    public GameObject character;

    private GameObject leftBtn;
    private GameObject rightBtn;
    private GameObject jumpBtn;
    private GameObject fullJumpBtn;
    private GameObject respawnBtn;

    void Start()
    {
        leftBtn = GameObject.Find("LeftBtn");
        rightBtn = GameObject.Find("RightBtn");
        jumpBtn = GameObject.Find("JumpBtn");
        respawnBtn = GameObject.Find("RespawnBtn");     
    }

    void Update()
    {
    }
}
