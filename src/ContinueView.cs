using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The revive offer after a game over: counts whole seconds down from 5, and at zero the offer
/// lapses, so the view's button restarts instead.
/// </summary>
public class ContinueView : MonoBehaviour
{
    public Text CountDownText;

    public void StartCountDown()
    {
        StartCoroutine(countDown());
    }

    IEnumerator countDown()
    {
        for (int second = 5; second > 0; second--)
        {
            CountDownText.text = "" + second;
            yield return new WaitForSeconds(1f);
        }
        CountDownText.text = "0";
        MainPlay.Instance.CanRelive = false;
    }
}
