using UnityEngine;

/// <summary>
/// Health runs from 0 to maxHealth. Each hit costs one point, and once at 0, hits pass to
/// nextComponent. While a repair runs, health gains damagePerRepairTick every timePerRepairTick
/// seconds, capped at maxHealth.
/// </summary>
public class shipComponent : MonoBehaviour
{
    private int health; // The current health the ship component is on.
    [SerializeField]
    private int maxHealth = 0; // The max health the ship component can be on.
    private GameObject theRepairZone = null; // The repair zone connected to the Ship Component, which will check for whether or not the repairman is in the area, and which one it is. 
    [SerializeField]
    private shipComponent nextComponent = null; // The shipComponent script for the component that's supposed to take damage should the other ship component break down completely.
    
    private repairZone repairZoneScript; // The collection of methods and attributes from repairZone.cs. It's here to check for if the repairman is in the zone.
    private GameObject repairman; // A 'GameObject' for the repairman in the repairZone script references.
    private repairmanMovement repairmanScript; // The script from the repairman, which is needed in order to control when basic WASD/Controller movement occurs with the repairman.
    private Animator repairmanAnim; // The animator script attached to the repairman, which controls the animation states for his gameObject.
    private bool isBeingRepaired = false; // This boolean is used by the component's repair methods in order to tell if it's currently being repaired or not.
    [SerializeField]
    private float timePerRepairTick = 0.0f; // Specifies how long repairing a ship component must take to increase it's health by a point.
    [SerializeField]
    private int damagePerRepairTick = 0; // Specifies how much of an increase in health the ship component will gain after every tick.
    private float timer = 0.0f; // The timer used in synch with the seconds / damagin' per second.

    private SpriteRenderer repairSprite; // The outline object for the component. It's there just to look pretty when the repairman's ready for a fix.
    /// <summary>
    /// Indices used: 0 at full health, 1 damaged, 2 broken, so at least three sprites are needed.
    /// </summary>
    [SerializeField]
    private Sprite[] repairSprites = null; // The array of available sprites the repair prompt can become.

    [SerializeField]
    private GameObject explosion = null; // The explosion prefab spawned when the component takes damage.

    // Start is called before the first frame update
    void Start()
    {
        // Initializes everything, lol.
        theRepairZone = gameObject.transform.GetChild(0).gameObject;
        // The repair zone must be this object's first child and carry both repairZone and a
        // SpriteRenderer for the prompt.
        repairZoneScript = theRepairZone.GetComponent<repairZone>();
        repairman = repairZoneScript.getRepairman();
        repairmanScript = repairman.GetComponent<repairmanMovement>();
        repairmanAnim = repairman.GetComponent<Animator>();
        repairSprite = theRepairZone.GetComponent<SpriteRenderer>();
        // Starting at full health means no repair can begin until the first hit.
        health = maxHealth;
    }

    // Update is called once per frame
    void Update()
    {
        // Checks if repairman's in the zone, E is pressed, and if the component isn't at full health already.
        // Additionally, checks for if the component isn't currently being repaired, so that it's impossible to begin repairs if you're already repairing.
        if(repairZoneScript.getRepairmanInZone() && Input.GetButtonDown("Repair") && health < maxHealth && !isBeingRepaired)
        {
            beginRepair();
        }

        // Cancels the repair if you want it to be so.
        // The component's health at max is for it automatically ending when it's fully repaired.
        else if(isBeingRepaired && (Input.GetButtonDown("Repair") || health >= maxHealth)) 
        {
            // Being an else-if, the press that starts a repair can't also cancel it. Health
            // reaching max during a tick ends the repair on the following frame.
            endRepair();
        }

        // The repair clock, which starts ticking if the repairman's in the zone, E is pressed, and if the component isn't at full health already.
        if(isBeingRepaired)
        {
            // Adds time to the repair timer.
            timer += Time.deltaTime;

            // Increases the current health of the component once per tick, as specified in the Inspector.
            if (timer > timePerRepairTick)
            {
                // Subtracts the tick length from the timer then increases health.
                timer -= timePerRepairTick;
                // At most one tick happens per frame, and the remainder is kept. With
                // timePerRepairTick 0.5, damagePerRepairTick 2 and maxHealth 10, health 3 goes 5,
                // 7, 9, then 11 clipped to 10.
                health += damagePerRepairTick;

                // Switches the prompt back from the broken sprite to the damaged sprite once health is restored.
                if(repairSprite.sprite == repairSprites[2])
                {
                    repairSprite.sprite = repairSprites[1];
                }

                // Prevents the component's health from going over its max health.
                if (health > maxHealth)
                {
                    health = maxHealth;
                }
            }
        }

        // Resets the timer if you're not repairing.
        else
        {
            // Partial tick progress is lost whenever a repair is cancelled or finishes.
            timer = 0.0f;
        }
    }

    // TL;DR this is what starts the manual repair to happen.
    private void beginRepair()
    {
        // Sets a bool to true, which the updating method will use to constantly call the repair clock.
        isBeingRepaired = true;

        // Disables manual movement from the repairman, which is handled in the 'repairmanMovement.cs' script. 
        repairmanScript.enableMovement(false);

        // Sets the repairman to be at the exact same position as the component; done so that it looks like he's actually repairing it instead of standing off to the side.
        // Done by getting the position of the repair zone, and setting the repairman's position slightly in front of the zone's.
        repairman.transform.position = new Vector3(theRepairZone.transform.position.x, theRepairZone.transform.position.y, theRepairZone.transform.position.z - 0.1f);

        // Changes the animator state to the point where he's fixing an object with a wrench.
        repairmanAnim.SetTrigger("repairmanFix");
        // Triggers stay set until the Animator consumes them, so clearing walk and idle keeps a
        // pending one from pulling him out of the fix state.
        repairmanAnim.ResetTrigger("repairmanIdle");
        repairmanAnim.ResetTrigger("repairmanWalk");
    }

    // TL;DR this is what stops the repair, whether it be by the E key, or if it's cause the component has reached max health.
    private void endRepair()
    {
        // Sets the bool back to false, so that the timer stops when E is pressed again or if it's at max health.
        isBeingRepaired = false;

        // Reenables the manual movement from the repairman.
        repairmanScript.enableMovement(true);

        // Changes the state back to being idle
        repairmanAnim.SetTrigger("repairmanIdle");
        repairmanAnim.ResetTrigger("repairmanFix");

        // A cancelled repair leaves the damaged or broken prompt in place; only a full repair
        // shows sprite 0 again.
        if(health == maxHealth)
        {
            repairSprite.sprite = repairSprites[0];
        }
    }

    // Damage method for the ship component, so that a hitbox or another ship component can damage it.
    public void damageComponent()
    {
        // Damages the component by 1 point, and makes a cool explosion effect upon it.
        if (health > 0)
        {
            health--;
            Instantiate(explosion, gameObject.transform.position, gameObject.transform.rotation);
        }

        // Damages the component's connected ship component if the health is already at 0
        else if(nextComponent != null)
        {
            // Health never drops below 0. Hits at 0 spawn no explosion here and go down the chain,
            // or are dropped when nextComponent is null.
            nextComponent.damageComponent();
        }

        // Changes the prompt sprite depending on how much damage it's taken.
        if(repairSprite.sprite == repairSprites[0] && health > 0)
        {
            repairSprite.sprite = repairSprites[1];
        }

        else if(health == 0)
        {
            repairSprite.sprite = repairSprites[2];
        }
    }

    // Getter function for componentUI.cs
    public int getHealth()
    {
        return health;
    }

    // More getter function stuff
    public int getMaxHealth()
    {
        return maxHealth;
    }
}
