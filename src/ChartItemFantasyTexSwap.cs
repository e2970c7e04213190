/*
 * When the current pet is a fantasy pet, swaps in a silhouette as the unplayed icon and a tool as
 * the played icon on this object's ChartItem.
 */
using UnityEngine;

public class ChartItemFantasyTexSwap : MonoBehaviour
{
    public Texture silhouette;
    public Texture tool;
    
    void Awake()
    {
        if (PetVetGameManager.Instance.currentPet.isFantasy)
        {
            GetComponent<ChartItem>().icon.mainTexture = silhouette;
            GetComponent<ChartItem>().icon1 = silhouette;
            GetComponent<ChartItem>().icon2 = tool;
        }      
    }
}
