using UnityEngine;
using UnityEngine.UI;

public class componentUI : MonoBehaviour
{
    [SerializeField]
    private Image UIbar;
    private shipComponent component;
    // Start is called before the first frame update
    void Start()
    {
        component = GetComponent<shipComponent>();
    }

    // Update is called once per frame
    void Update()
    {
        // Full and empty are set exactly. Otherwise the float casts avoid integer division, so 30
        // of 120 gives 0.25.
        if (component.getHealth() == component.getMaxHealth())
        {
            UIbar.fillAmount = 1f;
        } else if (component.getHealth() == 0)
        {
            UIbar.fillAmount = 0f;
        } else
        {
            UIbar.fillAmount = (float) component.getHealth() / (float) component.getMaxHealth();
        }
    }
}
