using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen blocker over every scene: while it is shown, no click or drag gets through.
/// </summary>
public class BlockClicks : MonoBehaviour
{
    public static BlockClicks Instance;

    public GameObject BlockAll;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public void SetBlockAll(bool bBlock)
    {
        BlockAll.SetActive(bBlock);
    }

    public void SetBlockAllDelay(float delay, bool bBlock)
    {
        StartCoroutine(CSetBlockAllDelay(delay, bBlock));
    }

    IEnumerator CSetBlockAllDelay(float delay, bool bBlock)
    {
        yield return new WaitForSeconds(delay);
        SetBlockAll(bBlock);
    }
}
