/*
 * Shows only ListOfCharacters[characterNo] and hides the rest; a number outside the list hides
 * every character.
 */
using UnityEngine;

public class CharacterChanger : MonoBehaviour
{
    public GameObject[] ListOfCharacters;

    public void ChangeCharacter(int characterNo)
    {
        for (int i = 0; i < ListOfCharacters.Length; i++)
        {
            ListOfCharacters[i].SetActive(i == characterNo);
        }
    }
}
