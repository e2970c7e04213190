/*
 * Shows a locked rank. Init stores the rank, passes it to a badge swapper if one is present and
 * starts an endless 10-degree ping-pong wiggle around z. A click opens the rank-lock popup for the
 * stored rank.
 */
using UnityEngine;

public class PetVetRankLock : MonoBehaviour {
    PetVetCareerSettings.ePetVetTitle rank;

    public void Init( PetVetCareerSettings.ePetVetTitle title ){
        rank = title;
        PetVetBadgeSwapper badgeSwapper = GetComponent<PetVetBadgeSwapper>();
        if( badgeSwapper != null )
        {
        	badgeSwapper.Init( rank );
        }
        iTween.RotateTo( gameObject, iTween.Hash( "name", "lockDanceInPlace", "z", 10f, "time", 0.75f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine ) );
    }

    private void OnClick(){
        GameObject rankPopup = PetVetMenuLoader.LoadMenu( "PetVetRankLockPopup", 1f );
        PetVetRankLockPopup rankPopupScript = rankPopup.GetComponent<PetVetRankLockPopup>();
        rankPopupScript.Init( rank );
    }
}
