/*
 * Keeps a list of named UnityEvents set in the Inspector and, when TriggerEvent gets a name,
 * invokes every entry with that name.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class AnimationEventManager : MonoBehaviour
{
    [System.Serializable]
    public class AnimationEventData
    {
        public string eventName;
        public UnityEvent response;
    }

    [Header("Список событий анимации")]
    public List<AnimationEventData> eventList = new List<AnimationEventData>();

    /// <summary>
    /// Matching is exact and case-sensitive: entries with the same name all fire in list order, and
    /// an unknown name does nothing.
    /// </summary>
    public void TriggerEvent(string name)
    {
        foreach (var evt in eventList)
        {
            if (evt.eventName == name)
            {
                evt.response?.Invoke();
                Debug.Log("<color=orange>[AnimEvent]</color> Событие вызвано: " + name);
            }
        }
    }
}
