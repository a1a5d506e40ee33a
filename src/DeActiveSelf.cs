using System.Collections;
using UnityEngine;

/// <summary>
/// Hides its object time seconds after it is shown.
/// </summary>
public class DeActiveSelf : MonoBehaviour
{
    public float time;

    private void OnEnable()
    {
        StartCoroutine(DeActive());
    }

    IEnumerator DeActive()
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
