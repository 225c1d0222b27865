/*
 * A fill bar. ShowProgressBar resets and shows it, and each IncreaseBar sets the fill to the steps
 * taken divided by TotalSteps; for example, step 3 of 5 fills 0.6.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameProgressBar : MonoBehaviour
{
    public int TotalSteps;
    public Image imgFill;
    private int currentStep;

    public void ShowProgressBar()
    {
        currentStep = 0;
        imgFill.fillAmount = 0;
        gameObject.SetActive(true);
    }

    public void IncreaseBar()
    {
        currentStep++;
        imgFill.fillAmount = (float)currentStep / TotalSteps;
    }

    public void HideProgressBar()
    {
        gameObject.SetActive(false);
    }
}
