/*
 * StartInf sets the Vselenie animator bool. While isInfected is true, pressing E clears it,
 * switches the bools to Dead and fires OnEndInfection. This class never sets isInfected to true.
 */
using UnityEngine;
using UnityEngine.Events;

public class InfectionItem : MonoBehaviour
{
    [SerializeField] UnityEvent OnEndInfection;
    public bool isInfected;
    GameObject PlayerGo;
    Animator _anim;
    public void StartInf()
    {
        _anim.SetBool("Vselenie", true);
        _anim.SetBool("Dead", false);
    }
    void Start()
    {
        PlayerGo = GameObject.Find("Player");
        _anim = GetComponent<Animator>();

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (isInfected) { InfectionEnd(); }
        }
    }
    void InfectionEnd()
    {
        isInfected = false;
        _anim.SetBool("Dead", true);
        _anim.SetBool("Vselenie", false);
        OnEndInfection.Invoke();
    }
}
