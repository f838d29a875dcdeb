/*
 * Holds the player against a surface: when a collider named SlizFoot enters, Fixation freezes the
 * Rigidbody2D on the axis across the surface and flips the sprite for a Top surface. On exit,
 * Remove returns the constraints to rotation-only and unflips the sprite. Fixation does nothing
 * while PlayerController.MutationNum is not zero.
 */
using UnityEngine;

public class Sliz : MonoBehaviour
{
    public enum PlaneType {Top, Left, Right}

    public PlaneType _planeType;

    [SerializeField]
    private Transform _fixationPos;

    [SerializeField]
    private GameObject _player;

    public void Fixation()
    {
        Rigidbody2D _playerRb = _player.GetComponent<Rigidbody2D>();
        SpriteRenderer _playerSr = _player.GetComponent<SpriteRenderer>();
        PlayerController _playerScr = _player.GetComponent<PlayerController>();

        if(_playerScr.MutationNum != 0)
        {
            return;
        }

        _playerScr.onEart = true;

        if (_planeType == PlaneType.Top)
        {
            // Assigning constraints replaces the whole mask, so rotation is not frozen while
            // attached; Remove sets FreezeRotation back alone.
            _playerRb.constraints = RigidbodyConstraints2D.FreezePositionY;
            _playerSr.flipY = true;
        }

        if(_planeType == PlaneType.Left)
        {
            _playerRb.constraints = RigidbodyConstraints2D.FreezePositionX;
        }

        if(_planeType == PlaneType.Right)
        {
            _playerRb.constraints = RigidbodyConstraints2D.FreezePositionX;
        }
    }

    public void Remove()
    {
        Rigidbody2D _playerRb = _player.GetComponent<Rigidbody2D>();
        SpriteRenderer _playerSr = _player.GetComponent<SpriteRenderer>();
        PlayerController _playerScr= _player.GetComponent<PlayerController>();

        // Runs regardless of MutationNum and leaves onEart as Fixation set it.
        _playerRb.constraints = RigidbodyConstraints2D.FreezeRotation;

        if (_planeType == PlaneType.Top)
        {
            _playerSr.flipY = false;
        }
    }

    private void Start()
    {
        _player = GameObject.Find("Player");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "SlizFoot")
        {
            Fixation();
            print("shit");
        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "SlizFoot")
        {
            Remove();
            print("shit");
        }
    }
}
