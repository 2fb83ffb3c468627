using UnityEngine;

/// <summary>
/// Tracks whether the one repairman assigned in the Inspector is inside this object's trigger;
/// other colliders entering or leaving never change the flag.
/// </summary>
public class repairZone : MonoBehaviour
{
    [SerializeField]
    private GameObject repairman = null; // The 'GameObject' which will appear in the repair area whenever shipComponent.cs's 'beginRepair()' is called
    
    // True if the game registers the repairman in the zone, false if he isn't.
    private bool repairmanInZone = false;

    // Collider for the repairman, which the zone will keep track of. When it enters the trigger area, the repairman will be in range for a repair.
    private Collider2D repairmanCollider;

    // Start is called before the first frame update
    void Start()
    {
        // Sets up the repairman collider, so that it can keep track of when it enters and exits the trigger area.
        repairmanCollider = repairman.GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    // A second method for the repairmanScript, so that the component can keep track of which repairman gets assigned to it.
    // Returns the repairman gameobject of the current repair zone.
    public GameObject getRepairman()
    {
        // Returns the serialized field itself, so shipComponent.Start can call this whether or not
        // this object's Start has run yet.
        return repairman;
    }

    // Getter function for 'repairman', so that shipComponent can know if the repairman is in the repair zone before making a repair.
    public bool getRepairmanInZone()
    {
        return repairmanInZone;
    }

    // IMPORTANT: triggers are not registered unless one of the two bodies have a Rigidbody2D attached to it!!!
    // Triggers do not count the colliders themselves, but Rigidbody2D's that are attached to the colliders.

    // Called when collider 'other' enters the trigger collider attached to this object (must be a trigger).
    void OnTriggerEnter2D(Collider2D other)
    {
        // If the collider belongs to the repairman, repairmanInZone will be set to true.
        if (other == repairmanCollider)
        {
            // Matching is against the single Collider2D found in Start, so a second collider on
            // the repairman is not counted.
            repairmanInZone = true;
        }
    }

    // Called when collider 'other' exits the trigger collider attached to this object (must be a trigger).
    void OnTriggerExit2D(Collider2D other)
    {
        // If the collider belongs to the repairman, repairmanInZone will be set to false.
        if (other == repairmanCollider)
        {
            repairmanInZone = false;
        }
    }
}
