/*
 * Writes text or a count into a UI Text, taking the Text from this object when none is assigned.
 */
using UnityEngine;

public class BulletText : MonoBehaviour
{
    [SerializeField] private UnityEngine.UI.Text _myText;

    public void ChangeText(string NewText)
    {
        _myText.text = NewText;
    }

    public void ChangeText(int maxBullet, int bullet)
    {
        // Prints the arguments in the order given, so (30, 12) shows "30/12".
        _myText.text = $"{maxBullet}/{bullet}";
    }

    private void Start()
    {
        if(_myText == null) 
        {
            _myText = GetComponent<UnityEngine.UI.Text>();
        }
    }
}
