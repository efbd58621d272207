/*
 * Copies its target's position every LateUpdate, after the target has moved that frame, optionally
 * keeping its starting height. On the highest profiler tier it hides itself when the game is about
 * to end and reappears when the game is saved.
 */
using UnityEngine;

public class SimpleFollowTarget : MonoBehaviour
{
    public Transform target;
    public bool bLockRotate;
    public bool bLockY;

    private float _y;

    private void Start()
    {
        _y = this.transform.position.y;

        GameManager.Instance.onPreGameOver += OnPreGameOver;
        GameManager.Instance.onSaveGame += OnSaveGame;
    }

    private void OnDestroy()
    {
        GameManager.Instance.onPreGameOver -= OnPreGameOver;
        GameManager.Instance.onSaveGame -= OnSaveGame;
    }

    private void LateUpdate()
    {
        if(target != null)
        {
            Vector3 pos = target.position;
            if (bLockY)
            {
                // The locked height is the y this object had at Start.
                pos.y = _y;
            }

            this.transform.position = pos;
        }
    }

    void OnPreGameOver()
    {
        if (ProfilerSetting.Instance.Level >= 2)
        {
            gameObject.SetActive(false);
        }
    }

    void OnSaveGame()
    {
        if (ProfilerSetting.Instance.Level >= 2)
        {
            gameObject.SetActive(true);
        }
    }
}
