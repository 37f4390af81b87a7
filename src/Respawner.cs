using UnityEngine;
using System.Collections;

/// <summary>
/// Brings a taken pickup back after its time; the wait runs on the GameController, since an
/// inactive object runs no coroutine.
/// </summary>
public class Respawner : MonoBehaviour
{
    private float time;

    public void SetTime(float seconds)
    {
        time = seconds;
    }

    void OnDisable()
    {
        GameController.Instance.StartCoroutine(Respawn());
    }

    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(true);
    }
}
