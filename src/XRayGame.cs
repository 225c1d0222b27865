/*
 * Lays out the X-ray belt. Start builds identity index arrays for the positions and both sprite
 * sets, and each GenerateItems call shuffles them and gives every item a distinct position and
 * sprite. The first three items are suspicious: they get a real sprite and removedItemsPositions
 * as targets, while the rest get only an X-ray sprite. It also aims tutorial step 7 from the first
 * item to the first removal point.
 */
using UnityEngine;
using UnityEngine.UI;

public class XRayGame : MonoBehaviour
{
    public Sprite[] SuspiciousItemsSprites;
    public Sprite[] SuspiciousItemsSpritesXRay;
    public Sprite[] ItemsSpritesXRay;

    public Transform[] positions;
    public DragXRayItem[] items;
    private int[] posInd;
    private int[] imgSInd;
    private int[] imgAInd;

    public Transform[] removedItemsPositions;

    // Start is called before the first frame update
    void Start()
    {
        imgSInd = new int[SuspiciousItemsSprites.Length];
        for (int i = 0; i < SuspiciousItemsSprites.Length; i++)
            imgSInd[i] = i;
        imgAInd = new int[ItemsSpritesXRay.Length];
        for (int i = 0; i < ItemsSpritesXRay.Length; i++)
            imgAInd[i] = i;

        posInd = new int[positions.Length];
        for (int i = 0; i < positions.Length; i++)
            posInd[i] = i;

        DragXRayItem.bEnableDrag = true;
    }
    
    public void GenerateItems()
    {
        // Makes 80 random swaps per array; a swap may pick the same slot twice and change nothing,
        // and because the arrays persist, each round reshuffles the previous order.
        for(int j = 0; j < 80; j++)
        {
            int pom1 = Random.Range(0, posInd.Length);
            int pom0 = posInd[pom1];
            int pom2 = Random.Range(0, posInd.Length);
            posInd[pom1] = posInd[pom2];
            posInd[pom2] = pom0;
        }

        for (int j = 0; j < 80; j++)
        {
            int pom1 = Random.Range(0, imgSInd.Length);
            int pom0 = imgSInd[pom1];
            int pom2 = Random.Range(0, imgSInd.Length);
            imgSInd[pom1] = imgSInd[pom2];
            imgSInd[pom2] = pom0;
        }

        for (int j = 0; j < 80; j++)
        {
            int pom1 = Random.Range(0, imgAInd.Length);
            int pom0 = imgAInd[pom1];
            int pom2 = Random.Range(0, imgAInd.Length);
            imgAInd[pom1] = imgAInd[pom2];
            imgAInd[pom2] = pom0;
        }

        // positions needs at least items.Length entries, SuspiciousItemsSprites at least three
        // with SuspiciousItemsSpritesXRay in the same order, and ItemsSpritesXRay at least
        // items.Length - 3.
        for(int i = 0; i < items.Length; i++)
        {
            items[i].transform.position = positions[posInd[i]].position;
            items[i].transform.localRotation = positions[posInd[i]].localRotation;

            if (i < 3)
            {
                items[i].Init(SuspiciousItemsSpritesXRay[imgSInd[i]], SuspiciousItemsSprites[imgSInd[i]]);
                items[i].TargetPoints = removedItemsPositions;
            }
            else
            {
                // i-3 starts the shuffled list at 0 for the fourth item, so item 5 uses
                // imgAInd[2].
                items[i].Init(ItemsSpritesXRay[imgAInd[i-3]], null);
                items[i].TargetPoints = null;
            }
        }
        Tutorial1.Tutorial.Instance.tutStartPos[7].position = items[0].transform.position;
        Tutorial1.Tutorial.Instance.tutEndPos[7].position = removedItemsPositions[0].position;
    }

    
}
