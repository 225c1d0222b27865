using System.Collections;
using UnityEngine;

namespace Tutorial1
{
    /// <summary>
    /// The hint hand: ShowTutorial(n) moves it from tutStartPos[n] to tutEndPos[n] again and again
    /// until StopTutorial hides it.
    /// </summary>
    public class Tutorial : MonoBehaviour
    {
        public static Tutorial Instance;

        public Transform[] tutStartPos;
        public Transform[] tutEndPos;
        public GameObject Hand;

        void Awake()
        {
            Instance = this;
        }

        public void ShowTutorial(int tutNo)
        {
            StopTutorial();
            Hand.SetActive(true);
            StartCoroutine("CShowTutorial", tutNo);
        }

        public void StopTutorial()
        {
            StopCoroutine("CShowTutorial");
            Hand.SetActive(false);
        }

        IEnumerator CShowTutorial(int tutNo)
        {
            while (true)
            {
                float pom = 0;
                while (pom < 1)
                {
                    pom += Time.deltaTime;
                    Hand.transform.position = Vector3.Lerp(tutStartPos[tutNo].position, tutEndPos[tutNo].position, pom);
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
