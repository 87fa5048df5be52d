/*
 * Hides the advice panel after 1.2 seconds, hides the idea panel one second later, then loads
 * scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    public GameObject gameAdvice;
    public GameObject gameIdea;
    void Start()
    {
        StartCoroutine(ShowGameAdvice());
    }

    //游戏建议信息面板延时停留1.2秒
    private IEnumerator ShowGameAdvice()
    {
        yield return new WaitForSeconds(1.2f);
        gameAdvice.SetActive(false);
        StopCoroutine(ShowGameAdvice());
        StartCoroutine(ShowGameIdea());
    }

    //游戏理念延时一秒，再加载场景
    private IEnumerator ShowGameIdea()
    {
        yield return new WaitForSeconds(1.0f);
        gameIdea.SetActive(false);
        // LoadScene(1) uses the build-settings index, so the target depends on scene order there.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        StopCoroutine(ShowGameIdea());
    }
}
