using System;
using MilkShake;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class ShakeController : MonoBehaviour
{
    public Shaker MyShaker;
    public ShakePreset[] PressetShake = new ShakePreset[1];

    private ShakeInstance shakeInstance; 

    /// <summary>
    /// Plays the preset at index NumPresset. A negative, out-of-range or empty slot only logs a
    /// warning and does not shake.
    /// </summary>
    public void StartShake(int NumPresset)
    {
        // Проверяем, существует ли шейкер и есть ли у нас пресет с таким номером
        if (MyShaker != null && NumPresset >= 0 && PressetShake.Length > NumPresset && PressetShake[NumPresset] != null)
        {
            MyShaker.Shake(PressetShake[NumPresset]);
        }
        else
        {
            // Если что-то пошло не так, пишем в консоль, чтобы мы знали, что вызвалось событие, но не сработало
            Debug.LogWarning($"[ShakeController] Не удалось встряхнуть! Shaker: {MyShaker}, Preset: {NumPresset}");
        }
    }

    // Этот метод нужен, чтобы найти камеру автоматически
    private void Start()
    {
        // Looks the camera up by object name first and falls back to Camera.main, so a scene with
        // an untagged "Main Camera" object still resolves. Either way, any Shaker set in the
        // Inspector is overwritten here.
        var camObj = GameObject.Find("Main Camera");
        if (camObj != null)
        {
            MyShaker = camObj.GetComponent<Shaker>();
        }
        else if (Camera.main != null)
        {
            MyShaker = Camera.main.GetComponent<Shaker>();
        }
        if (MyShaker == null)
        {
            Debug.LogError("[ShakeController] Shaker не найден на Main Camera!");
        }
    }
}
