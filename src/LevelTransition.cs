using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The curtain between scenes: it hides the old scene, loads the next one and shows it again.
/// </summary>
public class LevelTransition : MonoBehaviour
{
    public static LevelTransition Instance;
    public static string nextLevelName;

    public Animator anim;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public void ShowScene()
    {
        anim.Play("ShowScene");
    }

    public void HideSceneAndLoadNext(string levelName)
    {
        nextLevelName = levelName;
        anim.Play("HideScene");
        StartCoroutine("CLoadNextScene");
    }

    IEnumerator CLoadNextScene()
    {
        yield return new WaitForSeconds(1);
        // The old scene's listeners go with it.
        GlobalVariables.ClearAllPauseEvents();
        SceneManager.LoadScene(nextLevelName);
    }
}
