/*
 * Adds a signed amount to the Slider on the same object; the reference is fetched in Start, so
 * calls must come after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SliderMenu : MonoBehaviour
{
    private Slider sl;

    public void ChangeValue(float value)
    {
        sl.value += value;
    }
    private void Start()
    {
        sl = GetComponent<Slider>();
    }
}
