using UnityEngine;

/// <summary>
/// Scoop tip trigger that fills the linked scooper when it touches its matching source.
/// </summary>
public class BakingScooperTrigger : MonoBehaviour
{
    // the name we are Scooping for -> quick and dirty
    public BakingScooper bs;

    // scoop collider
    public Collider myCol;


    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    // Do this else we get weirdo stuff happening
    private void Update()
    {
        // Turns the tip collider back on once the filler has been emptied, so the next scoop can
        // fill.
        if (myCol != null && !bs.scoopeFiller.activeSelf && !myCol.enabled)
        {
            myCol.enabled = true;
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        // Matching is by name containing ScoopeFor, so any object whose name holds that text fills
        // the scoop.
        if (other.gameObject.transform.name.Contains(bs.ScoopeFor) && !bs.scoopeFiller.activeSelf)
        {
            // make hole visible
            bs.scoopeFiller.SetActive(true);

            // but turn of own Collider so it doesnt trigger again
            myCol.enabled = false;

            // The collider is off by here, so the sound plays once per fill.
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.AddDryIngredient2);
        }
    }

    // if collider hits the plane
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.transform.name.Contains(bs.ScoopeFor) && !bs.scoopeFiller.activeSelf)
        {
            // make hole visible
            bs.scoopeFiller.SetActive(true);

            // Only a matching source fills an empty scoop and plays the sound.
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.AddDryIngredient2);
        }
    }

}
