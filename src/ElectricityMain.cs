/*
 * Runs an electric attack over its segments as a state machine driven from Update. StartAttack
 * fades them in, they rotate with colliders on until a limit, then they fade out. After the fade,
 * _onEndAttack runs and the rotation resets. Colliders stay off during both fades. Alpha changes
 * by a fixed amount each frame, while rotation is scaled by deltaTime.
 */
using UnityEngine;
using UnityEngine.Events;

public class ElectricityMain : MonoBehaviour
{
    [Header("ELECTRICITY")]
    [SerializeField] private Electricity[] _electricity = new Electricity[4];

    [Header("SETTINGS")]
    [SerializeField] private float _changeAlphaSpeed;
    [SerializeField] private float _rotationSpeed;

    [Header("EVENTS")]
    [SerializeField] private UnityEvent _onEndAttack;

    /// <summary>
    /// Left holding the last segment's alpha after each ChangeAlpha, so the fade checks follow that
    /// segment.
    /// </summary>
    private float _generalAlpha;

    public enum State
    {
        Idle, AlphaPlus, AlphaMinus, Rotate
    }
    public State _state;

    public void StartAttack()
    {
        _state = State.AlphaPlus;
    }

    /// <summary>
    /// Once faded out, _onEndAttack fires once and the cycle goes back to Idle.
    /// </summary>
    private void AlphaMinus()
    {
        if(_generalAlpha <= 0)
        {
            _state = State.Idle;
            _onEndAttack.Invoke();
            transform.rotation = Quaternion.Euler(0,0,0);
        }
        else
        {
            ChangeAlpha(-_changeAlphaSpeed);
            DisableDamage();
        }
    }
    private void AlphaPlus()
    {
        // Alpha steps by _changeAlphaSpeed per frame. At 0.02, a fade from 0 reaches 1 after about
        // 50 frames.
        if (_generalAlpha >= 1)
        {
            _state = State.Rotate;
        }
        else
        {
            ChangeAlpha(+_changeAlphaSpeed);
            DisableDamage();
        }
    }
    private void Rotate()
    {
        // localRotation.z is a quaternion component, not degrees; it equals sin(angle/2). Starting
        // from zero, it reaches 0.7 at about 89 degrees of rotation.
        if (transform.localRotation.z >= 0.7)
        {
            StopRotate();
            print("должен был остановиться");
        }
        else
        {
            print(transform.localRotation.z);

            transform.Rotate(new Vector3(0, 0, _rotationSpeed) * Time.deltaTime);

            EnableDamage();
        }
    }

    private void StopRotate()
    {
        DisableDamage();
        _state = State.AlphaMinus;
    }

    private void ChangeAlpha(float changeSpeed)
    {
        // Each segment reads its own alpha and adds the step, so segments that start at different
        // alphas stay apart by the same amount.
        for (int i = 0; i < _electricity.Length; i++)
        {
            _generalAlpha = _electricity[i].Sprite.color.a;
            _generalAlpha += changeSpeed;
            _electricity[i].Sprite.color = new Color(1f, 1f, 1f, _generalAlpha);
        }
    }

    private void DisableDamage()
    {
        for (int i = 0; i < _electricity.Length; i++)
        {
            _electricity[i].Collider.enabled = false;
        }
    }
    private void EnableDamage()
    {
        for(int i = 0; i < _electricity.Length; i++)
        {
            _electricity[i].Collider.enabled = true;
        }
    }

    private void Update()
    {
        if(_state == State.AlphaMinus)
        {
            AlphaMinus();
        }
        if (_state == State.AlphaPlus)
        {
            AlphaPlus();
        }
        if(_state == State.Rotate)
        {
            Rotate();
        }
    }
}
