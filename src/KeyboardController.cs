/*
 * Reads keyboard and gamepad input each frame and passes it to the player's movement, infection,
 * shooting and mutation components. All input is dropped while the PlayerController is disabled or
 * the pause is on.
 */
using UnityEngine;

public class KeyboardController : MonoBehaviour
{
    [SerializeField] PlayerController Player;
    [SerializeField] PlayerInfection PlayerInf;
    [SerializeField] PlayerMutation PlayerMut;
    [SerializeField] PauseManagerCustom _pause;

    void Start()
    {
        Player = GetComponent<PlayerController>();
        // Player is taken from this object and the pause manager from the object named Pause,
        // replacing any inspector values.
        _pause = GameObject.Find("Pause").GetComponent<PauseManagerCustom>();
    }

    void Update()
    {
        // Input is skipped while the player is disabled (a guide or the pause) or the game is paused.
        if(!Player.enabled || _pause.IsPaused)
        {
            return;
        }
        //далее нажатие клавиш
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.3f)
        {   
            print("нажатие зафиксировано");
            Player.Move();
        }
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            Player.Jump();
        }
        if(Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            // Infection is blocked while MutationNum is 2.
            if (Player.MutationNum != 2)
            PlayerInf.StartInfection();
        }
        if(Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.JoystickButton4) || Input.GetKeyDown(KeyCode.JoystickButton5))
        {
            Player.Shot();
        }
        if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton3))
        {
            if (PlayerMut != null)
            if (!PlayerMut.isMutation)
            PlayerMut.StartMutation();
        }
    }
}
