/*
 * Tracks the furthest checkpoint reached and saves its index in PlayerPrefs under "Checkpoint". At
 * start it moves the "Player" object to that checkpoint. Quitting deletes the key.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
    public static CheckpointManager Instance;

    public Checkpoint[] Checkpoints = new Checkpoint[3];

    GameObject _playerGo;

    int _numActive;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    public void DeleteCheckpoints() 
    {
        PlayerPrefs.DeleteKey("Checkpoint");
    }

    public void ActivateCheckpoint(int num)
    {
        // Lower indices are ignored. With 2 active, entering 1 does nothing, while re-entering 2
        // activates it again.
        if (_numActive > num) return;

        Checkpoints[num].Activate();

        _numActive = num;
        PlayerPrefs.SetInt("Checkpoint", num);
    }

    private void Start()
    {
        _playerGo = GameObject.Find("Player");
        // GetInt gives 0 when the key is missing, and SpawnPlayer then returns early.
        _numActive = PlayerPrefs.GetInt("Checkpoint");

        SpawnPlayer();
    }

    public void SpawnPlayer()
    {
        if (PlayerPrefs.HasKey("Checkpoint") == false) return;

        _playerGo.transform.position = Checkpoints[_numActive].transform.position;
        Checkpoints[_numActive].Spawn();
    }

    private void OnApplicationQuit()
    {
        DeleteCheckpoints() ;
    }
}
